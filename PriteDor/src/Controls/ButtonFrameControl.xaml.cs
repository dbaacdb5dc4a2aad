/*
 * A Xamarin.Forms frame that shows a translated title, description and info text with an optional
 * icon, and passes on a bound command. Its bindable properties push their values into a nested
 * view model, which the constructor makes the BindingContext, so the control's XAML binds to the
 * view model rather than to the control. Setting TranslationKey derives three lookup keys and
 * fills the texts and their presence flags. The view model also listens to a static datastore
 * event for interface style changes and re-raises its width and style flags, unsubscribing in
 * Dispose.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using BrilaTor.Models;
using PriteDor.Enums;
using PriteDor.Models;

namespace PriteDor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ButtonFrameControl : Frame
	{
        #region Bindable Properties

        /// <summary>
        /// One-way with a null default; each change runs the translation lookups below.
        /// </summary>
        public static readonly BindableProperty TranslationKeyProperty = BindableProperty.Create(nameof(TranslationKey), typeof(string), typeof(ButtonFrameControl), default(string), defaultBindingMode: BindingMode.OneWay, propertyChanged: OnTranslationKeyChanged);

        public string TranslationKey
        {
            get => (string)GetValue(TranslationKeyProperty);
            set => SetValue(TranslationKeyProperty, value);
        }

        /// <summary>
        /// Writes straight into ViewModel, so it depends on the constructor having created the view
        /// model.
        /// </summary>
        private static void OnTranslationKeyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // For a key of "save", the lookups use "button.save", "info.save" and "text.save"; the
            // description comes from the "text." prefix, not "info.".
            var titleKey = $"button.{newValue}";
            var informationKey = $"info.{newValue}";
            var descriptionKey = $"text.{newValue}";

            ((ButtonFrameControl)bindable).ViewModel.Title = Translation.GetTranslation(titleKey, false);
            ((ButtonFrameControl)bindable).ViewModel.Description = Translation.GetTranslation(descriptionKey, false);
            ((ButtonFrameControl)bindable).ViewModel.HasDescription = Translation.HasTranslation(descriptionKey);
            ((ButtonFrameControl)bindable).ViewModel.Information = Translation.GetTranslation(informationKey, false);
            ((ButtonFrameControl)bindable).ViewModel.HasInformation = Translation.HasTranslation(informationKey);
        }

        /// <summary>
        /// Two-way with an empty-string default; the value is treated as an image file path.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon),
           typeof(string),
           typeof(ButtonFrameControl),
           string.Empty,
           BindingMode.TwoWay,
           propertyChanged: OnIconChanged);

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Wraps the path in a file image source before handing it to the view model.
        /// </summary>
        private static void OnIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ButtonFrameControl)bindable).ViewModel.Icon = ImageSource.FromFile((string)newValue);
        }

        /// <summary>
        /// Stored only on the view model, where the XAML can bind to it.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command),
           typeof(ICommand),
           typeof(ButtonFrameControl),
           default(ICommand),
           BindingMode.TwoWay,
           propertyChanged: OnCommandChanged);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ButtonFrameControl)bindable).ViewModel.Command = (ICommand)newValue;
        }

        #endregion

        public ButtonFrameControl ()
		{
			InitializeComponent ();
            // The same instance serves as BindingContext and as the target of the property-changed
            // callbacks above.
            BindingContext = ViewModel = new ButtonFrameControlViewModel(this);
        }

        public ButtonFrameControlViewModel ViewModel { get; private set; }

        public class ButtonFrameControlViewModel : BaseViewModel
        {
            public ButtonFrameControlViewModel(ButtonFrameControl control)
            {
                Control = control;

                InformationButtonClicked = new Command(OnInformationButtonClicked);
                // Sets the inherited loaded flag through SetProperty, so change notification is
                // raised for it.
                SetProperty(ref isLoaded, true);
                OnPropertyChanged(nameof(Title));

                // Subscribing to a static event keeps this view model reachable until Dispose
                // removes the handler.
                Models.Datastore.ApplicationUserInterfaceStyleChanged += Datastore_ApplicationUserInterfaceStyleChanged;
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);

                Models.Datastore.ApplicationUserInterfaceStyleChanged -= Datastore_ApplicationUserInterfaceStyleChanged;
            }

            public ButtonFrameControl Control { get; private set; }

            public ICommand InformationButtonClicked { get; private set; }

            private void OnInformationButtonClicked()
            {
                // Raises the app-wide HUD event with the current Information text and the default
                // HUD type.
                BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Default, Message = Information });
            }

            private string description = string.Empty;
            public string Description
            {
                get => description;
                set => SetProperty(ref description, value);
            }

            private bool hasDescription;
            public bool HasDescription
            {
                get => hasDescription;
                set => SetProperty(ref hasDescription, value);
            }

            private ICommand command;
            public ICommand Command
            {
                get => command;
                set => SetProperty(ref command, value);
            }

            private string information = string.Empty;
            public string Information
            {
                get => information;
                set => SetProperty(ref information, value);
            }

            private bool hasInformation;
            public bool HasInformation
            {
                get => hasInformation;
                set => SetProperty(ref hasInformation, value);
            }

            #region Icon

            private string icon = string.Empty;
            public ImageSource Icon
            {
                // Builds a new image source from the stored path on every read.
                get => ImageSource.FromFile(icon);
                set
                {
                    Control.SetValue(ButtonFrameControl.IconProperty, value);
                    // Keeps only the file path, which HasIcon checks; the cast expects a
                    // file-based image source.
                    SetProperty(ref icon, ((FileImageSource)value).File);
                    // HasIcon is computed from the path, so it does not notify by itself and needs
                    // this explicit call.
                    OnPropertyChanged(nameof(HasIcon));
                }
            }
            public bool HasIcon => !string.IsNullOrEmpty(icon);

            private void Datastore_ApplicationUserInterfaceStyleChanged(object sender, EventArgs e)
            {
                // These three values come from the static datastore style, so they have to be
                // re-raised by hand when it changes.
                OnPropertyChanged(nameof(WidthRequest));
                OnPropertyChanged(nameof(IsUIStyleDefault));
                OnPropertyChanged(nameof(IsUIStyleCompress));
            }

            /// <summary>
            /// 250 for the Default style; any other style, Compress included, gives 115.
            /// </summary>
            public double WidthRequest => IsUIStyleDefault ? 250 : 115;
            public bool IsUIStyleDefault => Models.Datastore.ApplicationUserInterfaceStyle == eUserInterfaceStyle.Default;
            /// <summary>
            /// If the style is neither Default nor Compress, both flags are false.
            /// </summary>
            public bool IsUIStyleCompress => Models.Datastore.ApplicationUserInterfaceStyle == eUserInterfaceStyle.Compress;

            #endregion
        }
    }
}
