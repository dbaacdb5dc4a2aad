using BrilaTor.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrilaTor.Models
{
    /// <summary>
    /// Progress of a long job: a message and Current of Total steps; Progress is their ratio
    /// (0 to 1). Start, Finish and Error are raised by the job.
    /// </summary>
    public class ProgressStateInfo : IProgressState
    {
        private string message;
        private uint total;
        private uint current;

        public string Message
        {
            get { return message; }
            set { message = value; OnPropertyChanged(); }
        }

        public uint Total
        {
            get { return total; }
            set { total = value; OnPropertyChanged(); OnPropertyChanged(nameof(Progress)); OnPropertyChanged(nameof(CurrentProgress)); }
        }

        public uint Current
        {
            get { return current; }
            set { current = value; OnPropertyChanged(); OnPropertyChanged(nameof(Progress)); OnPropertyChanged(nameof(CurrentProgress)); }
        }

        public double Progress
        {
            get { return Total == 0 ? 0 : Math.Min(1d, (double)Current / Total); }
        }

        /// <summary>
        /// Progress under the name its listeners in the write-to-decoder view model watch.
        /// </summary>
        public double CurrentProgress
        {
            get { return Progress; }
        }

        public event EventHandler<System.EventArgs> Start;
        public void OnStart(object sender, System.EventArgs e)
        {
            Start?.Invoke(sender, e);
        }

        public event EventHandler<System.EventArgs> Finish;
        public void OnFinish(object sender, System.EventArgs e)
        {
            Finish?.Invoke(sender, e);
        }

        public event EventHandler<System.EventArgs> Error;
        public void OnError(object sender, System.EventArgs e)
        {
            Error?.Invoke(sender, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
