/*
 * Observable progress record with a message and Total/Current counters. It has Start, Finish and
 * Error events, each paired with a public On method that any caller can invoke.
 */
using System;
using System.ComponentModel;

namespace BrilaTor.Interfaces
{
    public interface IProgressState:INotifyPropertyChanged
    {
        string Message { get; set; }
        uint Total { get; set; }
        uint Current { get; set; }

        event EventHandler<System.EventArgs> Start;
        void OnStart(object sender, System.EventArgs e);

        event EventHandler<System.EventArgs> Finish;
        void OnFinish(object sender, System.EventArgs e);

        event EventHandler<System.EventArgs> Error;
        void OnError(object sender, System.EventArgs e);
    }
}
