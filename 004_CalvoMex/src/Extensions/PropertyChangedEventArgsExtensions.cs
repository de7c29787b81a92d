/*
 * Tests whether a PropertyChanged event concerns the given names. A null or empty PropertyName
 * counts as a change to every property, and HaveAnyChanged with no names always matches.
 */
using System.ComponentModel;
using System.Linq;

namespace CalvoMex.Extensions
{
    public static class PropertyChangedEventArgsExtensions
    {
        public static bool HaveAnyChanged(this PropertyChangedEventArgs e, params string[] propertyNames)
        {
            return (propertyNames.Length is 0 || string.IsNullOrEmpty(e.PropertyName)) || propertyNames.Any(e.PropertyName.Equals);
        }

        public static bool HasChanged(this PropertyChangedEventArgs e, string propertyName)
        {
            return (string.IsNullOrEmpty(e.PropertyName)) || propertyName.Equals(e.PropertyName);
        }
    }
}
