/*
 * A modal rename dialog that closes only when the view model accepts the name. On OK it asks the
 * view model to validate. A rejected name shows a warning with the reason and leaves the dialog
 * open. An accepted name sets DialogResult to true and closes the window.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using PellaRen.Common.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using ViewModelLocator = PellaRen.Common.ViewModels.ViewModelLocator;

namespace PellaRen.Views.SessionSetup
{
    /// <summary>
    /// Interaction logic for SessionRenameModal.xaml
    /// </summary>
    public partial class SessionRenameModal : DXWindow
    {
        public SessionRenameModal()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // The DataContext must be a SessionRenameWindowViewModel; otherwise the as-cast gives
            // null and the ValidateName call throws.
            var model = (DataContext as PellaRen.Common.ViewModels.SessionSetup.SessionRenameWindowViewModel);

            // Item1 is the verdict and Item2 the reason, which is shown through its ToString text.
            var result = model.ValidateName();
            if (result.Item1 == false)
            {
                var reasonString = result.Item2.ToString();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DXMessageBox.Show(reasonString, "Invalid Name", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }));
            }
            else
            {
                // Setting DialogResult to true is what makes ShowDialog return true to the caller.
                this.DialogResult = true;
                this.Close();
            }
        }
    }
}
