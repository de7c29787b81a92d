/*
 * Gives any IList<T> List<T>-style operations: searching, sorted insertion, range copying and
 * removal, and predicate-based removal, extraction and replacement. Where the list is really a
 * List<T> or an array, most methods hand off to the built-in version and use index loops only
 * otherwise. Sorted insertion rests on FindLastIndex, RemoveAll rests on FindIndex and
 * RemoveRange, and RemoveRange uses CopyRange, so changes to the lower helpers reach the upper
 * ones. The sorted operations assume the list is already ordered under the key and comparer they
 * receive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalvoMex.Extensions
{
    public static class ListExtensions
    {
        public static bool ContainsIndex<T>(this IList<T> list, int index)
        {
            return index >= 0 && index < list.Count;
        }

        public static ReadOnlyCollection<T> AsReadOnly<T>(this IList<T> list)
        {
            return new ReadOnlyCollection<T>(list);
        }

        public static void InsertOrderedBy<TSource, TKey>(this IList<TSource> list, TSource item, Func<TSource, TKey> keySelector)
        {
            InsertOrderedBy(list, item, keySelector, null);
        }

        public static void InsertOrderedBy<TSource, TKey>(this IList<TSource> list, TSource item, Func<TSource, TKey> keySelector, IComparer<TKey> comparer)
        {
            if (list == null) throw new ArgumentNullException(nameof(list));
            if (keySelector == null) throw new ArgumentNullException(nameof(keySelector));
            if (comparer == null) comparer = Comparer<TKey>.Default;

            var itemKey = keySelector(item);
            // Finds the last element whose key is less than or equal to the new key and inserts
            // just after it, so equal keys keep their insertion order. Example: keys [1, 3, 3, 5]
            // and new key 3 give index 2 and insert at 3; an empty list, or a key below all
            // others, gives -1 and inserts at 0.
            var index = list.FindLastIndex(other => comparer.Compare(itemKey, keySelector(other)) >= 0);

            list.Insert(index + 1, item);
        }

        public static void InsertOrderedByDescending<TSource, TKey>(this IList<TSource> list, TSource item, Func<TSource, TKey> keySelector)
        {
            // Passes Inverse of the default comparer in place of ascending comparison, so the list
            // must already be ordered under that same comparer.
            InsertOrderedBy(list, item, keySelector, Comparer<TKey>.Default.Inverse());
        }

        public static void InsertEachOrderedByDescending<TSource, TKey>(this IList<TSource> list, IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            InsertEachOrderedBy(list, source, keySelector, Comparer<TKey>.Default.Inverse());
        }

        public static void InsertEachOrderedBy<TSource, TKey>(this IList<TSource> list, IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            InsertEachOrderedBy(list, source, keySelector, Comparer<TKey>.Default);
        }

        public static void InsertEachOrderedBy<TSource, TKey>(this IList<TSource> list, IEnumerable<TSource> source, Func<TSource, TKey> keySelector, IComparer<TKey> comparer)
        {
            // Inserts the items one at a time by the sorted rule, costing one linear scan per
            // item.
            source.ForEach(item => list.InsertOrderedBy(item, keySelector, comparer));
        }

        public static void InsertOrdered<T>(this IList<T> list, T item, IComparer<T> comparer)
        {
            list.InsertOrderedBy(item, x => x, comparer);
        }

        public static void InsertOrdered<T>(this IList<T> list, T item)
        {
            list.InsertOrdered(item, Comparer<T>.Default);
        }

        /// <summary>
        /// The range must be sorted under comparer. The result is the index of a match, or the
        /// bitwise complement of the insertion point, following the List&lt;T&gt;.BinarySearch
        /// convention.
        /// </summary>
        public static int BinarySearch<T>(this IList<T> list, int index, int count, T item, IComparer<T> comparer)
        {
            if (list is List<T> concreteList) return concreteList.BinarySearch(index, count, item, comparer);
            if (list is T[] array) return Array.BinarySearch(array, index, count, item, comparer);
            
            // Only the fallback loop needs a concrete comparer; the built-in searches above treat
            // null as the default themselves.
            if (comparer == null) comparer = Comparer<T>.Default;

            var left = index;
            var right = index + count - 1;

            while (left <= right)
            {
                // Halving the distance, instead of averaging, keeps left + right from overflowing.
                var middle = left + ((right - left) >> 1);
                var value = comparer.Compare(list[middle], item);
                if (value == 0)
                {
                    return middle;
                }
                if (value < 0)
                {
                    left = middle + 1;
                }
                else
                {
                    right = middle - 1;
                }
            }
            // No match, so left is the insertion point. Example: [1, 3, 5] searching 4 ends with
            // left 2 and returns ~2, which is -3.
            return ~left;
        }

        public static int BinarySearch<T>(this IList<T> list, int index, int count, T item)
        {
            return BinarySearch(list, index, count, item, Comparer<T>.Default);
        }

        public static int BinarySearch<T>(this IList<T> list, int index, T item, IComparer<T> comparer)
        {
            return BinarySearch(list, index, list.Count - index, item, comparer);
        }

        public static int BinarySearch<T>(this IList<T> list, int index, T item)
        {
            return BinarySearch(list, index, item, Comparer<T>.Default);
        }

        public static int BinarySearch<T>(this IList<T> list, T item, IComparer<T> comparer)
        {
            return BinarySearch(list, 0, item, comparer);
        }

        public static int BinarySearch<T>(this IList<T> list, T item)
        {
            return BinarySearch(list, 0, item, Comparer<T>.Default);
        }

        public static bool BinaryContains<T>(this IList<T> list, T item, IComparer<T> comparer)
        {
            return BinarySearch(list, item, comparer) >= 0;
        }

        public static bool BinaryRemove<T>(this IList<T> list, T item, IComparer<T> comparer)
        {
            var index = list.BinarySearch(item, comparer);
            if (index >= 0)
            {
                list.RemoveAt(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the predicate unchanged; passing the list only lets the compiler infer T for a
        /// lambda.
        /// </summary>
        public static Predicate<T> Predicate<T>(this IList<T> list, Predicate<T> predicate)
        {
            return predicate;
        }

        public static void Filter<T>(this IList<T> list, Predicate<T> predicate)
        {
            // Removes every item the predicate rejects, so the matching items stay in place.
            list.RemoveAll(predicate.Inverse());
        }

        /// <summary>
        /// Copies forward one element at a time. When source and target are the same list, this is
        /// correct only if targetStart is at or below sourceStart, as in RemoveRange.
        /// </summary>
        public static void CopyRange<T>(this IList<T> targetList, int targetStart, IList<T> sourceList, int sourceStart, int count)
        {
            for (var i = 0; i < count; i++)
            {
                targetList[targetStart++] = sourceList[sourceStart++];
            }
        }

        public static void CopyRange<T>(this IList<T> targetList, int targetStart, IList<T> sourceList, int sourceStart)
        {
            targetList.CopyRange(targetStart, sourceList, sourceStart, Math.Min(targetList.Count - targetStart, sourceList.Count - sourceStart));
        }

        public static void CopyRange<T>(this IList<T> targetList, IList<T> sourceList)
        {
            targetList.CopyRange(0, sourceList, 0);
        }

        public static void RemoveRange<T>(this IList<T> list, int index, int count)
        {
            if (list is List<T> concreteList)
            {
                concreteList.RemoveRange(index, count);
                return;
            }
            else
            {
                // Shifts the tail left over the removed range, then trims count items off the end.
                // Example: [a, b, c, d, e] with index 1 and count 2 becomes [a, d, e, d, e], then
                // [a, d, e].
                list.CopyRange(index, list, index + count);
                list.RemoveRange(list.Count - count);
            }
        }

        public static void RemoveRange<T>(this IList<T> list, int index)
        {
            if (list is List<T> concreteList)
            {
                concreteList.RemoveRange(index, concreteList.Count - index);
            }
            else
            {
                // Removes from the end backwards so no RemoveAt shifts elements that are still to
                // be removed.
                for (var i = list.Count - 1; i >= index; i--) list.RemoveAt(i);
            }
        }

        public static int FindIndex<T>(this IList<T> list, int index, int count, Predicate<T> predicate)
        {
            if (list is List<T> concreteList) return concreteList.FindIndex(index, count, predicate);
            if (list is T[] array) return Array.FindIndex(array, index, count, predicate);
            
            // Scans index through index + count - 1, using index itself as the cursor.
            for (var i = index + count; index < i; index++)
            {
                if (predicate(list[index])) return index;
            }

            return -1;
        }

        public static int FindIndex<T>(this IList<T> list, int index, Predicate<T> predicate)
        {
            return list.FindIndex(index, list.Count - index, predicate);
        }

        public static int FindIndex<T>(this IList<T> list, Predicate<T> predicate)
        {
            return list.FindIndex(0, predicate);
        }

        public static int FindLastIndex<T>(this IList<T> list, int index, int count, Predicate<T> predicate)
        {
            if (list is List<T> concreteList) return concreteList.FindLastIndex(index, count, predicate);
            if (list is T[] array) return Array.FindLastIndex(array, index, count, predicate);
            
            // Scans backwards from index down to index - count + 1.
            for (var i = index - count; index > i; index--)
            {
                if (predicate(list[index])) return index;
            }

            return -1;
        }

        public static int FindLastIndex<T>(this IList<T> list, int index, Predicate<T> predicate)
        {
            // Covers every element from index back to 0.
            return list.FindLastIndex(index, index + 1, predicate);
        }

        public static int FindLastIndex<T>(this IList<T> list, Predicate<T> predicate)
        {
            return list.FindLastIndex(list.Count - 1, predicate);
        }

        public static int RemoveAll<T>(this IList<T> list, int index, int count, Predicate<T> predicate)
        {
            // Only the whole-list case on a List<T> goes to the built-in; subranges and other
            // IList<T> types use the compaction below.
            if (index == 0 && count == list.Count && list is List<T> concreteList) return concreteList.RemoveAll(predicate);

            var right = index + count;
            // Nothing moves before the first match; iter then marks the next slot to fill.
            var iter = list.FindIndex(index, count, predicate);

            if (iter >= 0)
            {
                var inverse = predicate.Inverse();
                var read = iter + 1;

                for (;;)
                {
                    // Finds the next kept item and moves it down into the slot at iter. In this
                    // loop each element in the range is tested once and in order, which TakeAll
                    // relies on.
                    read = list.FindIndex(read, right - read, inverse);

                    if (read >= 0)
                    {
                        list[iter++] = list[read++];
                        continue;
                    }

                    break;
                }

                index = iter;
                count = right - index;

                // iter is now one past the last kept item, so the slots up to the old range end
                // hold leftovers. Removing them also shifts the items after the range down.
                // Example: [a, X, b, X, c] removing X compacts to [a, b, c, X, c], then removes 2
                // items.
                list.RemoveRange(index, count);

                return count;
            }

            return 0;
        }

        public static int RemoveAll<T>(this IList<T> list, int index, Predicate<T> predicate)
        {
            return list.RemoveAll(index, list.Count - index, predicate);
        }

        public static int RemoveAll<T>(this IList<T> list, Predicate<T> predicate)
        {
            return list.RemoveAll(0, predicate);
        }

        public static IList<T> TakeAll<T>(this IList<T> list, int index, int count, Predicate<T> predicate)
        {
            List<T> items = new List<T>();

            // The predicate also collects: matches are recorded in the order RemoveAll tests them,
            // then removed.
            list.RemoveAll(index, count, item =>
            {
                if (predicate(item))
                {
                    items.Add(item);
                    return true;
                }

                return false;
            });

            return items;
        }

        public static IList<T> TakeAll<T>(this IList<T> list, int index, Predicate<T> predicate)
        {
            return list.TakeAll(index, list.Count - index, predicate);
        }

        public static IList<T> TakeAll<T>(this IList<T> list, Predicate<T> predicate)
        {
            return list.TakeAll(0, predicate);
        }

        public static List<T> TakeAll<T>(this List<T> list, int index, int count, Predicate<T> predicate)
        {
            // The cast to IList<T> selects the general overload, not this one, and that overload
            // always builds a List<T>, so the downcast holds.
            return (List<T>)((IList<T>)list).TakeAll(index, count, predicate);
        }

        public static List<T> TakeAll<T>(this List<T> list, int index, Predicate<T> predicate)
        {
            return list.TakeAll(index, list.Count - index, predicate);
        }

        public static List<T> TakeAll<T>(this List<T> list, Predicate<T> predicate)
        {
            return list.TakeAll(0, predicate);
        }

        /// <summary>
        /// Tests index through index + count - 1, writes the replacer's result back only for
        /// matches, and returns how many were replaced.
        /// </summary>
        public static int ReplaceAll<T>(this IList<T> list, int index, int count, Predicate<T> predicate, Func<T, T> replacer)
        {
            var replacements = 0;

            for (var i = index; i < index + count; i++)
            {
                var item = list[i];

                if (predicate(item))
                {
                    list[i] = replacer(item);
                    replacements++;
                }
            }

            return replacements;
        }

        public static int ReplaceAll<T>(this IList<T> list, int index, Predicate<T> predicate, Func<T, T> replacer)
        {
            return list.ReplaceAll(index, list.Count - index, predicate, replacer);
        }

        public static int ReplaceAll<T>(this IList<T> list, Predicate<T> predicate, Func<T, T> replacer)
        {
            return list.ReplaceAll(0, predicate, replacer);
        }

        /// <summary>
        /// Reads the item before removing it, because RemoveAt shifts the later items down.
        /// </summary>
        public static T TakeAt<T>(this IList<T> list, int index)
        {
            T item = list[index];
            list.RemoveAt(index);
            return item;
        }

        public static T TakeFirst<T>(this IList<T> list)
        {
            return list.TakeAt(0);
        }

        public static T TakeLast<T>(this IList<T> list)
        {
            return list.TakeAt(list.Count - 1);
        }

        public static int Count<T>(this List<T> list, T item)
        {
            var count = 0;
            var index = -1;

            // Each pass resumes one past the previous hit. Example: counting x in [x, y, x] finds
            // 0, then 2, then stops at start 3 and returns 2.
            while (list.ContainsIndex(++index))
            {
                index = list.IndexOf(item, index);
                if (index < 0) break;
                count++;
            }

            return count;
        }
    }
}
