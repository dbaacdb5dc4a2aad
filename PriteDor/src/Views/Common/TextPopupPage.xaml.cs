/*
 * A popup page that shows a text message bound to itself, copying the Message of the given hud
 * event args and keeping it in step whenever those args report a Message change.
 */
using BrilaTor.EventArgs;

using Rg.Plugins.Popup.Pages;

using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextPopupPage : PopupPage, System.ComponentModel.INotifyPropertyChanged
    {
        public ShowHudEventArgs hudEventArgs;
        private string message = string.Empty;

        public TextPopupPage()
        {
            // Binding to the page itself lets the XAML read Message directly.
            BindingContext = this;

            InitializeComponent();
        }

        public TextPopupPage(ShowHudEventArgs args)
        {
            BindingContext = this;

            InitializeComponent();

            HudEventArgs = args;
        }
        public ShowHudEventArgs HudEventArgs
        {
            get => hudEventArgs;
            set
            {
                // The current text is copied first, because the handler below only fires on later
                // changes; value must not be null here.
                Message = value.Message;
                value.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(value.Message))
                        Message = value.Message;
                };

                hudEventArgs = value;
                OnPropertyChanged(nameof(HudEventArgs));
            }
        }
        public string Message
        {
            get => message;
            set
            {
                message = value;
                // Notifies bindings so the shown text refreshes.
                OnPropertyChanged(nameof(Message));
            }
        }
    }
}
