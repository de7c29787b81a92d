// Stands in for DevExpress SpinEdit: a text editor whose EditValue is a number.
using System.Globalization;

namespace DevExpress.Xpf.Editors
{
    public class SpinEdit : TextEdit
    {
        // Text that is no number leaves the value as it was.
        protected override object ValueFromText(string text)
            => decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal value) ? value : EditValue;
    }
}
