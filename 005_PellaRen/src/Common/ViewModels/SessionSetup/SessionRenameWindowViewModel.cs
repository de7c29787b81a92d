using System;
using System.Collections.Generic;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Utilities;

namespace PellaRen.Common.ViewModels.SessionSetup
{
    /// <summary>
    /// The rename session dialog: the new name and whether it may be used.
    /// </summary>
    public partial class SessionRenameWindowViewModel : BindableBase
    {
        private string newName;

        public SessionRenameWindowViewModel(string currentName, List<string> sessionNames)
        {
            CurrentName = currentName;
            SessionNames = sessionNames;
            NewName = currentName;
        }

        public string CurrentName { get; }

        /// <summary>
        /// The names of all saved sessions, the current one included.
        /// </summary>
        public List<string> SessionNames { get; }

        /// <summary>
        /// The name typed in the dialog.
        /// </summary>
        public string NewName
        {
            get => newName;
            set => SetValue(ref newName, value);
        }

        /// <summary>
        /// True when NewName, cleaned as a file name, is not empty and no other session has it (case ignored, as file names);
        /// otherwise false and the reason.
        /// </summary>
        public (bool, string) ValidateName()
        {
            var name = NameUtilities.CleanName(NewName ?? "");
            if (name.Length == 0)
                return (false, "The name cannot be empty.");
            if (!StringComparer.OrdinalIgnoreCase.Equals(name, CurrentName) && SessionNames.Contains(name, StringComparer.OrdinalIgnoreCase))
                return (false, "A session named \"" + name + "\" already exists.");
            return (true, "");
        }
    }
}
