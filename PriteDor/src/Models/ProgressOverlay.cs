using System;
using System.ComponentModel;
using System.Text;
using BrilaTor.EventArgs;
using BrilaTor.Interfaces;

namespace PriteDor
{
    /// <summary>
    /// A progress dialog over the current activity: the app's activity HUD with a title, the text
    /// of MessageBuilder and a cancel button. It shows on the main thread when a job starts, and
    /// closes when the job finishes or fails.
    /// </summary>
    public class ProgressOverlay : IProgressState
    {
        private readonly ShowHudEventArgs hud;
        private uint total;
        private uint current;

        public StringBuilder MessageBuilder { get; } = new StringBuilder();

        public ProgressOverlay(string title, Action cancel)
        {
            hud = new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Activity, Title = title, CanCancel = cancel != null };
            if (cancel != null)
                hud.Canceled += (sender, e) => cancel();
        }

        public string Message
        {
            get => MessageBuilder.ToString();
            set
            {
                MessageBuilder.Clear();
                MessageBuilder.Append(value);
                OnPropertyChanged(nameof(MessageBuilder));
            }
        }

        public uint Total
        {
            get => total;
            set { total = value; OnPropertyChanged(nameof(Total)); }
        }

        public uint Current
        {
            get => current;
            set { current = value; OnPropertyChanged(nameof(Current)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tells the bindings that a property changed; a new MessageBuilder text goes to the HUD.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (propertyName == nameof(MessageBuilder))
                hud.Message = MessageBuilder.ToString();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event EventHandler<System.EventArgs> Start;
        public void OnStart(object sender, System.EventArgs e)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => App.OnShowHud(this, hud));
            Start?.Invoke(sender, e);
        }

        public event EventHandler<System.EventArgs> Finish;
        public void OnFinish(object sender, System.EventArgs e)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => App.OnRemoveHud(this, new System.EventArgs()));
            Finish?.Invoke(sender, e);
        }

        public event EventHandler<System.EventArgs> Error;
        public void OnError(object sender, System.EventArgs e)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => App.OnRemoveHud(this, new System.EventArgs()));
            Error?.Invoke(sender, e);
        }
    }

    public static class ActivityProgressDialogExtensions
    {
        /// <summary>
        /// Shows a progress dialog with the given title over the activity; cancel runs when the
        /// user cancels it.
        /// </summary>
        public static ProgressOverlay ProgressDialog(this Android.App.Activity activity, string title, Action cancel = null)
        {
            return new ProgressOverlay(title, cancel);
        }
    }
}
