/*
 * Types that own unmanaged string buffers and release them on Dispose. marshal_context keeps
 * objects in a list and, when disposed, disposes each IDisposable entry in insertion order.
 * UnicodeStringHandle copies a managed string into an HGlobal UTF-16 buffer and gives its address
 * to the caller, while AnsiStringHandle releases its byte buffer through djc. Each public Dispose
 * also suppresses finalization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
  //----marshal context- temporary object resource cleanup (no context nodes)-----------------
  internal class marshal_context : IDisposable
  {
    /// <summary>
    /// Entries are disposed in the order they were added, and entries that are not IDisposable stay
    /// in the list but are skipped.
    /// </summary>
    internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

    public marshal_context()
    {
    }

    /// <summary>
    /// Walks the list once, calling Dispose on each IDisposable entry, and leaves the list as it
    /// is.
    /// </summary>
    private void DisposeCleanUpList()
    {
      LinkedList<object>.Enumerator enumerator = _clean_up_list.GetEnumerator();
      if (enumerator.MoveNext())
        do
        {
          IDisposable disposable = enumerator.Current as IDisposable;
          if (disposable != null)
            disposable.Dispose();

        } while (enumerator.MoveNext());
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        DisposeCleanUpList();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  internal class AnsiStringHandle : context_node_base, IDisposable
  {
    private unsafe sbyte* _ptr;

    private unsafe void FreeBuffer()
    {
      Module1.djc(_ptr);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        Module1.djc(_ptr);
      else
        FreeBuffer();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  internal class UnicodeStringHandle : context_node_base, IDisposable
  {
    private IntPtr _ip;

    /// <summary>
    /// Writes the buffer address into *_to_object, so the caller's pointer is valid only until this
    /// handle is disposed.
    /// </summary>
    public unsafe UnicodeStringHandle(char** _to_object, string _from_object)
    {
      _ip = Marshal.StringToHGlobalUni(_from_object);
      *_to_object = (char*)_ip.ToPointer();
    }

    /// <summary>
    /// Frees only a non-zero address. StringToHGlobalUni returns IntPtr.Zero for a null string, so
    /// a null input frees nothing.
    /// </summary>
    private void FreeString()
    {
      if (_ip != IntPtr.Zero)
        Marshal.FreeHGlobal(_ip);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      FreeString();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
