/*
 * Mirrors the shared log into Entries: the constructor subscribes to the log's collection changes,
 * then copies all existing entries in reverse of the log's order. Each later batch of new items is
 * reversed on its own and appended after what Entries already holds.
 */
using PriteDor.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Debugger
{
    public class LogViewModel : BaseViewModel
    {
        public ObservableCollection<LogEntry> Entries { get; private set; }

        public LogViewModel()
        {
            Title = "Event Log";

            Entries = new ObservableCollection<LogEntry>();

            Log.GetInstance().CollectionChanged += (s, e) =>
            {
                // A change without new items, such as a removal, leaves Entries as it is.
                if (e.NewItems != null)
                {
                    // NewItems is copied into a list of LogEntry before reversing.
                    List<LogEntry> items = e.NewItems.Cast<LogEntry>().ToList();
                    items.Reverse();
                    foreach (LogEntry item in items)
                    {
                        Entries.Add(item);
                    }
                }
            };

            List<LogEntry> items2 = new List<LogEntry>();
            items2.AddRange(Log.GetLogEntries());
            items2.Reverse();
            foreach(LogEntry item in items2)
            {
                Entries.Add(item);
            }    
            
        }
    }
}
