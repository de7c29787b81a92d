using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;

namespace PellaRen.Common.ViewModels.IdentifyView
{
    /// <summary>
    /// A tracked object and its name. The commands read their argument from ExchangeTarget or
    /// RenameText, which the caller sets just before and clears after.
    /// </summary>
    public partial class TrackedObjectViewModel : BindableBase
    {
        private string name;
        private TrackedObjectViewModel exchangeTarget;
        private string renameText;

        public TrackedObjectViewModel(string name)
        {
            Name = name;
            ExchangeCommand = new RelayCommand(Exchange, () => ExchangeTarget != null);
            RenameCommand = new RelayCommand(Rename, () => !string.IsNullOrEmpty(RenameText));
            ResetCommand = new RelayCommand(Reset);
        }

        public string Name
        {
            get => name;
            set => SetValue(ref name, value);
        }

        public TrackedObjectViewModel ExchangeTarget
        {
            get => exchangeTarget;
            set => SetValue(ref exchangeTarget, value);
        }

        public string RenameText
        {
            get => renameText;
            set => SetValue(ref renameText, value);
        }

        /// <summary>
        /// Swaps the names of this object and ExchangeTarget.
        /// </summary>
        public ICommand ExchangeCommand { get; }

        /// <summary>
        /// Names this object RenameText.
        /// </summary>
        public ICommand RenameCommand { get; }

        /// <summary>
        /// Gives this object back its default name.
        /// </summary>
        public ICommand ResetCommand { get; }

        private void Exchange()
        {
            // TODO(issue 6)
        }

        private void Rename()
        {
            // TODO(issue 6)
        }

        private void Reset()
        {
            // TODO(issue 6)
        }
    }
}
