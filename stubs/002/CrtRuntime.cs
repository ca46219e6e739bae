// Stands in for the C++ runtime pieces that Module1.cs names (std types, CrtImplementationDetails,
// startup flags, lock and at-exit helpers). It is not the real runtime, and nothing reachable from
// the public API calls into it; it exists only so that Module1.cs compiles.
using System;
using System.Runtime.InteropServices;

namespace std
{
    internal struct _Exception_ptr
    {
    }

    internal struct _Iterator_base12
    {
    }

    internal struct exception
    {
    }

    internal struct bad_alloc
    {
    }

    internal struct runtime_error
    {
    }

    internal struct system_error
    {
    }

    internal struct ios_base
    {
        internal struct failure
        {
        }
    }

    internal struct locale
    {
    }

    internal struct allocator_char
    {
    }

    internal struct allocator_wchar
    {
    }

    internal struct basic_string_char
    {
    }

    internal struct basic_string_wchar
    {
    }

    internal struct basic_string_wchar_val
    {
    }
}

namespace CrtImplementationDetails
{
    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message)
            : base(message)
        {
        }

        internal ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
        }
    }

    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        internal void AddHandler(EventHandler handler)
        {
        }
    }

    internal static class Progress
    {
        internal enum State
        {
            NotStarted
        }
    }

    internal struct LanguageSupport
    {
    }

    internal class ThisModule
    {
    }
}

internal struct GcRootString
{
}

internal enum __enative_startup_state
{
    __uninitialized
}

internal partial class Module1
{
    // uint.MaxValue means "not inside DllMain" (see IsInDllMain).
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;

    internal static bool DefaultDomainInitialized;
    internal static bool NativeInitialized;
    internal static bool UninitializationNeeded;
    internal static bool NativeStartedByModule;
    internal static bool ModuleLoaded;
    internal static int EnteredCount;
    internal static int UninitializedCount;
    internal static int InitializedDomainCount;
    internal static CrtImplementationDetails.Progress.State VtablesProgress;
    internal static CrtImplementationDetails.Progress.State NativeProgress;
    internal static CrtImplementationDetails.Progress.State PerProcessProgress;
    internal static CrtImplementationDetails.Progress.State PerAppDomainProgress;

    internal unsafe static void* LockHandle;
    internal static int LockReferenceCount;
    // The exit-table pointers are void* rather than delegate*<void>*, because Mono aborts on
    // fields of function-pointer type.
    internal unsafe static void* __onexitbegin_m;
    internal unsafe static void* __onexitend_m;
    internal static ulong __exit_list_size_m;
    internal unsafe static void* __onexitbegin_app_domain;
    internal unsafe static void* __onexitend_app_domain;
    internal static ulong __exit_list_size_app_domain;

    internal unsafe static void __ExceptionPtrCopy(void* _Dest, void* _Src)
    {
    }

    // Copies byte by byte in the safe direction, because Mono's Buffer.MemoryCopy mishandles
    // overlapping ranges.
    internal unsafe static void* memmove(void* _Dst, void* _Src, ulong _Size)
    {
        byte* dst = (byte*)_Dst;
        byte* src = (byte*)_Src;
        if (dst < src)
        {
            for (ulong i = 0; i < _Size; i++)
                dst[i] = src[i];
        }
        else
        {
            for (ulong i = _Size; i > 0; i--)
                dst[i - 1] = src[i - 1];
        }
        return _Dst;
    }

    internal unsafe static void ExceptionDestroy(std.exception* self)
    {
    }

    internal static void LocaleImplAddReference(long localeImpl)
    {
    }

    internal unsafe static void RF625SetMode(RFDevice.RF625Device* self, int mode)
    {
    }

    internal unsafe static void RF65xAssign(RFDevice.RF65xDevice* self, RFDevice.RF65xDevice* other)
    {
    }

    internal static bool HasDefaultDomainInitializers()
    {
        return false;
    }

    internal static bool HasNativeInitializers()
    {
        return false;
    }

    internal static void DefaultDomainInitialize()
    {
    }

    internal unsafe static void LanguageSupportInitializeCore(CrtImplementationDetails.LanguageSupport* self)
    {
    }

    internal static void UninitializeProcess()
    {
    }

    // The lock object is kept through a GCHandle whose value is stored in LockHandle, as GetLockHandle reads it.
    internal unsafe static void SetLockObject(object value)
    {
        LockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal unsafe static object GetLockObject()
    {
        if (LockHandle == null)
            return null;
        return GCHandle.FromIntPtr(new IntPtr(LockHandle)).Target;
    }

    internal unsafe static void FreeLockHandle()
    {
        if (LockHandle != null)
        {
            GCHandle.FromIntPtr(new IntPtr(LockHandle)).Free();
            LockHandle = null;
        }
    }

    /// <summary>
    /// Returns the pointer unchanged, whereas the Windows EncodePointer returns an encoded value
    /// that must go through DecodePointer to give the pointer back.
    /// </summary>
    internal unsafe static void* EncodePointer(void* ptr)
    {
        return ptr;
    }

    internal static void _app_exit_callback()
    {
    }

    internal static void _exit_callback()
    {
    }

    /// <summary>
    /// Does nothing here, whereas the CRT's _cexit runs the registered atexit routines and flushes
    /// open streams, then returns without ending the process.
    /// </summary>
    internal static void _cexit()
    {
    }
}
