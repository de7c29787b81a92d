/*
 * Pointer and keyboard handlers on the tracker-group picker switch the view model's
 * SuppressTGChangeDialog flag. Entering the picker or focusing it clears the flag, and leaving it
 * or losing focus sets it again, so the flag is false only while the user is interacting with the
 * picker.
 */
namespace PellaRen.Views.Referencing
{
    /// <summary>
    /// Interaction logic for ReferencingContentView.xaml
    /// </summary>
    public partial class ReferencingContentView
    {
        public ReferencingContentView()
        {
            InitializeComponent();
        }        
        /// <summary>
        /// MainGrid.DataContext must be a CameraReferenceColumnViewModel; any other type makes the
        /// as cast yield null and the assignment throws.
        /// </summary>
        private void TrackerGroupPicker_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (MainGrid.DataContext as Common.ViewModels.CameraReferenceColumnViewModel).SuppressTGChangeDialog = false;
        }

        private void TrackerGroupPicker_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (MainGrid.DataContext as Common.ViewModels.CameraReferenceColumnViewModel).SuppressTGChangeDialog = true;
        }

        /// <summary>
        /// Keyboard focus clears the flag and losing focus sets it, as the mouse pair does.
        /// </summary>
        private void TrackerGroupPicker_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            (MainGrid.DataContext as Common.ViewModels.CameraReferenceColumnViewModel).SuppressTGChangeDialog = false;
        }

        private void TrackerGroupPicker_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            (MainGrid.DataContext as Common.ViewModels.CameraReferenceColumnViewModel).SuppressTGChangeDialog = true;
        }
    }
}
