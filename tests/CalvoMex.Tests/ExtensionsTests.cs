/*
 * Exercises the CalvoMex.Extensions helpers on lists, arrays and plain IList collections: ordered
 * insertion, binary search and removal, bulk take, remove, replace and filter, range copying,
 * Clamp and Wrap, mapping of IProgress reports, and small enumerator, nullable, queue and pair
 * helpers. Each expected value can be traced by hand from the small inputs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalvoMex.Extensions;
using Xunit;

namespace CalvoMex.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void SortedInsertKeepsOrderAndEqualKeysInArrivalOrder()
        {
            var list = new List<(int Key, string Tag)> { (1, "a"), (3, "b"), (5, "c") };
            // The new item has key 3, the same as (3, "b"), and lands after it, so equal keys stay
            // in arrival order.
            list.InsertOrderedBy((3, "new"), x => x.Item1);
            var descending = new List<int> { 5, 3, 1 };
            descending.InsertOrderedByDescending(4, x => x);

            Assert.Equal(new[] { "a", "b", "new", "c" }, list.ConvertAll(x => x.Tag));
            Assert.Equal(new[] { 5, 4, 3, 1 }, descending);
        }

        [Fact]
        public void BinarySearchOnPlainIListFindsOrGivesInsertPoint()
        {
            // Typed as IList over a Collection so that the extension methods run, not List's own
            // members.
            IList<int> list = new Collection<int> { 1, 3, 5, 7 };

            Assert.Equal(2, list.BinarySearch(5));
            // 4 is absent, so the result is the complement of index 2, where it would be inserted.
            Assert.Equal(~2, list.BinarySearch(4));
            Assert.True(list.BinaryRemove(7, Comparer<int>.Default));
            Assert.Equal(new[] { 1, 3, 5 }, list);
        }

        [Fact]
        public void RemoveTakeReplaceAndFilterOnPlainIList()
        {
            IList<int> list = new Collection<int> { 1, 2, 3, 4, 5, 6 };

            // TakeAll removes what it returns. RemoveAll then finds only 2 and 6, ReplaceAll turns
            // 3 into 30, and Filter keeps items above 1, leaving 30 and 5.
            Assert.Equal(new[] { 4 }, list.TakeAll(2, 3, x => x % 2 == 0));
            Assert.Equal(2, list.RemoveAll(x => x % 2 == 0));
            Assert.Equal(1, list.ReplaceAll(x => x == 3, x => 30));
            list.Filter(x => x > 1);
            Assert.Equal(new[] { 30, 5 }, list);
        }

        [Fact]
        public void CopyRangeCopiesWhatFitsBothLists()
        {
            var target = new[] { 0, 0, 0 };
            // From index 1 the target has room for only two items, so 7 and 8 are copied and 9 is
            // dropped.
            target.CopyRange(1, new[] { 7, 8, 9 }, 0);

            Assert.Equal(new[] { 0, 7, 8 }, target);
        }

        [Theory]
        [InlineData(7, 5)]
        [InlineData(-3, 0)]
        [InlineData(3, 3)]
        public void ClampKeepsWithinBounds(int value, int expected) => Assert.Equal(expected, value.Clamp(0, 5));

        /// <summary>
        /// Values fold by the width 4 of the range: 5 gives 1, -1 gives 3, and 2 stays.
        /// </summary>
        [Theory]
        [InlineData(5, 1)]
        [InlineData(-1, 3)]
        [InlineData(2, 2)]
        public void WrapFoldsIntoRange(int value, int expected) => Assert.Equal(expected, value.Wrap(0, 4));

        [Fact]
        public void PortionalMapsStepIntoParentRange()
        {
            var reports = new List<double>();
            IProgress<double> parent = new Sink(reports.Add);

            // Step 2 of 4 spans 0.5 to 0.75 of the parent, so a half-way report gives 0.625.
            // Select parses "0.25" and passes it straight on.
            parent.Portional(4, 2).Report(0.5);
            parent.Select<string, double>(double.Parse).Report("0.25");

            Assert.Equal(new[] { 0.625, 0.25 }, reports);
        }

        [Fact]
        public void EnumeratorNullableQueueAndPairHelpers()
        {
            var memo = new List<int> { 1, 2 }.GetEnumerator().AsMemoizedEnumerable();
            var once = new List<int> { 1 }.GetEnumerator().AsOneShotEnumerable();
            var (key, value) = new KeyValuePair<string, int>("k", 1);

            // Comparing the memoized sequence with itself enumerates it twice, which it must
            // allow.
            Assert.Equal(memo, memo);
            Assert.Single(once);
            // A one-shot sequence allows one enumeration; a second MoveNext throws.
            Assert.Throws<InvalidOperationException>(() => once.GetEnumerator().MoveNext());
            Assert.Empty(((int?)null).ToArray());
            // An empty queue gives null here instead of throwing as Peek does.
            Assert.Null(new Queue<int>().PeekOrNull());
            Assert.Equal(("k", 1), (key, value));
            Assert.Equal(new[] { 5 }, 5.Yield());
        }

        /// <summary>
        /// Forwards each report to an action, so the list records reports in the order they arrive.
        /// </summary>
        class Sink : IProgress<double>
        {
            private readonly Action<double> _action;
            public Sink(Action<double> action) => _action = action;
            public void Report(double value) => _action(value);
        }
    }
}
