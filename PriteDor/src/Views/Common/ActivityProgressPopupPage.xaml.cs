/*
 * Shows a progress popup whose XAML binds to the page itself. Assigning a ShowHudEventArgs copies
 * its message, progress and percentage flag into the page's properties. It also subscribes to that
 * object's PropertyChanged, so later changes are mirrored here, and each property raises
 * OnPropertyChanged to refresh the view.
 */
using System;
using BrilaTor.EventArgs;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace PriteDor.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityProgressPopupPage : PopupPage
    {
        public ShowHudEventArgs hudEventArgs;
        string message = string.Empty;
        double progress = 0d;
        bool hasPercentage = false;
        string percentage = "0%";

        public ActivityProgressPopupPage()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this page's
            // properties.
            BindingContext = this;
            InitializeComponent();
        }

        public ActivityProgressPopupPage(ShowHudEventArgs args)
        {
            BindingContext = this;
            InitializeComponent();
            // Goes through the property setter so the initial values are copied and the change
            // subscription is made; a null argument throws there.
            HudEventArgs = args;
        }

        public ShowHudEventArgs HudEventArgs
        {
            get { return hudEventArgs; }
            set
            {
                Message = value.Message;
                // A null progress is shown as zero.
                Progress = value.Progress ?? 0d;
                HasPercentage = value.ShowPercentage;

                value.PropertyChanged += (sender, e) =>
                {
                    switch (e.PropertyName)
                    {
                        case nameof(value.Message):
                            Message = value.Message;
                            break;

                        case nameof(value.Progress):
                            Progress = value.Progress ?? 0d;
                            // P0 renders the fraction as a whole percent, e.g. 0.456 becomes 46
                            // percent. The text is only refreshed here, not on the first
                            // assignment.
                            Percentage = $"{(value.Progress ?? 0d):P0}";
                            break;

                        case nameof(value.ShowPercentage):
                            HasPercentage = value.ShowPercentage;
                            break;
                    }
                };

                hudEventArgs = value;
                OnPropertyChanged(nameof(HudEventArgs));
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public double Progress
        {
            get { return progress; }
            set
            {
                progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }

        public bool HasPercentage
        {
            get { return hasPercentage; }
            set
            {
                // Acts only on a real change, so the text resets to "0 %" only when switching from
                // off to on.
                if (HasPercentage != value)
                {
                    if(value)
                    {
                        Percentage = $"0 %";
                    }

                    hasPercentage = value;
                    OnPropertyChanged(nameof(HasPercentage));

                }
            }
        }


        public string Percentage
        {
            get { return percentage; }
            set
            {
                percentage = value;
                OnPropertyChanged(nameof(Percentage));
            }
        }


    }
}
