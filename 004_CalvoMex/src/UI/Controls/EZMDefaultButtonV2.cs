using System.Windows.Controls;

namespace CalvoMex.UI.Controls
{
    /// <summary>
    /// The CalvoMex button: its text and enabled state under the names the windows use.
    /// </summary>
    public class EZMDefaultButtonV2 : Button
    {
        public string ButtonText
        {
            get => Content as string;
            set => Content = value;
        }

        public bool ButtonEnabled
        {
            get => IsEnabled;
            set => IsEnabled = value;
        }
    }
}
