/*
 * Holds the progress and cancellation handle of a webservice update, and every setter raises
 * PropertyChanged even when the value is unchanged. Current and Total form a counter pair, in
 * which setting Current past Total first raises Total.
 */
using BrilaTor.Enums;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace BrilaTor.EventArgs
{
    public class WebserviceUpdateEventArgs : System.EventArgs, INotifyPropertyChanged
    {
        private BrilaTor.Enums.eWebserviceUpdateEventState state;
        /// <summary>
        /// Each instance starts with its own CancellationTokenSource, so the property is null only
        /// if a caller assigns null.
        /// </summary>
        private System.Threading.CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private uint total;
        private uint current;

        public BrilaTor.Enums.eWebserviceUpdateEventState State
        {
            get
            {
                return this.state;
            }
            set
            {
                state = value;
                OnPropertyChanged("State");
            }
        }
        public System.Threading.CancellationTokenSource CancellationTokenSource
        {
            get
            {
                return this.cancellationTokenSource;
            }
            set
            {
                cancellationTokenSource = value;
                OnPropertyChanged("CancellationTokenSource");
            }
        }

        public uint Total
        {
            get
            {
                return this.total;
            }
            set
            {
                total = value;
                OnPropertyChanged("Total");
            }
        }
        public uint Current
        {
            get
            {
                return this.current;
            }
            set
            {
                // Raising Total first leaves Current at or below Total after this setter. With
                // Total at 10, setting Current to 15 sets Total to 15 and notifies Total, then
                // notifies Current.
                if (Total < value)
                    Total = value;
                current = value;
                OnPropertyChanged("Current");
            }
        }



        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
