// Stands in for DevExpress TextEditBase: a WPF TextBox whose EditValue follows its text.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class TextEditBase : TextBox
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(TextEditBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        public event EditValueChangedEventHandler EditValueChanged;

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        // Set while one of text and value is being brought in line with the other.
        private bool syncing;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (syncing) return;
            syncing = true;
            EditValue = ValueFromText(Text);
            syncing = false;
        }

        // The value the editor holds for the typed text (SpinEdit turns it into a number).
        protected virtual object ValueFromText(string text) => text;

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (TextEditBase)d;
            if (!edit.syncing)
            {
                edit.syncing = true;
                edit.Text = e.NewValue?.ToString() ?? "";
                edit.syncing = false;
            }
            edit.EditValueChanged?.Invoke(edit, new EditValueChangedEventArgs(e.OldValue, e.NewValue));
        }
    }
}
