/*
 * Exception that keeps a caller-supplied text, which the overridden Message property returns
 * unchanged.
 */
using System;

namespace Euresys
{
  public class client_error : Exception
  {
    string message;

    public client_error(string message) {
      this.message = message;
    }

    public override string Message {
      get { return message; }
    }
  }
}
