/*
 * Keeps a reference-counted lock object behind a GC handle and uses it to guard growable tables of
 * exit function pointers, alongside helpers for GC handles, exception filtering and method tokens.
 * AllocGlobalLock adds a reference and creates the lock on the first one, while DeallocGlobalLock
 * drops one and frees the handle at zero. The init functions allocate a 32-entry table and store
 * its begin and end pointers encoded. _atexit_helper decodes those pointers under LockGlobal,
 * appends one entry (growing the block when it is full) and encodes them again. LockGlobal and
 * UnlockGlobal do nothing and return false while no lock exists.
 */
using System;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;

#nullable disable
internal partial class Module1
{
  /// <summary>
  /// Reads the first 4 bytes of the struct as a GCHandle value and returns the handle's target; a
  /// target that is not a string makes the cast throw InvalidCastException.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe string GcRootToString(GcRootString* s)
  {
    IntPtr target = new IntPtr(*(int*) s);
    return (string) ((GCHandle) target).Target;
  }

  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [SecurityCritical]
  [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true)]
  internal static unsafe int FrameUnwindFilter(_EXCEPTION_POINTERS* pExPtrs)
  {
    // The first field of the exception pointers is the record pointer, and the record's first int
    // is the exception code. Only the one code compared here calls terminate, and returning 0 lets
    // the search go on to outer handlers.
    EHExceptionRecord* pointer = *(EHExceptionRecord**) pExPtrs;
    if (*(int*) pointer == -529697949)
      Module1.terminate();
    return 0;
  }

  /// <summary>
  /// Returns null while AtExitLockHandle is unset, so callers must treat null as "no lock yet".
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe ValueType GetAtExitLockHandle()
  {
    if (Module1.AtExitLockHandle != null)
      return (ValueType) GCHandle.FromIntPtr(new IntPtr(Module1.AtExitLockHandle));
    return null;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void ConstructAtExitLock(object value)
  {
    Module1.AtExitLockHandle = null;
    Module1.AllocAtExitLockHandle(value);
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsAtExitLockInitialized() => Module1.GetAtExitLockObject() != null;

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static void AddAtExitLockRef()
  {
    // The first reference creates the lock object and resets the count to 0, so the increment
    // leaves 1. Example: two AllocGlobalLock calls give a count of 2, and the handle is freed only
    // after two DeallocGlobalLock calls.
    if (!Module1.IsAtExitLockInitialized())
    {
      Module1.ConstructAtExitLock(new object());
      Module1.AtExitLockRefCount = 0;
    }
    ++Module1.AtExitLockRefCount;
  }

  /// <summary>
  /// The count must be positive on entry; the lock is released through FreeAtExitLockHandle only when the last
  /// reference goes.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static void RemoveAtExitLockRef()
  {
    Debug.Assert(Module1.AtExitLockRefCount > 0, "Reference count must be greater than zero");
    --Module1.AtExitLockRefCount;
    if (Module1.AtExitLockRefCount != 0)
      return;
    Debug.Assert(Module1.IsAtExitLockInitialized(), "Lock must be initialized");
    Module1.FreeAtExitLockHandle();
  }

  /// <summary>
  /// Monitor.Enter throws on a null object, so this must only run while the lock exists; LockGlobal
  /// checks that first.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static void EnterAtExitLock() => Monitor.Enter(Module1.GetAtExitLockObject());

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static void ExitAtExitLock() => Monitor.Exit(Module1.GetAtExitLockObject());

  [SecurityCritical]
  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool LockGlobal()
  {
    // True means the monitor was entered and the caller must later call UnlockGlobal.
    bool flag = false;
    if (Module1.IsAtExitLockInitialized())
    {
      Module1.EnterAtExitLock();
      flag = true;
    }
    return flag;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool UnlockGlobal()
  {
    bool flag = false;
    if (Module1.IsAtExitLockInitialized())
    {
      Module1.ExitAtExitLock();
      flag = true;
    }
    return flag;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool AllocGlobalLock()
  {
    Module1.AddAtExitLockRef();
    return Module1.IsAtExitLockInitialized();
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static void DeallocGlobalLock() => Module1.RemoveAtExitLockRef();

  /// <summary>
  /// Returns 0 after appending func. Returns -1 when func is null, when no lock exists, or when
  /// every allocation attempt throws OutOfMemoryException.
  /// </summary>
  [SecurityCritical]
  internal static unsafe int _atexit_helper(
    delegate*<void> func,
    uint* __pexit_list_size,
    delegate*<void>** __ponexitend_e,
    delegate*<void>** __ponexitbegin_e)
  {
    delegate*<void> delegate_e = null;
    if (func == null)
      return -1;
    if (Module1.LockGlobal())
    {
      try
      {
        try
        {
          delegate*<void>* newOnexitbeginE = (delegate*<void>*) Module1.DecodePointer((void*) *__ponexitbegin_e);
          delegate*<void>* newOnexitendE = (delegate*<void>*) Module1.DecodePointer((void*) *__ponexitend_e);
          // The pointer difference counts entries, so the block grows only when the table is full.
          // Example: size 32 with 32 entries gives 31 < 32 and grows; with 31 entries it does not.
          if (*__pexit_list_size - 1U < (ulong) (newOnexitendE - newOnexitbeginE))
          {
            try
            {
              // Growth doubles the entry count up to 512 extra entries of one function pointer each;
              // for example, 32 entries grow to 64.
              uint num2 = *__pexit_list_size < 512U ? *__pexit_list_size : 512U;
              IntPtr pointer = Marshal.ReAllocHGlobal(new IntPtr((void*) newOnexitbeginE), new IntPtr((int) ((*__pexit_list_size + num2) * sizeof (delegate*<void>))));
              // ReAllocHGlobal may move the block, so end is rebased by its byte offset from the
              // old begin before begin is replaced.
              newOnexitendE = (delegate*<void>*) ((byte*) pointer.ToPointer() + ((byte*) newOnexitendE - (byte*) newOnexitbeginE));
              newOnexitbeginE = (delegate*<void>*) pointer.ToPointer();
              *__pexit_list_size += 512U < *__pexit_list_size ? 512U : *__pexit_list_size;
            }
            catch (OutOfMemoryException)
            {
              // On the first failure it retries with room for only 4 more entries.
              IntPtr pointer = Marshal.ReAllocHGlobal(new IntPtr((void*) newOnexitbeginE), new IntPtr((int) ((*__pexit_list_size + 4U) * sizeof (delegate*<void>))));
              newOnexitendE = (delegate*<void>*) ((byte*) pointer.ToPointer() + ((byte*) newOnexitendE - (byte*) newOnexitbeginE));
              newOnexitbeginE = (delegate*<void>*) pointer.ToPointer();
              *__pexit_list_size += 4U;
            }
          }
          *newOnexitendE = func;
          ++newOnexitendE;
          // delegate_e is set only after the entry is stored, and the pointers are encoded back
          // only on this path. A swallowed OutOfMemoryException therefore leaves the stored
          // pointers unchanged and the result -1.
          delegate_e = func;
          *__ponexitbegin_e = (delegate*<void>*) Module1.EncodePointer((void*) newOnexitbeginE);
          *__ponexitend_e = (delegate*<void>*) Module1.EncodePointer((void*) newOnexitendE);
        }
        catch (OutOfMemoryException)
        {
        }
      }
      finally
      {
        Module1.UnlockGlobal();
      }
    }
    return delegate_e == null ? -1 : 0;
  }

  /// <summary>
  /// Sets up the default-domain exit table with 32 function-pointer entries, and
  /// returns 0 if the lock could not be allocated.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe int _initatexit_m()
  {
    Debug.Assert(AppDomain.CurrentDomain.IsDefaultAppDomain(), "This function must be called in the default domain");
    int num = 0;
    if (Module1.AllocGlobalLock())
    {
      void* pointer = Marshal.AllocHGlobal(32 * sizeof (delegate*<void>)).ToPointer();
      Module1.__onexitbegin_m = (delegate*<void>*) Module1.EncodePointer(pointer);
      Module1.__onexitend_m = Module1.__onexitbegin_m;
      Module1.__exit_list_size_m = 32U;
      num = 1;
    }
    return num;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe int _initatexit_app_domain()
  {
    // Unlike _initatexit_m, this returns 1 even when the lock could not be allocated, and in that
    // case it leaves the table fields untouched.
    if (Module1.AllocGlobalLock())
    {
      void* pointer = Marshal.AllocHGlobal(32 * sizeof (delegate*<void>)).ToPointer();
      Module1.__onexitbegin_app_domain = (delegate*<void>*) Module1.EncodePointer(pointer);
      Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
      Module1.__exit_list_size_app_domain = 32U;
    }
    return 1;
  }

  [DebuggerStepThrough]
  internal static ModuleHandle GetThisModuleHandle() => typeof (CrtImplementationDetails.ThisModule).Module.ModuleHandle;

  /// <summary>
  /// The pointer argument is used as a metadata method token, resolved in this module, and the
  /// method's native entry point is returned.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken) => (delegate*<void*>) Module1.GetThisModuleHandle().ResolveMethodHandle((int) methodToken).GetFunctionPointer().ToPointer();
}
