using System.Linq;

namespace PellaRen.Common.Utilities
{
    public static class NameUtilities
    {
        private const string InvalidChars = "<>:\"/\\|?*";

        /// <summary>
        /// Makes a name usable as a file name on Windows: drops control characters and &lt;&gt;:"/\|?*,
        /// then the spaces around it and trailing dots. For example " Se&lt;s&gt;sion: 1. " gives "Session 1".
        /// </summary>
        public static string CleanName(string name)
            => new string(name.Where(c => !char.IsControl(c) && InvalidChars.IndexOf(c) < 0).ToArray()).Trim().TrimEnd('.', ' ');
    }
}
