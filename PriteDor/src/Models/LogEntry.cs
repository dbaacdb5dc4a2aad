/*
 * Read-only log record of type, source, message and time stamp, all set once at construction. The
 * two-argument constructor keeps the default Source, the executing assembly's full display name.
 * TimeStamp is local time taken when the entry is created.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PriteDor.Models
{
    public class LogEntry
    {
        public enum LogEntryType
        {
            Information,
            Warning,
            Error
        }

        public LogEntryType Type
        {
            get;
            private set;
        }
        public string Source
        {
            get;
            private set;
        } = Assembly.GetExecutingAssembly().ToString();
        public string Message
        {
            get;
            private set;
        } = string.Empty;
        public DateTime TimeStamp
        {
            get;
            private set;
        } = DateTime.Now;

        public LogEntry(LogEntryType type, string message)
        {
            Type = type;
            Message = message;
        }
        /// <summary>
        /// Replaces the default assembly-name source with the caller's value, storing null as
        /// given.
        /// </summary>
        public LogEntry(LogEntryType type, string source, string message)
        {
            Type = type;
            Source = source;
            Message = message;
        }
    }
}
