/*
 * Adapts IEnumerator<T> for other uses: a MoveNext that hands back the current item, and two
 * wrappers that turn an enumerator into an IEnumerable<T>. The one-shot wrapper walks the
 * enumerator once and disposes it at the end. The memoized wrapper records every item in a list
 * shared under a lock, so repeated or concurrent enumerations replay the same sequence while the
 * source advances only as far as the furthest reader.
 */
using System.Collections.Generic;

namespace CalvoMex.Extensions
{
    public static class EnumeratorExtensions
    {
        public static bool MoveNext<T>(this IEnumerator<T> enumerator, out T next)
        {
            if (enumerator.MoveNext())
            {
                next = enumerator.Current;
                return true;
            }
            else
            {
                next = default;
                return false;
            }
        }

        public static IEnumerable<T> AsOneShotEnumerable<T>(this IEnumerator<T> enumerator)
        {
            var state = 0;

            return Enumerate();

            IEnumerable<T> Enumerate()
            {
                // The check runs on the first MoveNext of an enumeration, not on GetEnumerator, so
                // a second enumeration throws when it first advances.
                if (System.Threading.Interlocked.Exchange(ref state, 1) is 1)
                    throw new System.InvalidOperationException("One-shot enumerable already enumerated!");

                using (enumerator)
                    while (enumerator.MoveNext())
                        yield return enumerator.Current;
            }
        }

        public static IEnumerable<T> AsMemoizedEnumerable<T>(this IEnumerator<T> enumerator)
        {
            var memo = new List<T>();

            return Enumerate();

            IEnumerable<T> Enumerate()
            {
                for (int i = 0; ; i++)
                {
                    T item;

                    lock (memo)
                        if (i < memo.Count)
                            item = memo[i];
                        else if (enumerator?.MoveNext() == true)
                            memo.Add(item = enumerator.Current);
                        else
                        {
                            // Disposes and clears the source exactly once, so later readers that
                            // run past the memo stop here without touching it.
                            System.Threading.Interlocked.Exchange(ref enumerator, null)?.Dispose();
                            yield break;
                        }

                    yield return item;
                }
            }
        }
    }
}
