/*
 * Provides the native-style helpers behind the device wrappers and the module's start-up and
 * shut-down logic. The first group moves and assigns characters through memmove, passes exception
 * and locale objects along, and supplies deleting destructors that run a type-specific destroy and
 * free the memory only when bit 0 of the flags is set. The second group tracks loading state.
 * DllMain and vcclrit reason fields decide whether managed code may run. LanguageSupportInitialize
 * raises InitializedDomainCount before core start-up and undoes it on failure, and DomainUnload
 * runs app-domain exit callbacks, then process cleanup for the last domain. A reference-counted
 * lock object guards creation of the two exit tables.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// Copies _Rhs into self through __ExceptionPtrCopy and returns self, so the result can be used
    /// in a chained assignment.
    /// </summary>
    [SpecialName]
    internal unsafe static std._Exception_ptr* ExceptionPtrAssign(std._Exception_ptr* self, std._Exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy((void*)self, (void*)_Rhs);
        return self;
    }

    /// <summary>
    /// _N counts two-byte characters, so it is doubled into a byte count for memmove; for example,
    /// 5 characters move 10 bytes, and memmove keeps overlapping ranges correct.
    /// </summary>
    internal unsafe static char* wmemmove(char* _S1, char* _S2, ulong _N)
    {
        return (char*)memmove((void*)_S1, (void*)_S2, _N * 2);
    }

    /// <summary>
    /// Same byte arithmetic as wmemmove: _Count characters become _Count * 2 bytes.
    /// </summary>
    internal unsafe static char* WCharTraitsMove(char* _First1, char* _First2, ulong _Count)
    {
        return (char*)memmove((void*)_First1, (void*)_First2, _Count * 2);
    }

    /// <summary>
    /// Copies exactly one 16-bit code unit by reading and writing through ushort pointers.
    /// </summary>
    internal unsafe static void WCharTraitsAssign(char* _Left, char* _Right)
    {
        *(ushort*)_Left = *(ushort*)_Right;
    }

    /// <summary>
    /// Each sbyte is one byte, so the character count is passed to memmove unchanged as the byte
    /// count.
    /// </summary>
    internal unsafe static sbyte* CharTraitsMove(sbyte* _First1, sbyte* _First2, ulong _Count)
    {
        return (sbyte*)memmove((void*)_First1, (void*)_First2, _Count);
    }

    internal unsafe static void CharTraitsAssign(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    internal unsafe static void IteratorBaseDestroy(std._Iterator_base12* self)
    {
    }

    [SpecialName]
    internal unsafe static std.bad_alloc* BadAllocAssign(std.bad_alloc* self, std.bad_alloc* other)
    {
        return self;
    }

    /// <summary>
    /// Passes the object on as its base exception type; SystemErrorDestroy and IosFailureDestroy
    /// below do the same.
    /// </summary>
    internal unsafe static void RuntimeErrorDestroy(std.runtime_error* self)
    {
        ExceptionDestroy((std.exception*)self);
    }

    /// <summary>
    /// Returns self so the copy can be chained like an assignment.
    /// </summary>
    [SpecialName]
    internal unsafe static std.locale* LocaleCopy(std.locale* self, std.locale* _Right)
    {
        // The 8-byte implementation pointer is copied, and LocaleImplAddReference is then called on it, so both
        // locale objects share a single implementation.
        long localeImpl = *(long*)_Right;
        *(long*)self = localeImpl;
        LocaleImplAddReference(localeImpl);
        return self;
    }

    internal unsafe static void SystemErrorDestroy(std.system_error* self)
    {
        ExceptionDestroy((std.exception*)self);
    }

    internal unsafe static void IosFailureDestroy(std.ios_base.failure* self)
    {
        ExceptionDestroy((std.exception*)self);
    }

    /// <summary>
    /// Deleting-destructor pattern: the type's destroy always runs, and flag bit 0 decides whether
    /// the memory is also freed, so flags 1 destroys and frees while flags 0 only destroys an
    /// object whose storage belongs to someone else. The same pointer value is returned in both
    /// cases.
    /// </summary>
    internal unsafe static void* DeleteRFDeviceObject(RFDevice.RFDeviceObject* self, uint flags)
    {
        DestroyRFDeviceObject(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Same destroy-then-optional-free pattern as DeleteRFDeviceObject, for the serial device.
    /// </summary>
    internal unsafe static void* DeleteRFSerialDevice(RFDevice.RFSerialDevice* self, uint flags)
    {
        DestroyRFSerialDevice(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Same pattern as DeleteRFDeviceObject for the RF60x device; the RF605 and RF603 versions
    /// below follow it too.
    /// </summary>
    internal unsafe static void* DeleteRF60xDevice(RFDevice.RF60xDevice* self, uint flags)
    {
        DestroyRF60xDevice(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    internal unsafe static void* DeleteRF605Device(RFDevice.RF605Device* self, uint flags)
    {
        DestroyRF605Device(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    internal unsafe static void* DeleteRF603Device(RFDevice.RF603Device* self, uint flags)
    {
        DestroyRF603Device(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    [SpecialName]
    internal unsafe static std.allocator_char* CharAllocatorAssign(std.allocator_char* self, std.allocator_char* other)
    {
        return self;
    }

    internal unsafe static std.basic_string_wchar* WStringConstruct(std.basic_string_wchar* self, std.allocator_wchar* _Al)
    {
        return self;
    }

    internal unsafe static void WStringTidy(std.basic_string_wchar* self)
    {
    }

    [SpecialName]
    internal unsafe static std.allocator_wchar* WCharAllocatorAssign(std.allocator_wchar* self, std.allocator_wchar* other)
    {
        return self;
    }

    /// <summary>
    /// The buffer is freed with delete whatever count is passed.
    /// </summary>
    internal unsafe static void CharAllocatorDeallocate(std.allocator_char* self, sbyte* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal unsafe static void WCharAllocatorDeallocate(std.allocator_wchar* self, char* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// One less than the value returned by WCharAllocatorMaxSize.
    /// </summary>
    internal unsafe static ulong WStringMaxSize(std.basic_string_wchar_val* self)
    {
        return 9223372036854775806;
    }

    /// <summary>
    /// One less than the ulong.MaxValue returned by CharAllocatorMaxSize.
    /// </summary>
    internal unsafe static ulong StringMaxSize(std.basic_string_char* self)
    {
        return 18446744073709551614;
    }

    /// <summary>
    /// Equals long.MaxValue, half of the ulong.MaxValue that the char allocator reports.
    /// </summary>
    internal unsafe static ulong WCharAllocatorMaxSize(std.allocator_wchar* self)
    {
        return 9223372036854775807;
    }

    internal unsafe static ulong CharAllocatorMaxSize(std.allocator_char* self)
    {
        return 18446744073709551615;
    }

    /// <summary>
    /// Same destroy-then-optional-free pattern, for the Ethernet device; the RF620 and legacy RF625
    /// versions follow it too.
    /// </summary>
    internal unsafe static void* DeleteRFEthernetDevice(RFDevice.RFEthernetDevice* self, uint flags)
    {
        DestroyRFEthernetDevice(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    internal unsafe static void* DeleteRF620Device(RFDevice.RF620Device* self, uint flags)
    {
        DestroyRF620Device(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    internal unsafe static void* DeleteRF625DeviceLegacy(RFDevice.RF625Device_Legacy* self, uint flags)
    {
        DestroyRF625DeviceLegacy(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Reinterprets self as an RF625Device_Legacy pointer and lets Legacy_GetResult fill lpBuffer,
    /// passing its result code back.
    /// </summary>
    internal unsafe static int RF625Read(RFDevice.RF625Device* self, void* lpBuffer)
    {
        return Legacy_GetResult((RFDevice.RF625Device_Legacy*)self, lpBuffer);
    }

    internal unsafe static ushort RF625GetWord(RFDevice.RF625Device* self)
    {
        return 0;
    }

    internal unsafe static int RF625SetWord(RFDevice.RF625Device* self, ushort wValue)
    {
        return 0;
    }

    internal unsafe static byte RF625GetByteA(RFDevice.RF625Device* self)
    {
        return 0;
    }

    internal unsafe static int RF625SetByteA(RFDevice.RF625Device* self, byte ucValue)
    {
        return 0;
    }

    internal unsafe static byte RF625GetByteB(RFDevice.RF625Device* self)
    {
        return 0;
    }

    internal unsafe static int RF625SetByteB(RFDevice.RF625Device* self, byte ucValue)
    {
        return 0;
    }

    internal unsafe static byte RF625GetByteC(RFDevice.RF625Device* self)
    {
        return 0;
    }

    internal unsafe static int RF625SetByteC(RFDevice.RF625Device* self, byte ucValue)
    {
        return 0;
    }

    internal unsafe static int RF625SetByteD(RFDevice.RF625Device* self, byte ucValue)
    {
        return 0;
    }

    internal unsafe static int RF625SetByteE(RFDevice.RF625Device* self, byte ucValue)
    {
        return 0;
    }

    internal unsafe static int RF625SetEnable(RFDevice.RF625Device* self, int bEnable)
    {
        return 0;
    }

    /// <summary>
    /// Resets the mode by calling RF625SetMode with 0.
    /// </summary>
    internal unsafe static void RF625ResetMode(RFDevice.RF625Device* self)
    {
        RF625SetMode(self, 0);
    }

    /// <summary>
    /// Same destroy-then-optional-free pattern for RF625, RF65x and RF656 devices.
    /// </summary>
    internal unsafe static void* DeleteRF625Device(RFDevice.RF625Device* self, uint flags)
    {
        DestroyRF625Device(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    internal unsafe static void* DeleteRF65xDevice(RFDevice.RF65xDevice* self, uint flags)
    {
        DestroyRF65xDevice(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Assigns through the RF65x base assignment and returns self for chaining.
    /// </summary>
    internal unsafe static RFDevice.RF656Device* RF656Assign(RFDevice.RF656Device* self, RFDevice.RF656Device* other)
    {
        RF65xAssign((RFDevice.RF65xDevice*)self, (RFDevice.RF65xDevice*)other);
        return self;
    }

    internal unsafe static void* DeleteRF656Device(RFDevice.RF656Device* self, uint flags)
    {
        DestroyRF656Device(self);
        if ((flags & 1) != 0)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    /// <summary>
    /// uint.MaxValue in __native_dllmain_reason means no DllMain call is in progress; any other
    /// value means one is.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMain()
    {
        return __native_dllmain_reason != uint.MaxValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessAttach()
    {
        // Reason 1 is the Windows process-attach notification and reason 0, tested below, is
        // process detach.
        return __native_dllmain_reason == 1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessDetach()
    {
        return __native_dllmain_reason == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInVcclrit()
    {
        return __native_vcclrit_reason != uint.MaxValue;
    }

    /// <summary>
    /// Trace: outside DllMain gives true; inside vcclrit gives true; otherwise reason 1 or 0 gives
    /// false, and any other reason, such as 2, gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        if (__native_dllmain_reason == uint.MaxValue)
            return true;
        if (__native_vcclrit_reason != uint.MaxValue)
            return true;
        return __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
    }

    /// <summary>
    /// Keeps both the exception that stopped the load and the one raised while cleaning up after
    /// it.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// The handler is added to the module uninitializer, which calls it when the module is torn
    /// down.
    /// </summary>
    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [SecuritySafeCritical]
    internal unsafe static int DoNothing(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        return (HasDefaultDomainInitializers() && !DefaultDomainInitialized) || (HasNativeInitializers() && !NativeInitialized && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization()
    {
        return UninitializationNeeded;
    }

    /// <summary>
    /// These Reset helpers return counters, flags and progress states to their starting values and
    /// do no other work.
    /// </summary>
    internal static void ResetEnteredCount()
    {
        EnteredCount = 0;
    }

    internal static void ResetUninitializedCount()
    {
        UninitializedCount = 0;
    }

    internal static void ResetLoadedFlag()
    {
        ModuleLoaded = false;
    }

    internal static void ResetVtablesProgress()
    {
        VtablesProgress = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void ResetNativeProgress()
    {
        NativeProgress = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void ResetPerProcessProgress()
    {
        PerProcessProgress = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void ResetPerAppDomainProgress()
    {
        PerAppDomainProgress = CrtImplementationDetails.Progress.State.NotStarted;
    }

    /// <summary>
    /// Stores the stage-specific failure message in the GC root first, so a throw from
    /// DefaultDomainInitialize is reported with this text by LanguageSupportInitialize.
    /// </summary>
    [SecurityCritical]
    internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* self)
    {
        GcRootAssign((GcRootString*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        DefaultDomainInitialize();
    }

    /// <summary>
    /// Sets the failure message for this stage, then registers DomainUnload so unload events reach
    /// this module.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* self)
    {
        GcRootAssign((GcRootString*)self, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(DomainUnload));
    }

    [SecurityCritical]
    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Native runtime teardown through _cexit happens only when this module started it, which
    /// leaves a runtime started elsewhere alone. Returning 0 satisfies the cookie callback
    /// signature.
    /// </summary>
    [SecurityCritical]
    internal unsafe static int UninitializeDefaultDomain(void* cookie)
    {
        _exit_callback();
        DefaultDomainInitialized = false;
        if (NativeStartedByModule)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            NativeStartedByModule = false;
        }
        NativeInitialized = false;
        return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    [SecurityCritical]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        // Only the first unload event goes on to do the work. The Interlocked.Exchange on UninitializedCount makes
        // any repeat or concurrent call a no-op, and nothing happens unless something was entered.
        if (EnteredCount != 0 && Interlocked.Exchange(ref UninitializedCount, 1) == 0)
        {
            // Only the caller that brings the count to zero does the process-wide cleanup through
            // UninitializeProcess, and it does so after the app-domain exit callbacks.
            bool lastReference = Interlocked.Decrement(ref InitializedDomainCount) == 0;
            UninitializeAppDomain();
            if (lastReference)
                UninitializeProcess();
        }
    }

    /// <summary>
    /// Repeats DomainUnload's count-and-cleanup step after a failed start-up. Any exception thrown
    /// during cleanup is rethrown as a nested load exception together with the original one.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void LanguageSupportCleanup(CrtImplementationDetails.LanguageSupport* self, Exception innerException)
    {
        try
        {
            bool lastReference = Interlocked.Decrement(ref InitializedDomainCount) == 0;
            UninitializeAppDomain();
            if (lastReference)
                UninitializeProcess();
        }
        catch (Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
    }

    /// <summary>
    /// The LanguageSupport object is treated as a GcRootString, so construction only allocates its
    /// GC handle.
    /// </summary>
    [SecurityCritical]
    internal unsafe static CrtImplementationDetails.LanguageSupport* LanguageSupportConstruct(CrtImplementationDetails.LanguageSupport* self)
    {
        GcRootConstruct((GcRootString*)self);
        return self;
    }

    [SecurityCritical]
    internal unsafe static void LanguageSupportDestroy(CrtImplementationDetails.LanguageSupport* self)
    {
        GcRootDestroy((GcRootString*)self);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void LanguageSupportInitialize(CrtImplementationDetails.LanguageSupport* self)
    {
        // Records whether InitializedDomainCount was raised, so the catch block undoes only what
        // actually happened.
        bool cleanupNeeded = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            GcRootAssign((GcRootString*)self, "The C++ module failed to load.\n");
            // The empty try with a finally inside a constrained region runs the increment and the
            // flag set together, without a thread abort splitting them.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref InitializedDomainCount);
                cleanupNeeded = true;
            }
            LanguageSupportInitializeCore(self);
        }
        catch (Exception ex)
        {
            // The count is undone only if it was actually raised, which keeps InitializedDomainCount balanced when
            // startup fails.
            if (cleanupNeeded)
                LanguageSupportCleanup(self, ex);
            // The message is whichever one the last stage stored in the GC root, so the reported
            // text names the stage that failed.
            ThrowModuleLoadException(GcRootGetString((GcRootString*)self), ex);
        }
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its IntPtr value in the first 8 bytes
    /// of self; GcRootAssign and GcRootGetString read it back from there.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal unsafe static GcRootString* GcRootConstruct(GcRootString* self)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)handle;
        return self;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, so a later read does not pick up the released handle
    /// value.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void GcRootDestroy(GcRootString* self)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
        handle.Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Replaces the handle's target in place; self must already hold a handle from GcRootConstruct.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static GcRootString* GcRootAssign(GcRootString* self, string value)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
        handle.Target = value;
        return self;
    }

    /// <summary>
    /// Returns the stored string, or null if no string has been assigned.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static string GcRootGetString(GcRootString* self)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
        return (string)handle.Target;
    }

    /// <summary>
    /// Returns the GCHandle boxed as a ValueType, or null when no LockHandle is stored.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static ValueType GetLockHandle()
    {
        if (LockHandle != null)
        {
            IntPtr handlePointer = new IntPtr(LockHandle);
            return (ValueType)GCHandle.FromIntPtr(handlePointer);
        }
        return null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void InitializeLock(object value)
    {
        LockHandle = null;
        SetLockObject(value);
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        return GetLockObject() != null;
    }

    /// <summary>
    /// Creates the lock lazily on first use and resets the count to 0 before incrementing, so the
    /// first caller leaves it at 1.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void AddLockReference()
    {
        if (!IsLockInitialized())
        {
            InitializeLock(new object());
            LockReferenceCount = 0;
        }
        LockReferenceCount = LockReferenceCount + 1;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void RemoveLockReference()
    {
        // The reference that brings the count to zero releases the lock through FreeLockHandle, so each Add
        // must be matched by exactly one Remove.
        LockReferenceCount = LockReferenceCount - 1;
        if (LockReferenceCount == 0)
            FreeLockHandle();
    }

    /// <summary>
    /// Requires an initialized lock; TryEnterLock and TryExitLock below check this first and report
    /// false when there is none.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterLock()
    {
        Monitor.Enter(GetLockObject());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock()
    {
        Monitor.Exit(GetLockObject());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (IsLockInitialized())
        {
            EnterLock();
            result = true;
        }
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (IsLockInitialized())
        {
            ExitLock();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Adds a reference and reports whether a lock object exists afterwards, which the exit-table
    /// setup uses as its go-ahead.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcquireLockReference()
    {
        AddLockReference();
        return IsLockInitialized();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseLockReference()
    {
        RemoveLockReference();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if (AcquireLockReference() == expected)
        {
            // 256 bytes are allocated for the exit table, which gives room for 32 eight-byte
            // function pointers. __exit_list_size_m is set to that capacity.
            IntPtr table = Marshal.AllocHGlobal(256);
            // The table address is stored in encoded form, and begin equal to end marks an empty
            // list.
            __onexitbegin_m = (delegate*<void>*)EncodePointer(table.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size_m = 32;
            // Success yields 1; without a lock reference the function returns 0 and leaves the
            // table untouched.
            result = 1;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        bool expected = true;
        if (AcquireLockReference() == expected)
        {
            IntPtr table = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(table.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32;
        }
        // Unlike _initatexit_m, this returns 1 even when no lock reference was obtained.
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // Takes the handle from the module that defines ThisModule, so the tokens resolved below
        // are looked up in this module.
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveMethodToken(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        // The pointer value carries a metadata token, truncated to int and resolved to a method in
        // this module; its native entry point is returned.
        RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(long)methodToken);
        IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
