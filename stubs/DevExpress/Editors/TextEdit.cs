// Stands in for DevExpress TextEdit: the text editor of TextEditBase.
namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextEditBase
    {
    }
}
