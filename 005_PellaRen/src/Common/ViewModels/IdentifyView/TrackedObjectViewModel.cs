using System.Linq;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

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
            RenameCommand = new RelayCommand(Rename, () => !string.IsNullOrEmpty(RenameText) && !IsNameTaken(RenameText));
            ResetCommand = new RelayCommand(Reset);
        }

        /// <summary>
        /// The tracker this object is.
        /// </summary>
        public int TrackerId { get; set; }

        /// <summary>
        /// The location tab listing this object; null for a stand-in swap partner.
        /// </summary>
        public IdentifyOnLocationViewModel Owner { get; set; }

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
        /// Names this object RenameText; refused when another object of the location has that
        /// name.
        /// </summary>
        public ICommand RenameCommand { get; }

        /// <summary>
        /// Gives this object back its default name.
        /// </summary>
        public ICommand ResetCommand { get; }

        public static string DefaultName(int trackerId) => "Tracker " + trackerId;

        private bool IsNameTaken(string newName) => Owner?.TrackedObjects.Any(o => o != this && o.Name == newName) == true;

        private void Exchange()
        {
            var other = ExchangeTarget;
            (Name, other.Name) = (other.Name, Name);
            Owner?.SaveNames();
        }

        /// <summary>
        /// A name not yet known joins the shared names (a known one is saved again as it was).
        /// </summary>
        private void Rename()
        {
            Name = RenameText;
            new TrackedObjectName { Name = Name }.Save();
            Owner?.SaveNames();
        }

        private void Reset()
        {
            Name = DefaultName(TrackerId);
            Owner?.SaveNames();
        }
    }
}
