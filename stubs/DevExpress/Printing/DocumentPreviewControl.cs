// Stands in for DevExpress DocumentPreviewControl (print preview): a plain control holding what it is given as content.
using System.Windows.Controls;

namespace DevExpress.Xpf.Printing
{
    public class DocumentPreviewControl : ContentControl
    {
    }
}
