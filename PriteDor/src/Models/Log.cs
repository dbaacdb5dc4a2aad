using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PriteDor.Models
{
    /// <summary>
    /// Implements a class that provides an in-memory log.
    /// </summary>
    public class Log : ObservableCollection<LogEntry>
    {
        /// <summary>
        /// Lazy creation without locking; simultaneous first calls from two threads could each
        /// create an instance.
        /// </summary>
        private static Log instance;
        /// <summary>
        /// Gets the possibility to access this singleton.
        /// </summary>
        /// <returns></returns>
        public static Log GetInstance()
        {
            if (instance == null)
            {
                instance = new Log();
            }
            return instance;
        }

        /// <summary>
        /// Adds a log entry to the list of log entry.
        /// </summary>
        /// <param name="type">The type of the log entry.</param>
        /// <param name="message">The message to add.</param>
        public static void AppendLogEntry(LogEntry.LogEntryType type, string message)
        {
            // Entries are only appended, never removed, so the log grows for the life of the
            // process.
            Log.GetInstance().Add(new LogEntry(type, message));
        }
        /// <summary>
        /// Adds a log entry to the list of log entry.
        /// </summary>
        /// <param name="type">The type of the log entry.</param>
        /// <param name="source">The source of the log entry.</param>
        /// <param name="message">The message to add.</param>
        public static void AppendLogEntry(LogEntry.LogEntryType type, string source, string message)
        {
            Log.GetInstance().Add(new LogEntry(type, source, message));
        }
        /// <summary>
        /// Returns all logging entries.
        /// </summary>
        /// <returns>All log entries.</returns>
        public static LogEntry[] GetLogEntries()
        {
            // Returns a snapshot copy; later additions do not appear in the returned array.
            return Log.GetInstance().ToList().ToArray();
        }
    }
}
