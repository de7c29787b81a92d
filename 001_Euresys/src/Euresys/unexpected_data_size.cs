/*
 * Exception that stores a text plus two public ulong sizes, expected and returned, so handlers can
 * compare them. Message returns the text.
 */
using System;

namespace Euresys
{
  public class unexpected_data_size : Exception
  {
    string message;

    public ulong expected;
    public ulong returned;

    public unexpected_data_size(string message, ulong expected, ulong returned)
    {
      this.message = message;
      this.expected = expected;
      this.returned = returned;
    }

    public override string Message
    {
      get { return message; }
    }
  }
}
