// Stands in for the C++ runtime pieces that Module1.cs and Module1.AtExit.cs name (std types, the
// CRT implementation details, startup flags, lock and at-exit helpers). This is not the real
// runtime: nothing reachable from the library's public API calls these, they exist only so the
// two Module1 files compile. Bodies are empty except where the obvious one is a line or two.
using System;
using System.Runtime.InteropServices;
using CrtImplementationDetails;
using std;

namespace std
{
	internal struct _Exception_ptr
	{
	}

	internal struct _Container_proxy
	{
	}

	internal struct _Iterator_base12
	{
	}

	internal struct exception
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

	internal struct empty_base
	{
	}

	internal struct basic_string_char
	{
	}

	internal struct basic_string_wchar
	{
	}

	internal struct allocator_char
	{
	}

	internal struct allocator_wchar
	{
	}

	internal struct allocator_container_proxy
	{
	}

	internal struct derived_string_iterator
	{
	}

	internal struct string_iterator
	{
	}

	internal struct string_const_iterator
	{
	}
}

namespace CrtImplementationDetails
{
	internal struct ThisModule
	{
	}

	internal struct LanguageSupport
	{
	}

	internal static class Progress
	{
		internal enum State
		{
			None
		}
	}

	internal enum __enative_startup_state
	{
		__uninitialized
	}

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
		internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		internal void AddHandler(EventHandler handler)
		{
		}
	}
}

internal struct GcRootString
{
}

internal struct _GUID
{
}

internal struct _EXCEPTION_POINTERS
{
}

internal struct EHExceptionRecord
{
}

internal partial class Module1
{
	internal static uint __native_dllmain_reason = uint.MaxValue;
	internal static uint __native_vcclrit_reason = uint.MaxValue;
	internal static __enative_startup_state __native_startup_state;
	internal static int Initialized;
	internal static int Uninitialized;
	internal static bool IsDefaultDomain;
	internal static Progress.State FirstProgressState;
	internal static Progress.State SecondProgressState;
	internal static Progress.State ThirdProgressState;
	internal static Progress.State FourthProgressState;
	internal static bool InitializedPerProcess;
	internal static bool InitializedNative;
	internal static bool UninitializationNeeded;
	internal static bool InitializedNativeFromCCTOR;
	internal static int DefaultDomainRefCount;
	internal static unsafe void* AtExitLockHandle;
	internal static int AtExitLockRefCount;
	internal static uint __exit_list_size_m;
	internal static unsafe delegate*<void>* __onexitbegin_m;
	internal static unsafe delegate*<void>* __onexitend_m;
	internal static uint __exit_list_size_app_domain;
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;
	internal static unsafe delegate*<void>* __onexitend_app_domain;
	internal static uint NarrowStringNpos = uint.MaxValue;
	internal static uint WideStringNpos = uint.MaxValue;

	internal static unsafe void __ExceptionPtrCopy(void* dest, void* src)
	{
	}

	internal static unsafe void* memcpy(void* dest, void* src, uint count)
	{
		Buffer.MemoryCopy(src, dest, count, count);
		return dest;
	}

	internal static unsafe void* memmove(void* dest, void* src, uint count)
	{
		Buffer.MemoryCopy(src, dest, count, count);
		return dest;
	}

	internal static unsafe uint wcslen(char* str)
	{
		uint length = 0u;
		while (str[length] != '\0')
		{
			length++;
		}
		return length;
	}

	internal static unsafe uint strlen(sbyte* str)
	{
		uint length = 0u;
		while (str[length] != 0)
		{
			length++;
		}
		return length;
	}

	internal static unsafe void IteratorBaseAssign(_Iterator_base12* self, _Iterator_base12* right)
	{
	}

	internal static unsafe void IteratorBaseDestruct(_Iterator_base12* self)
	{
	}

	internal static unsafe void ExceptionDestruct(exception* self)
	{
	}

	internal static void LocaleImplAddRef(int localeImpl)
	{
	}

	internal static unsafe void RF60xDeviceAssign(RFDevice.RF60xDevice* self, RFDevice.RF60xDevice* other)
	{
	}

	internal static unsafe void RF625DeviceReleaseWithFlags(RFDevice.RF625Device* self, uint flags)
	{
	}

