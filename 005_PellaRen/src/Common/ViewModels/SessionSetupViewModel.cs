using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The session screen: the saved sessions and the selected one.
    /// </summary>
    public partial class SessionSetupViewModel : BindableBase
    {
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
            set => SetValue(ref selectedSession, value);
        }

        /// <summary>
        /// Reloads the saved sessions, keeping the selected one (by name) selected.
        /// </summary>
        public void ReloadData()
        {
            var selectedName = SelectedSession?.Name;
            Sessions = new ObservableCollection<Session>(Session.LoadAll());
            SelectedSession = Sessions.FirstOrDefault(s => s.Name == selectedName);
        }

        /// <summary>
        /// Makes the selected session the active one.
        /// </summary>
        public void SessionChanged()
        {
            // TODO(issue 6): anything else a session change updates.
            Models.App.ActiveSession = SelectedSession;
        }
    }
}
