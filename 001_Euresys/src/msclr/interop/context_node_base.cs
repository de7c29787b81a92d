/*
 * Base for the string handles. Its static _Needs_Context starts true.
 */
namespace msclr.interop
{
  internal class context_node_base
  {
    public context_node_base()
    {
    }

    public static bool _Needs_Context = true;
  }
}
