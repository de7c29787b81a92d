/*
 * Exception pairing a text with a GC_ERROR value. Message returns the text, and handlers can read
 * the public gc_err field.
 */
using System;

using g = Euresys.gc;

namespace Euresys
{
  public class gentl_error : Exception
  {
    string message;
    public g.GC_ERROR gc_err;

    public gentl_error(string message, g.GC_ERROR gc_err)
    {
      this.message = message;
      this.gc_err = gc_err;
    }

    public override string Message
    {
      get { return message; }
    }
  }
}
