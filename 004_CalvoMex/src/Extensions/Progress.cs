using System;

namespace CalvoMex.Extensions
{
    public static class Progress
    {
        public static Progress<T> Create<T>(Action<T> action)
        {
            return new Progress<T>(action);
        }

        public static void Report<T>(this IProgress<T> progress, T value) => progress.Report(value);

        /// <summary>
        /// Maps each report through selector before passing it on. The wrapper calls back directly,
        /// with no context capture of its own.
        /// </summary>
        public static IProgress<TSource> Select<TSource, TResult>(this IProgress<TResult> progress, Func<TSource, TResult> selector)
        {
            return new Unsynchronized<TSource>(report => progress.Report(selector(report)));
        }

        public static IProgress<T> Select<T>(this IProgress<T> progress, Func<T, T> selector)
        {
            return progress.Select<T, T>(selector);
        }

        /// <summary>
        /// Scales a 0..1 report by portion; 0.5 turns a report of 0.4 into 0.2.
        /// </summary>
        public static IProgress<double> Portional(this IProgress<double> progress, double portion)
        {
            return progress.Select(report => portion * report);
        }

        /// <summary>
        /// Adds index to the report and then scales by portion: (index + report) * portion.
        /// </summary>
        public static IProgress<double> Portional(this IProgress<double> progress, double portion, int index)
        {
            return progress.Portional(portion).Select(report => index + report);
        }

        /// <summary>
        /// Gives the part for step index of count. With count 4 and index 2, a report of 0.5
        /// becomes (2 + 0.5) / 4 = 0.625, so the parent sees values from 0 to 1.
        /// </summary>
        public static IProgress<double> Portional(this IProgress<double> progress, int count, int index)
        {
            return progress.Portional(Math.Pow(count, -1), index);
        }

        private class Unsynchronized<T> : IProgress<T>
        {
            public Action<T> Report;

            public Unsynchronized(Action<T> report)
            {
                Report = report;
            }

            void IProgress<T>.Report(T value) => Report(value);
        }
    }
}
