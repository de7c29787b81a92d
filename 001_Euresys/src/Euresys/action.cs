/*
 * Empty action type: it holds no state and has only a default constructor.
 */
namespace Euresys
{
  public class action
  {
    public action()
    {
    }
  }
}
