/*
 * Each message gets a millisecond timestamp and its kind, with any exception's text on the
 * following lines, and is appended to the file named by the current day.
 */
using System;
using System.IO;
using CalvoMex.Data;

namespace CalvoMex.Debugging
{
    /// <summary>
    /// Appends lines to one log file a day in the program's logging folder (Settings.CalvoMexLoggingPath).
    /// </summary>
    public static class Logger
    {
        private static readonly object _lock = new object();

        public static void Log(string message, LogType type) => Log(message, type, null);

        public static void Log(string message, LogType type, Exception exception)
        {
            // One clock reading serves both the stamp and the file name, so a line always lands in
            // the file of the day it shows.
            var now = DateTime.Now;
            var line = $"{now:yyyy-MM-dd HH:mm:ss.fff} [{type}] {message}";
            if (exception != null)
                line += Environment.NewLine + exception;
            // The lock stops calls from this process from appending to the file at the same time.
            lock (_lock)
                File.AppendAllText(Path.Combine(Settings.CalvoMexLoggingPath, $"{now:yyyyMMdd}.log"), line + Environment.NewLine);
        }
    }
}