	internal static unsafe void RF65xDeviceAssign(RFDevice.RF65xDevice* self, RFDevice.RF65xDevice* other)
	{
	}

	internal static unsafe basic_string_char* NarrowStringAssignPtr(basic_string_char* self, sbyte* ptr)
	{
		return self;
	}

	internal static unsafe basic_string_wchar* WideStringAssignPtr(basic_string_wchar* self, char* ptr)
	{
		return self;
	}

	/// <summary>
	/// Returns without throwing, whereas the std::basic_string helper it stands for throws
	/// std::out_of_range and does not return.
	/// </summary>
	internal static unsafe void NarrowStringThrowOutOfRange(basic_string_char* self)
	{
	}

	internal static unsafe void WideStringThrowOutOfRange(basic_string_wchar* self)
	{
	}

	internal static unsafe void NarrowStringSetSize(basic_string_char* self, uint newSize)
	{
	}

	internal static unsafe void WideStringSetSize(basic_string_wchar* self, uint newSize)
	{
	}

	/// <summary>
	/// Returns without throwing, whereas the std::basic_string counterpart throws
	/// std::length_error.
	/// </summary>
	internal static unsafe void NarrowStringThrowLengthError(basic_string_char* self)
	{
	}

	internal static unsafe void WideStringThrowLengthError(basic_string_wchar* self)
	{
	}

	internal static unsafe void NarrowStringReallocate(basic_string_char* self, uint newSize, uint oldSize)
	{
	}

	internal static unsafe void WideStringReallocate(basic_string_wchar* self, uint newSize, uint oldSize)
	{
	}

	internal static unsafe void CopyConstructStringIterator(string_iterator* self, string_iterator* other)
	{
	}

	/// <summary>
	/// Returns null for any count, as the two allocation helpers below do, whereas the C++ standard
	/// allocator gives storage for count elements or throws std::bad_alloc.
	/// </summary>
	internal static unsafe _Container_proxy* AllocateContainerProxies(uint count, int hint)
	{
		return null;
	}

	internal static unsafe char* AllocateWideChars(uint count, int hint)
	{
		return null;
	}

	internal static unsafe sbyte* AllocateChars(uint count, int hint)
	{
		return null;
	}

	internal static unsafe void ProxyAllocatorConstruct(allocator_container_proxy* alval, _Container_proxy* dest, _Container_proxy* src)
	{
	}

	internal static bool HasPerProcess()
	{
		return false;
	}

	internal static bool HasNative()
	{
		return false;
	}

	internal static void InitializeDefaultDomain()
	{
	}

	internal static unsafe void InitializeLanguageSupportStages(LanguageSupport* self)
	{
	}

	internal static void UninitializeDefaultDomain()
	{
	}

	internal static unsafe string GcRootGetString(GcRootString* self)
	{
		return GcRootToString(self);
	}

	internal static unsafe void AllocAtExitLockHandle(object value)
	{
		AtExitLockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	internal static unsafe object GetAtExitLockObject()
	{
		if (AtExitLockHandle == null)
		{
			return null;
		}
		return GCHandle.FromIntPtr(new IntPtr(AtExitLockHandle)).Target;
	}

	internal static unsafe void FreeAtExitLockHandle()
	{
		GCHandle.FromIntPtr(new IntPtr(AtExitLockHandle)).Free();
		AtExitLockHandle = null;
	}

	/// <summary>
	/// Returns to its caller, whereas std::terminate never returns and by default ends the process
	/// by calling abort.
	/// </summary>
	internal static void terminate()
	{
	}

	/// <summary>
	/// Returns the pointer unchanged, as DecodePointer below does, whereas the Windows pair really
	/// encodes and decodes the value. Because both are identities here, decoding an encoded pointer
	/// still gives back the original.
	/// </summary>
	internal static unsafe void* EncodePointer(void* pointer)
	{
		return pointer;
	}

	internal static unsafe void* DecodePointer(void* pointer)
	{
		return pointer;
	}

	internal static void _app_exit_callback()
	{
	}

	internal static void _exit_callback()
	{
	}

	/// <summary>
	/// Does nothing, unlike the CRT's _cexit, which runs the atexit routines and flushes streams
	/// before returning.
	/// </summary>
	internal static void _cexit()
	{
	}
}
