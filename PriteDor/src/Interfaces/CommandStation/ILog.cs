/*
 * Keeps timestamped log lines in an ObservableCollection so bound views see additions and
 * removals, with calls to clear the list and to start or stop logging.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PriteDor.Interfaces.CommandStation
{
    public interface ILog
    {
        public ObservableCollection<KeyValuePair<DateTime, string>> LogEntries { get; }
        public void LogClear();
        public void LogStart();
        public void LogStop();
    }
}
