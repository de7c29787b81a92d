/*
 * Static helpers that bridge managed code and native objects. They turn native strings, byte
 * blocks and string lists into managed values, copy managed memory descriptors into native
 * structs, and tear down native objects, freeing storage only when the lowest bit of flags is set.
 * Callback objects and the load error text are kept in GCHandles whose integer value sits in the
 * first 8 bytes of a native slot, and each slot goes through Set or Allocate, then Get or Read,
 * then Free once. Module load and unload share counters in Module1: StartModuleLoad increments
 * bik, and OnProcessUnload or HandleUnloadFailure decrement it, calling bue only at zero. A
 * counted lock scope in bkt guards the exit-list setup.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
  /// <summary>
  /// Returns the UTF-16 unit count needed for _count bytes at _str, plus one for a terminator. No
  /// output buffer and a zero size are passed, so MultiByteToWideChar only measures. A _count above
  /// int.MaxValue is rejected before the int cast would truncate it, and a zero result for
  /// non-empty input means the conversion failed. Example: 5 single-byte characters measure 5 and
  /// return 6, while _count 0 skips the failure check and returns 1.
  /// </summary>
  internal static unsafe ulong CountWideChars(sbyte* _str, ulong _count)
  {
    if (_count > int.MaxValue) {
      throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
    }
    ulong wideCharCount = (ulong)Module1.MultiByteToWideChar(3U, 0U, _str, (int)_count, 0L, 0);
    if (wideCharCount == 0UL && _count != 0UL) {
      throw new ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
    }
    return wideCharCount + 1UL;
  }
  /// <summary>
  /// Builds a managed string by passing the two values that bzg and bzf read from the same native
  /// object to bmf. ConvertCdPointerToString does exactly the same.
  /// </summary>
  internal static unsafe String ConvertCdToString(std.cd * _from_obj)
  {
    return Module1.bmf(Module1.bzg(_from_obj), Module1.bzf(_from_obj));
  }
  internal static unsafe String ConvertCdPointerToString(std.cd * s)
  {
    return Module1.bmf(Module1.bzg(s), Module1.bzf(s));
  }

  /// <summary>
  /// Copies other into self through bzk after viewing both as std.cd pointers, then returns self.
  /// AssignActionBuilder does the same for action builders.
  /// </summary>
  internal static unsafe QualaDex.query.GenApiQueryBuilder* AssignQueryBuilder(QualaDex.query.GenApiQueryBuilder* self, QualaDex.query.GenApiQueryBuilder* other)
  {
    Module1.bzk((std.cd*)self, (std.cd*)other);
    return self;
  }

  /// <summary>
  /// Runs bwe on self, then frees its 32 bytes only when the lowest bit of flags is set. With flags
  /// 0 the object is torn down but its memory stays with the caller. The other Destroy methods with
  /// a flags argument follow this pattern with their own teardown call and size.
  /// </summary>
  internal static unsafe void *DestroyQueryBuilder(QualaDex.query.GenApiQueryBuilder* self, uint flags)
  {
    Module1.bwe(self);
    if ((flags & 1U) != 0U)
      Module1.delete(self, 32UL);
    return self;
  }

  internal static unsafe QualaDex.action.GenApiActionBuilder* AssignActionBuilder(QualaDex.action.GenApiActionBuilder* self, QualaDex.action.GenApiActionBuilder* other)
  {
    Module1.bzk((std.cd*)self, (std.cd*)other);
    return self;
  }

  internal static unsafe void *DestroyActionBuilder(QualaDex.action.GenApiActionBuilder* self, uint flags)
  {
    Module1.bwu(self);
    if ((flags & 1U) != 0U)
      Module1.delete(self, 32UL);
    return self;
  }

  /// <summary>
  /// Builds a managed array from xs, using bzb's result as the length and converting each item that
  /// bza returns at the same position. A count of zero returns an empty array without reading any
  /// item. index and nativeIndex advance together: an int for the array and a ulong for the native
  /// call.
  /// </summary>
  internal static unsafe string[] ReadStringArray(std.NativeBlock47* xs)
  {
    int count = (int)Module1.bzb(xs);
    string[] strings = new string[count];
    int index = 0;
    if (0 < count)
    {
      ulong nativeIndex = 0;
      do
      {
        std.cd* item = Module1.bza(xs, nativeIndex);
        strings[index] = Module1.bmf(Module1.bzg(item), Module1.bzf(item));
        ++index;
        ++nativeIndex;
      }
      while (index < count);
    }
    return strings;
  }

  /// <summary>
  /// ORs every selector's integer value into one ulong, so duplicates change nothing and an empty
  /// array yields 0. Example: selectors with values 1 and 4 give the mask 5.
  /// </summary>
  internal static ulong CombineEventSelectors(Euresys.EventSelector[] events)
  {
    ulong mask = 0;
    int length = events.Length;
    if (0 < length)
    {
      int index = 0;
      do
      {
        mask |= (ulong)(int)events[index];
        ++index;
      }
      while (index < length);
    }
    return mask;
  }

  /// <summary>
  /// Allocates an array of byx(data) bytes and copies that many bytes from the address eha(data, 0)
  /// returns. byx is called twice, once for the length and once for the copy count.
  /// </summary>
  internal static unsafe byte[] ReadNativeBytes(std.NativeBlock44* data)
  {
    byte[] bytes = new byte[(int)Module1.byx(data)];
    Marshal.Copy(new IntPtr((void*)Module1.eha(data, 0UL)), bytes, 0, (int)Module1.byx(data));
    return bytes;
  }

  /// <summary>
  /// size is narrowed to int for both the array length and the copy count, so it must fit in an
  /// int.
  /// </summary>
  internal static unsafe byte[] CopyBytesFromPointer(byte* data, ulong size)
  {
    int length = (int)size;
    byte[] bytes = new byte[length];
    Marshal.Copy(new IntPtr(data), bytes, 0, length);
    return bytes;
  }

  /// <summary>
  /// Fills the native range at self from the managed one, widening begin and end to ulong and
  /// passing reverse unchanged.
  /// </summary>
  internal static unsafe QualaDex.BufferIndexRange *CopyBufferIndexRange(QualaDex.BufferIndexRange* self, Euresys.BufferIndexRange range)
  {
    Module1.bxf(self, (ulong)range.begin, (ulong)range.end, range.reverse);
    return self;
  }

  /// <summary>
  /// Only bufferSize is read from memory: it is widened to ulong and passed to bxa with a fixed 0
  /// as the third argument.
  /// </summary>
  internal static unsafe QualaDex.GenTLMemory* CopyGenTLMemory(QualaDex.GenTLMemory* self, Euresys.GenTLMemory memory)
  {
    Module1.bxa(self, (ulong)memory.bufferSize, 0L);
    return self;
  }

  /// <summary>
  /// Passes the base pointer, size and userPointer to bxb, turning the managed pointer fields into
  /// raw void pointers.
  /// </summary>
  internal static unsafe QualaDex.UserMemory* CopyUserMemory(QualaDex.UserMemory* self, Euresys.UserMemory memory)
  {
    Module1.bxb(self, ((IntPtr)memory.@base).ToPointer(), (ulong)memory.size, ((IntPtr)memory.userPointer).ToPointer());
    return self;
  }

  /// <summary>
  /// Works like CopyUserMemory, except that busAddress goes to bxc as it stands, with no pointer
  /// conversion.
  /// </summary>
  internal static unsafe QualaDex.BusMemory* CopyBusMemory(QualaDex.BusMemory* self, Euresys.BusMemory memory)
  {
    Module1.bxc(self, memory.busAddress, (ulong)memory.size, ((IntPtr)memory.userPointer).ToPointer());
    return self;
  }

  /// <summary>
  /// Passes the device address, size and userPointer to bxd, converting both pointer fields to void
  /// pointers.
  /// </summary>
  internal static unsafe QualaDex.NvidiaRdmaMemory* CopyNvidiaRdmaMemory(QualaDex.NvidiaRdmaMemory* self, Euresys.NvidiaRdmaMemory memory)
  {
    Module1.bxd(self, ((IntPtr)memory.deviceAddress).ToPointer(), (ulong)memory.size, ((IntPtr)memory.userPointer).ToPointer());
    return self;
  }

  internal static unsafe void *DestroyFormatConverter(QualaDex.FormatConverter *self, uint flags)
  {
    Module1.bxq(self);
    if ((flags & 1U) != 0U)
      Module1.delete(self, 8UL);
    return self;
  }

  internal static unsafe void ReleaseOutputFormat(QualaDex.FormatConverter.OutputFormat* self)
  {
    Module1.bzi((std.cd*)self);
  }

  internal static unsafe void *DestroyAutoFormat(QualaDex.FormatConverter.Auto* self, uint flags)
  {
    Module1.bxw(self);
    if ((flags & 1U) != 0U)
      Module1.delete(self, 80UL);
    return self;
  }

  /// <summary>
  /// Reads the first 8 bytes at self as a GCHandle and returns the callback that handle keeps
  /// alive. SetSingleThreadCallback must have stored the handle first. ReadSingleThreadCallback
  /// performs the same read.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal static unsafe Euresys.EGrabberCallbackSingleThread GetSingleThreadCallback(fy* self)
  {
    return (Euresys.EGrabberCallbackSingleThread)((GCHandle)new IntPtr(*(long*)self)).Target;
  }

  [System.Security.SecuritySafeCritical]
  internal static unsafe Euresys.EGrabberCallbackSingleThread ReadSingleThreadCallback(fy* self)
  {
    return (Euresys.EGrabberCallbackSingleThread)((GCHandle)new IntPtr(*(long*)self)).Target;
  }

  /// <summary>
  /// Frees the handle and zeroes the slot so the collector can reclaim the callback. Do this
  /// exactly once, after the last Get or Read.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static unsafe void FreeSingleThreadCallbackHandle(fy* self)
  {
    ((GCHandle)new IntPtr(*(long*)self)).Free();
    *(long*)self = 0L;
  }

  /// <summary>
  /// Allocates a GCHandle for t so the callback stays reachable while only native memory refers to
  /// it, then stores the handle's integer value in the slot. Each Set needs a matching Free, or the
  /// callback is never collected.
  /// </summary>
  internal static unsafe fy *SetSingleThreadCallback(fy *self, Euresys.EGrabberCallbackSingleThread t)
  {
    IntPtr ip = (IntPtr)GCHandle.Alloc(t);
    *(long*)self = (long)ip.ToPointer();
    return self;
  }

  /// <summary>
  /// Uses the same handle scheme as the single-thread callback, applied to the on-demand callback.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal static unsafe Euresys.EGrabberCallbackOnDemand GetOnDemandCallback(fz* self)
  {
    return (Euresys.EGrabberCallbackOnDemand)((GCHandle)new IntPtr(*(long*)self)).Target;
  }

  [System.Security.SecuritySafeCritical]
  internal static unsafe Euresys.EGrabberCallbackOnDemand ReadOnDemandCallback(fz* self)
  {
    return (Euresys.EGrabberCallbackOnDemand)((GCHandle)new IntPtr(*(long*)self)).Target;
  }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static unsafe void FreeOnDemandCallbackHandle(fz* self)
  {
    ((GCHandle)new IntPtr(*(long*)self)).Free();
    *(long*)self = 0L;
  }

  internal static unsafe fz *SetOnDemandCallback(fz *self, Euresys.EGrabberCallbackOnDemand t)
  {
    IntPtr ip = (IntPtr)GCHandle.Alloc(t);
    *(long*)self = (long)ip.ToPointer();
    return self;
  }

  /// <summary>
  /// Uses the same handle scheme again, for the multi-thread callback.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal static unsafe Euresys.EGrabberCallbackMultiThread GetMultiThreadCallback(ga* self)
  {
    return (Euresys.EGrabberCallbackMultiThread)((GCHandle)new IntPtr(*(long*)self)).Target;
  }

  [System.Security.SecuritySafeCritical]
  internal static unsafe Euresys.EGrabberCallbackMultiThread ReadMultiThreadCallback(ga* self)
  {
    return (Euresys.EGrabberCallbackMultiThread)((GCHandle)new IntPtr(*(long*)self)).Target;
  }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static unsafe void FreeMultiThreadCallbackHandle(ga* self)
  {
    ((GCHandle)new IntPtr(*(long*)self)).Free();
    *(long*)self = 0L;
  }

  internal static unsafe ga *SetMultiThreadCallback(ga *self, Euresys.EGrabberCallbackMultiThread t)
  {
    IntPtr ip = (IntPtr)GCHandle.Alloc(t);
    *(long*)self = (long)ip.ToPointer();
    return self;
  }

  /// <summary>
  /// Hands the stored pointer to the caller and zeroes the slot. A later FreeRawPointer on this
  /// slot then passes 0 to djc instead of the pointer the caller now owns.
  /// </summary>
  internal static unsafe sbyte* ReleaseRawPointer(msclr.interop.details.gb* self)
  {
    long pointer = *(long*)self;
    *(long*)self = 0L;
    return (sbyte*)pointer;
  }

  internal static unsafe sbyte* GetRawPointer(msclr.interop.details.gb* self)
  {
    return (sbyte*)*(long*)self;
  }

  /// <summary>
  /// Passes the stored pointer to djc without clearing the slot.
  /// </summary>
  internal static unsafe void FreeRawPointer(msclr.interop.details.gb* self)
  {
    Module1.djc((void*)*(long*)self);
  }

  /// <summary>
  /// Stores the pointer djb returns for _size bytes, one byte per unit, unlike the wide variant
  /// below.
  /// </summary>
  internal static unsafe msclr.interop.details.gb *AllocateRawPointer(msclr.interop.details.gb *self, ulong _size)
  {
    *(long*)self = (long)Module1.djb(_size);
    return self;
  }

  internal static unsafe char* GetRawWidePointer(msclr.interop.details.gd* self)
  {
    return (char*)*(long*)self;
  }

  internal static unsafe void FreeRawWidePointer(msclr.interop.details.gd* self)
  {
    Module1.djc((void*)*(long*)self);
  }

  /// <summary>
  /// Requests two bytes per wide character. Sizes up to long.MaxValue are doubled, so 6 characters
  /// ask for 12 bytes. Larger sizes are replaced by ulong.MaxValue instead of letting the doubling
  /// wrap to a small number.
  /// </summary>
  internal static unsafe msclr.interop.details.gd *AllocateRawWidePointer(msclr.interop.details.gd *self, ulong _size)
  {
    ulong byteCount;
    if (_size <= long.MaxValue)
      byteCount = _size * 2UL;
    else
      byteCount = ulong.MaxValue;
    *(long*)self = (long)Module1.djb(byteCount);
    return self;
  }

  /// <summary>
  /// DestroyStdIu, DestroyStdIy and DestroyStdJc all pass their object, cast to std.jc._Bxty, to
  /// bzn.
  /// </summary>
  internal static unsafe void DestroyStdIu(std.iu* self)
  {
    Module1.bzn((std.jc._Bxty*)self);
  }

  internal static unsafe void DestroySentry(std.ih.sentry* self)
  {
    Module1.bzm((std.ih._Sentry_base*)self);
  }

  internal static unsafe void DestroyStdIy(std.iy* self)
  {
    Module1.bzn((std.jc._Bxty*)self);
  }

  internal static unsafe void DestroyStdJc(std.jc* self)
  {
    Module1.bzn((std.jc._Bxty*)self);
  }

  /// <summary>
  /// Tears down through bxh, then frees 112 bytes when the lowest flag bit is set. ReleaseSequencer
  /// runs the same teardown but never frees.
  /// </summary>
  internal static unsafe void *DestroySequencer(QualaDex.Internal.fh *self, uint flags)
  {
    Module1.bxh((QualaDex.Internal.EuresysSequencer*)self);
    if ((flags & 1U) != 0U)
      Module1.delete(self, 112UL);
    return self;
  }

  internal static unsafe void ReleaseSequencer(QualaDex.Internal.fh* self)
  {
    Module1.bxh((QualaDex.Internal.EuresysSequencer*)self);
  }

  /// <summary>
  /// Each Release*Event method passes the event, viewed as QualaDex.Internal.EventBase, to bxg and
  /// frees no storage.
  /// </summary>
  internal static unsafe void ReleaseFrameReadyEvent(QualaDex.Internal.ff* self)
  {
    Module1.bxg((QualaDex.Internal.EventBase*)self);
  }

  internal static unsafe void ReleaseBufferReadyEvent(QualaDex.Internal.fe* self)
  {
    Module1.bxg((QualaDex.Internal.EventBase*)self);
  }

  internal static unsafe void ReleaseRemoteDeviceEvent(QualaDex.Internal.fd* self)
  {
    Module1.bxg((QualaDex.Internal.EventBase*)self);
  }

  internal static unsafe void ReleaseModuleEvent(QualaDex.Internal.fc* self)
  {
    Module1.bxg((QualaDex.Internal.EventBase*)self);
  }

  internal static unsafe void ReleaseNewBufferEvent(QualaDex.Internal.fb* self)
  {
    Module1.bxg((QualaDex.Internal.EventBase*)self);
  }

  internal static unsafe void ReleaseTimeoutEvent(QualaDex.Internal.fa* self)
  {
    Module1.bxg((QualaDex.Internal.EventBase*)self);
  }

  internal static unsafe void ReleaseErrorEvent(QualaDex.Internal.ez* self)
  {
    Module1.bxg((QualaDex.Internal.EventBase*)self);
  }

  internal static unsafe void ReleaseSystemEvent(QualaDex.Internal.ey* self)
  {
    Module1.bxg((QualaDex.Internal.EventBase*)self);
  }

  /// <summary>
  /// Runs bzi and frees 56 bytes only when flags has its lowest bit set. ReleaseBufferObject is the
  /// non-freeing form.
  /// </summary>
  internal static unsafe void *DestroyBufferObject(std.NativeBlock15 *self, uint flags)
  {
    Module1.bzi((std.cd*)self);
    if ((flags & 1U) != 0U)
      Module1.delete(self, 56UL);
    return self;
  }

  internal static unsafe void ReleaseBufferObject(std.NativeBlock15* self)
  {
    Module1.bzi((std.cd*)self);
  }

  internal static unsafe void *DestroyGrabberInfo(QualaDex.EGrabberInfo* self, uint flags)
  {
    Module1.bxj(self);
    if ((flags & 1U) != 0U)
      Module1.delete(self, 416UL);
    return self;
  }

  internal static unsafe void *DestroyStdObject(std.cd* self, uint flags)
  {
    Module1.bzi(self);
    if ((flags & 1U) != 0U)
      Module1.delete(self, 32UL);
    return self;
  }

  /// <summary>
  /// Carries both the exception that stopped loading and the one raised during cleanup, so neither
  /// is lost.
  /// </summary>
  internal static void ThrowModuleLoadHandlerException(Exception innerException, Exception nestedException)
  {
    throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
  }
  internal static void ThrowModuleLoadException(String errorMessage)
  {
    throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
  }
  internal static void ThrowModuleLoadException(String errorMessage, Exception innerException)
  {
    throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
  }
  /// <summary>
  /// Registers handler with ModuleUninitializer. RegisterUnloadEvents passes OnProcessUnload here.
  /// </summary>
  internal static void RegisterUninitializeHandler(EventHandler handler)
  {
    CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static Boolean __scrt_is_safe_for_managed_code()
  {
    return __scrt_native_dllmain_reason > 1U;
  }

  [System.Security.SecuritySafeCritical]
  internal unsafe static Int32 KeepAliveCookie(void *cookie)
  {
    System.GC.KeepAlive(int.MaxValue);
    return 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  [System.Security.SecuritySafeCritical]
  internal static Boolean IsNativeStartupPending()
  {
    return Module1.btj() && !Module1.bij || Module1.btk() && !Module1.bip && Module1.__scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static Boolean GetNativeInitFlag()
  {
    return Module1.bih;
  }

  /// <summary>
  /// These Reset and Clear helpers return each load, unload, exit and shutdown marker to zero,
  /// false or NotStarted, and leave the usage count bik untouched.
  /// </summary>
  internal static void ResetLoadFlag()
  {
    Module1.bil = 0;
  }

  internal static void ResetUnloadGuard()
  {
    Module1.bic = 0;
  }

  internal static void ClearPendingFlag()
  {
    Module1.bin = false;
  }

  internal static void ResetLoadProgress()
  {
    Module1.bio = CrtImplementationDetails.Progress.NotStarted;
  }

  internal static void ResetUnloadProgress()
  {
    Module1.bie = CrtImplementationDetails.Progress.NotStarted;
  }

  internal static void ResetExitProgress()
  {
    Module1.biq = CrtImplementationDetails.Progress.NotStarted;
  }

  internal static void ResetShutdownProgress()
  {
    Module1.big = CrtImplementationDetails.Progress.NotStarted;
  }

  /// <summary>
  /// Sets the error text before btn runs, so a later GetNativeErrorMessage reports the app-domain
  /// stage.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal static unsafe void FailAppDomainInit(CrtImplementationDetails.LanguageSupport* self)
  {
    Module1.SetNativeErrorMessage((aan*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
    Module1.btn();
  }

  /// <summary>
  /// Records the unload-registration message first, then registers OnProcessUnload through
  /// RegisterUninitializeHandler.
  /// </summary>
  [System.Security.SecurityCritical]
  [System.Diagnostics.DebuggerStepThrough]
  internal unsafe static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* self)
  {
    Module1.SetNativeErrorMessage((aan*)self, "The C++ module failed to load during registration for the unload events.\n");
    Module1.RegisterUninitializeHandler(new EventHandler(Module1.OnProcessUnload));
  }

  [System.Security.SecurityCritical]
  internal static void RunAppExitCallback()
  {
    _app_exit_callback();
  }

  /// <summary>
  /// Runs _exit_callback, clears bij, and then runs _cexit and resets the startup state only when
  /// bim was set. It clears bip last. bim is cleared inside the branch, so a second call skips
  /// _cexit. Always returns 0.
  /// </summary>
  [System.Security.SecurityCritical]
  internal unsafe static Int32 RunExitCallbacks(void* cookie)
  {
    _exit_callback();
    Module1.bij = false;
    if (Module1.bim)
    {
      _cexit();
      __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
      Module1.bim = false;
    }
    Module1.bip = false;
    return 0;
  }

  /// <summary>
  /// Returns at once if bil is 0 or another call already swapped bic to 1, so only one caller gets
  /// past this check until ResetUnloadGuard runs. It then decrements bik and always runs the app
  /// exit callback, calling bue only when the count reaches zero. Example: bik 2 drops to 1, the
  /// callback runs and bue is skipped; from 1 it drops to 0 and bue runs too.
  /// </summary>
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [PrePrepareMethod]
  [System.Security.SecurityCritical]
  internal static void OnProcessUnload(Object sender, EventArgs args)
  {
    if (Module1.bil == 0 || Interlocked.Exchange(ref Module1.bic, 1) != 0)
      return;
    Boolean isLastUsage = Interlocked.Decrement(ref Module1.bik) == 0;
    Module1.RunAppExitCallback();
    if (!isLastUsage)
      return;
    Module1.bue();
  }

  /// <summary>
  /// Undoes the count that StartModuleLoad took, using the same decrement, callback and zero test
  /// as OnProcessUnload. If that cleanup throws, the new exception and innerException are passed on
  /// together in one ModuleLoadExceptionHandlerException.
  /// </summary>
  [System.Security.SecurityCritical]
  [System.Diagnostics.DebuggerStepThrough]
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  internal static unsafe void HandleUnloadFailure(CrtImplementationDetails.LanguageSupport* self, Exception innerException)
  {
    try
    {
      Boolean isLastUsage = Interlocked.Decrement(ref Module1.bik) == 0;
      Module1.RunAppExitCallback();
      if (!isLastUsage)
        return;
      Module1.bue();
    }
    catch (Exception ex)
    {
      Module1.ThrowModuleLoadHandlerException(innerException, ex);
    }
  }

  /// <summary>
  /// Allocates the error-message handle, which must exist before any SetNativeErrorMessage on self.
  /// FreeLanguageSupport releases it.
  /// </summary>
  [System.Security.SecurityCritical]
  internal static unsafe CrtImplementationDetails.LanguageSupport* InitializeLanguageSupport(CrtImplementationDetails.LanguageSupport* self)
  {
    Module1.AllocateNativeErrorHandle((aan*)self);
    return self;
  }

  [System.Security.SecurityCritical]
  internal static unsafe void FreeLanguageSupport(CrtImplementationDetails.LanguageSupport* self)
  {
    Module1.FreeNativeErrorHandle((aan*)self);
  }

  /// <summary>
  /// Sets a generic failure text, then increments bik inside the finally of an empty try so the
  /// increment and the counted flag are set together. bub(self) runs next. If anything throws,
  /// HandleUnloadFailure undoes the count only when it was taken, and a ModuleLoadException carries
  /// the latest error text along with the cause.
  /// </summary>
  [System.Security.SecurityCritical]
  [System.Diagnostics.DebuggerStepThrough]
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  internal unsafe static void StartModuleLoad(CrtImplementationDetails.LanguageSupport* self)
  {
    Boolean counted = false;
    RuntimeHelpers.PrepareConstrainedRegions();
    try
    {
      Module1.SetNativeErrorMessage((aan*)self, "The C++ module failed to load.\n");
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
      }
      finally
      {
        Interlocked.Increment(ref Module1.bik);
        counted = true;
      }
      Module1.bub(self);
    }
    catch (Exception ex)
    {
      if (counted)
        Module1.HandleUnloadFailure(self, ex);
      Module1.ThrowModuleLoadException(Module1.GetNativeErrorMessage((aan*)self), ex);
    }
  }

  /// <summary>
  /// Reads the handle from the first 8 bytes of self and returns its Target as the current error
  /// text.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal unsafe static String GetNativeErrorMessage(aan* self)
  {
    return (String)((GCHandle)new IntPtr(*(long*)self)).Target;
  }

  /// <summary>
  /// Replaces the Target of the existing handle while the slot value stays the same, so
  /// AllocateNativeErrorHandle must have run first.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static unsafe aan* SetNativeErrorMessage(aan* self, String t)
  {
    GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
    handle.Target = t;
    return self;
  }

  /// <summary>
  /// Frees the handle and zeroes the slot. After this the text can no longer be read or set.
  /// </summary>
  [System.Security.SecurityCritical]
  [System.Diagnostics.DebuggerStepThrough]
  internal unsafe static void FreeNativeErrorHandle(aan* self)
  {
    ((GCHandle)new IntPtr(*(long*)self)).Free();
    *(long*)self = 0L;
  }

  /// <summary>
  /// Allocates a handle with a null target, so GetNativeErrorMessage returns null until a message
  /// is set.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecuritySafeCritical]
  internal static unsafe aan* AllocateNativeErrorHandle(aan* self)
  {
    IntPtr ip = (IntPtr)GCHandle.Alloc(null);
    *(long*)self = (long)ip.ToPointer();
    return self;
  }

  /// <summary>
  /// Widens count to ulong and forwards all arguments to the other __ehvec_dtor overload.
  /// </summary>
  [System.Security.SecurityCritical]
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  internal static unsafe void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
  {
    Module1.__ehvec_dtor(ptr, size, (ulong)count, destructor);
  }

  /// <summary>
  /// Returns the GCHandle for the address in bks, boxed as a ValueType, or null when bks is null.
  /// </summary>
  [System.Security.SecurityCritical]
  [System.Diagnostics.DebuggerStepThrough]
  internal unsafe static ValueType GetStoredValue()
  {
    if (Module1.bks != null)
    {
      return GCHandle.FromIntPtr(new IntPtr(Module1.bks));
    }
    return null;
  }

  /// <summary>
  /// Clears bks before passing value to bur.
  /// </summary>
  [System.Security.SecurityCritical]
  [System.Diagnostics.DebuggerStepThrough]
  internal unsafe static void SetStoredValue(Object value)
  {
    Module1.bks = null;
    Module1.bur(value);
  }

  [System.Security.SecurityCritical]
  [System.Diagnostics.DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static Boolean HasStoredValue()
  {
    return Module1.bus() != null;
  }

  /// <summary>
  /// Counts nested lock scopes in bkt. When HasStoredValue finds nothing, a fresh object is stored
  /// and the count restarts at 0 before the increment, so the first scope leaves bkt at 1.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void BeginLockScope()
  {
    if (!Module1.HasStoredValue())
    {
      Module1.SetStoredValue(new Object());
      Module1.bkt = 0;
    }
    Module1.bkt = Module1.bkt + 1;
  }

  /// <summary>
  /// Calls but only when the last open scope closes. With bkt at 2, the first EndLockScope leaves 1
  /// and returns early.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void EndLockScope()
  {
    Module1.bkt = Module1.bkt + -1;
    if (Module1.bkt != 0)
      return;
    Module1.but();
  }

  /// <summary>
  /// Enter and Exit lock on the object that bus() returns. Monitor requires each Enter to be
  /// matched by an Exit on the same thread.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void EnterStoredValueLock()
  {
    Monitor.Enter(Module1.bus());
  }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void ExitStoredValueLock()
  {
    Monitor.Exit(Module1.bus());
  }

  /// <summary>
  /// Enters the lock only when a stored value exists and reports whether it did, so the caller
  /// knows whether an exit is owed. TryExitStoredValueLock mirrors this.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static Boolean TryEnterStoredValueLock()
  {
    Boolean entered = false;
    if (Module1.HasStoredValue())
    {
      Module1.EnterStoredValueLock();
      entered = true;
    }
    return entered;
  }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static Boolean TryExitStoredValueLock()
  {
    Boolean exited = false;
    if (Module1.HasStoredValue())
    {
      Module1.ExitStoredValueLock();
      exited = true;
    }
    return exited;
  }

  /// <summary>
  /// Opens a lock scope and reports whether a stored value exists afterwards. The exit-list setup
  /// below acts only on true.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static Boolean BeginAndCheckLock()
  {
    Module1.BeginLockScope();
    return Module1.HasStoredValue();
  }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void EndLock()
  {
    Module1.EndLockScope();
  }

  /// <summary>
  /// Sets up an empty exit list: 256 unmanaged bytes split into 32 entries gives 8 bytes per entry,
  /// and begin and end both start at the encoded start pointer. Returns 1 only when
  /// BeginAndCheckLock succeeds. Otherwise nothing is allocated and 0 is returned.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static unsafe Int32 _initatexit_m()
  {
    Int32 result = 0;
    if (Module1.BeginAndCheckLock())
    {
      var hGlobal = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
      Module1.bkq = (delegate*<void>*)EncodePointer(hGlobal.ToPointer());
      Module1.bku = Module1.bkq;
      Module1.bkr = 32UL;
      result = 1;
    }
    return result;
  }

  /// <summary>
  /// Performs the same setup for the app-domain exit list, but returns 1 even when the lock check
  /// fails and nothing was allocated.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static unsafe Int32 _initatexit_app_domain()
  {
    if (Module1.BeginAndCheckLock())
    {
      var hGlobal = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
      Module1.__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(hGlobal.ToPointer());
      Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
      Module1.__exit_list_size_app_domain = 32UL;
    }
    return 1;
  }

  [System.Diagnostics.DebuggerStepThrough]
  internal static ModuleHandle GetThisModuleHandle()
  {
    return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
  }

  /// <summary>
  /// Treats the pointer's numeric value as a metadata token, resolves it against this module, and
  /// returns that method's native entry point.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
  {
    return (delegate*<void *>)Module1.GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer().ToPointer();
  }
}
