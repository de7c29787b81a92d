/*
 * Wraps an ObservableCollection in a read-only view that still forwards its change notifications.
 */
using System.Collections.ObjectModel;

namespace CalvoMex.Extensions
{
    public static class ObservableCollectionExtensions
    {
        public static ReadOnlyObservableCollection<T> AsReadOnly<T>(this ObservableCollection<T> collection)
        {
            return new ReadOnlyObservableCollection<T>(collection);
        }
    }
}
