/*
 * Holds the observable state of a heads-up display: title, message, optional progress, display
 * type and flags. Each setter raises PropertyChanged through SetProperty, and only when its value
 * actually changes. Updates made after the object is handed out reach any PropertyChanged
 * subscriber. Canceled fires only when OnCanceled is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrilaTor.EventArgs
{
    public class ShowHudEventArgs : System.EventArgs, INotifyPropertyChanged
    {
        public enum eHudType { Default, Activity, Progress }

        string title = string.Empty;
        string message = string.Empty;
        double? progress = null;
        eHudType hudType;
        bool showPercentage;
        public bool canCancel = false;

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }
        public double? Progress
        {
            get => progress;
            set => SetProperty(ref progress, value);
        }
        public eHudType HudType
        {
            get => hudType;
            set => SetProperty(ref hudType, value);
        }
        public bool ShowPercentage
        {
            get => showPercentage;
            set => SetProperty(ref showPercentage, value);
        }
        /// <summary>
        /// The progress under the name the write-to-decoder view model uses; it is Progress.
        /// </summary>
        public double? CurrentProgress
        {
            get => Progress;
            // Because the setter goes through Progress, the PropertyChanged notification names
            // Progress, not CurrentProgress.
            set => Progress = value;
        }

        bool autoHide;
        public bool AutoHide
        {
            get => autoHide;
            set => SetProperty(ref autoHide, value);
        }

        bool showRetry;
        public bool ShowRetry
        {
            get => showRetry;
            set => SetProperty(ref showRetry, value);
        }



        public event EventHandler<System.EventArgs> Canceled;
        /// <summary>
        /// Raises Canceled synchronously on the calling thread, with this object as sender.
        /// </summary>
        public void OnCanceled(System.EventArgs e)
        {
            Canceled?.Invoke(this, e);
        }
        public bool CanCancel
        {
            get => canCancel;
            set => SetProperty(ref canCancel, value);
        }

        /// <summary>
        /// Returns false and raises nothing when EqualityComparer judges the values equal.
        /// Otherwise it stores the value, runs onChanged, then raises PropertyChanged with the name
        /// that CallerMemberName supplies, such as "Title" from the Title setter.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName]string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }




        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName]  string propertyName = "")
        {
            // Copying the delegate to a local first means that a subscriber removed on another
            // thread between the check and the call cannot leave a null to invoke.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }

}
