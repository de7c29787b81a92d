using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The session screen: the saved sessions, the selected one and the locations it tracks.
    /// </summary>
    public partial class SessionSetupViewModel : BindableBase
    {
        public const string Engine = "Engine";
        public const string LeftFront = "Left front";
        public const string RightFront = "Right front";
        public const string LeftRear = "Left rear";
        public const string RightRear = "Right rear";

        private ObservableCollection<Session> sessions = new ObservableCollection<Session>();
        private Session selectedSession;

        public ObservableCollection<Session> Sessions
        {
            get => sessions;
            set => SetValue(ref sessions, value);
        }

        public Session SelectedSession
        {
            get => selectedSession;
            set
            {
                if (SetValue(ref selectedSession, value))
                    OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// The selected session's locations (a new list each time, so the tree rebuilds).
        /// </summary>
        public List<LocationDefinition> Locations => SelectedSession?.LocDefinitions.ToList();

        public bool EngineSelected { get => HasLocation(Engine); set => SetLocation(Engine, value); }

        public bool LeftFrontSelected { get => HasLocation(LeftFront); set => SetLocation(LeftFront, value); }

        public bool RightFrontSelected { get => HasLocation(RightFront); set => SetLocation(RightFront, value); }

        public bool LeftRearSelected { get => HasLocation(LeftRear); set => SetLocation(LeftRear, value); }

        public bool RightRearSelected { get => HasLocation(RightRear); set => SetLocation(RightRear, value); }

        /// <summary>
        /// Reloads the saved sessions, keeping the selected one (by name) selected; with none
        /// selected yet, the active one is. The active session is listed as its own instance.
        /// </summary>
        public void ReloadData()
        {
            var active = Models.App.ActiveSession;
            var selectedName = SelectedSession?.Name ?? active?.Name;
            Sessions = new ObservableCollection<Session>(Session.LoadAll().Select(s => System.StringComparer.OrdinalIgnoreCase.Equals(s.Name, active?.Name) ? active : s));
            SelectedSession = Sessions.FirstOrDefault(s => s.Name == selectedName);
        }

        /// <summary>
        /// Saves a new session under the name (checked and cleaned by the name dialog) and makes it
        /// the selected and active one.
        /// </summary>
        public void CreateSession(string name)
        {
            var session = new Session { Name = name };
            session.Save();
            Sessions.Add(session);
            SelectedSession = session;
            SessionChanged();
        }

        /// <summary>
        /// Makes the selected session the active one; the screens built from the active session's
        /// locations are rebuilt.
        /// </summary>
        public void SessionChanged()
        {
            Models.App.ActiveSession = SelectedSession;
            MainViewModel.Current?.HardwareSetupViewModel?.ReloadData();
            MainViewModel.Current?.IdentifyViewModel?.ReloadData();
            MainViewModel.Current?.TGVerifyContainerViewModel?.ReloadData();
        }

        private bool HasLocation(string name) => SelectedSession?.LocDefinitions.Any(l => l.Name == name) == true;

        /// <summary>
        /// Adds the named location to the selected session, or removes it, and stores the session.
        /// </summary>
        private void SetLocation(string name, bool tracked, [CallerMemberName] string propertyName = null)
        {
            if (SelectedSession == null || HasLocation(name) == tracked)
                return;
            if (tracked)
                SelectedSession.LocDefinitions.Add(new LocationDefinition { Name = name });
            else
                SelectedSession.LocDefinitions.RemoveAll(l => l.Name == name);
            SelectedSession.Save();
            OnPropertyChanged(propertyName);
            OnPropertyChanged(nameof(Locations));
        }
    }
}
