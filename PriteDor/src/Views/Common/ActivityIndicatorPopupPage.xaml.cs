/*
 * Shows a busy message with an optional cancel button, binding its XAML to its own properties.
 * Assigning HudEventArgs copies the args' Message and CanCancel and subscribes to their
 * PropertyChanged so later changes reach the bound properties. The cancel handler notifies the
 * args only when cancelling is allowed, then removes the popup.
 */
using BrilaTor.EventArgs;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityIndicatorPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Fields
        private ShowHudEventArgs hudEventArgs;

        private bool hasCancelButton;

        private string message = string.Empty;
        #endregion

        #region Constructor

        public ActivityIndicatorPopupPage()
        
            : base()
        {
            BindingContext = this;
            InitializeComponent();
        }

        public ActivityIndicatorPopupPage(ShowHudEventArgs args)
 
        {
            BindingContext = this;
            InitializeComponent();
            // Goes through the property setter so the message, cancel flag and change handler are
            // set up; args must not be null, since the setter reads its members at once.
            HudEventArgs = args;
        }

        #endregion

        #region Properties

        public ShowHudEventArgs HudEventArgs
        {
            get => hudEventArgs;
            set
            {
                Message = value.Message;
                HasCancelButton = value.CanCancel;

                value.PropertyChanged += (sender, e) =>
                {
                    // Only Message and CanCancel changes are forwarded; any other property name is
                    // ignored.
                    switch (e.PropertyName)
                    {
                        case nameof(ShowHudEventArgs.Message):
                            Message = value.Message;
                            break;
                        case nameof(ShowHudEventArgs.CanCancel):
                            HasCancelButton = value.CanCancel;
                            break;
                    }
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
                OnPropertyChanged(nameof(Message));
            }
        }

        public bool HasCancelButton
        {
            get => hasCancelButton;
            // Only the HudEventArgs setter and its change handler update this flag.
            private set
            {
                hasCancelButton = value;
                OnPropertyChanged(nameof(HasCancelButton));
            }
        }
        #endregion

        #region Listeners
        private async void OnCancelCommandClicked(object sender, EventArgs args)
        {
            // The null check covers the parameterless constructor, where no args are ever
            // assigned.
            if (HudEventArgs != null && HudEventArgs.CanCancel)
            {
                HudEventArgs.OnCanceled(new EventArgs());
            }

            // Runs whether or not cancelling was allowed, so the button always closes the popup.
            await Xamarin.Forms.Application.Current.MainPage.Navigation.RemovePopupPageAsync(this);
        }
        #endregion
    }
}
