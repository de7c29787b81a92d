/*
 * Exception whose Message property returns the text given at construction, kept in a private
 * field.
 */
using System;

namespace Euresys
{
  public class missing_gentl_symbol : Exception
  {
    string message;

    public missing_gentl_symbol(string message)
    {
      this.message = message;
    }

    public override string Message
    {
      get { return message; }
    }
  }
}
