using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BrilaTor.Translation;
using PriteDor.Exceptions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.PopupPages.Decoder
{
    /// <summary>
    /// Shows the informations a long decoder job reports (instructions, measured values, warnings),
    /// each under the key of its step; a step's state is changed as the job goes on. The job may
    /// report from any thread: the list is changed on the main thread.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressState : PopupPage
    {
        public enum eMessageType
        {
            Info,
            Warning,
            MustBeDone,
            Error,
        }

        public enum eStateType
        {
            None,
            OK,
            Failed,
            Finished,
        }

        /// <summary>
        /// One line shown: the step key, how it is to be read, its text and the state of its step.
        /// </summary>
        public class Information : INotifyPropertyChanged
        {
            private eStateType state;

            public Information(string key, eMessageType messageType, string message, eStateType state)
            {
                Key = key;
                MessageType = messageType;
                Message = message;
                this.state = state;
            }

            public string Key { get; }
            public eMessageType MessageType { get; }
            public string Message { get; }

            public eStateType State
            {
                get => state;
                set
                {
                    state = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(State)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasState)));
                }
            }

            public bool HasState => State != eStateType.None;

            public event PropertyChangedEventHandler PropertyChanged;
        }

        public ProgressState()
        {
            BindingContext = this;
            InitializeComponent();
        }

        public ObservableCollection<Information> Informations { get; } = new ObservableCollection<Information>();

        public string CloseText => Translation.GetTranslation("dialog.ok");

        /// <summary>
        /// Adds a line under the step key; it takes the state its step already has.
        /// </summary>
        public void AddInformation(string key, eMessageType messageType, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var state = Informations.LastOrDefault(i => i.Key == key)?.State ?? eStateType.None;
                Informations.Add(new Information(key, messageType, message, state));
            });
        }

        public void AddInformation(ExceptionInformation exceptionInformation)
        {
            AddInformation(exceptionInformation.Key, eMessageType.Error, exceptionInformation.Message);
        }

        /// <summary>
        /// Sets the state of every line of the step key.
        /// </summary>
        public void ChangeState(string key, eStateType state)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                foreach (var information in Informations.Where(i => i.Key == key))
                    information.State = state;
            });
        }

        private async void ButtonClose_OnClicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
