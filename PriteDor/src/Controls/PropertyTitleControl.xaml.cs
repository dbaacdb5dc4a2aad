/*
 * Provides a reusable title row for a property editor: a Xamarin.Forms StackLayout whose bindable
 * properties are set by the hosting page and forwarded, through static change callbacks, into a
 * nested view model that the control's children bind to. Setting TranslationKey looks up the
 * title, description, information and button texts in the translation tables, while the other
 * properties pass font size, expand state and an optional command straight through. Expand state
 * is stored in the IsExpanded bindable property itself, and the view model reads and writes it
 * there, so a two-way binding from the page and the control's own expand button stay in step. The
 * information button raises the app-wide HUD with the translated information text.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PriteDor.ViewModels;

using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;

namespace PriteDor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PropertyTitleControl : StackLayout
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so the change callbacks below can
        /// dereference it without a null check.
        /// </summary>
        public PropertyTitleControlViewModel ViewModel { get; private set; }
        
        public PropertyTitleControl()
        {
            InitializeComponent();
            // The control's content binds to this view model; the control keeps the page's context, so the page's
            // bindings on it (Value, IsVisible, ConfigurationVariable) read the page's view model.
            ViewModel = new PropertyTitleControlViewModel(this);
            // Must run after InitializeComponent, because only then are the XAML children in
            // Children; a child added later would keep the inherited page context and not see this
            // view model.
            foreach (View child in Children)
                child.BindingContext = ViewModel;
        }

        /// <summary>
        /// Property-changed callbacks fire only when the value changes, so the default Medium is
        /// never pushed; the view model also starts at Medium, so both sides agree until the page
        /// sets another size.
        /// </summary>
        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(nameof(TitleFontSize), typeof(NamedSize), typeof(PropertyTitleControl), NamedSize.Medium, BindingMode.TwoWay, null, OnTitleFontSizeChanged);
        public NamedSize TitleFontSize
        {
            get => (NamedSize)GetValue(TitleFontSizeProperty);
            set => SetValue(TitleFontSizeProperty, value);
        }

        /// <summary>
        /// Forwards the size to the view model, whose FontSizeName setter converts it into a point
        /// size for labels.
        /// </summary>
        private static void OnTitleFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var TitleControl = bindable as PropertyTitleControl;

            TitleControl.ViewModel.FontSizeName = (NamedSize)newValue;
        }

        public static readonly BindableProperty TranslationKeyProperty = BindableProperty.Create(nameof(TranslationKey), typeof(string), typeof(PropertyTitleControl), null, BindingMode.TwoWay, null, OnTranslationKeyChanged);
        public string TranslationKey
        {
            get => (string)GetValue(TranslationKeyProperty);
            set => SetValue(TranslationKeyProperty, value);
        }

        private static void OnTranslationKeyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var TitleControl = bindable as PropertyTitleControl;

            // Each key gets a fixed prefix; for example, TranslationKey "speed" gives label.speed,
            // info.speed, text.speed and button.speed.
            string TitleKey = $@"label.{newValue}";
            string InformationKey = $@"info.{newValue}";
            string DescriptionKey = $@"text.{newValue}";
            string CommandKey = $@"button.{newValue}";

            // Title is also written by OnTitleChanged, so whichever of TranslationKey and Title is
            // set last decides the shown title. Description and information get a Has flag from
            // HasTranslation; the button text gets none, and HasCommand is set independently.
            TitleControl.ViewModel.Title = Translation.GetTranslation(TitleKey);
            TitleControl.ViewModel.Description = Translation.GetTranslation(DescriptionKey);
            TitleControl.ViewModel.HasDescription = Translation.HasTranslation(DescriptionKey);
            TitleControl.ViewModel.Information = Translation.GetTranslation(InformationKey);
            TitleControl.ViewModel.HasInformation = Translation.HasTranslation(InformationKey);
            TitleControl.ViewModel.CommandText = Translation.GetTranslation(CommandKey);
        }

        /// <summary>
        /// Only forwards to the view model; the default false matches the view model's own default.
        /// </summary>
        public static readonly BindableProperty HasExpandProperty = BindableProperty.Create(nameof(HasExpand), typeof(bool), typeof(PropertyTitleControl), false, BindingMode.TwoWay, null, OnHasExpandChanged);
        public bool HasExpand
        {
            get => (bool)GetValue(HasExpandProperty);
            set => SetValue(HasExpandProperty, value);
        }

        private static void OnHasExpandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var TitleControl = bindable as PropertyTitleControl;

            TitleControl.ViewModel.HasExpand = (bool)newValue;
        }

        /// <summary>
        /// Unlike the other properties, this one is also the storage behind the view model's
        /// IsExpanded, and TwoWay mode lets toggles made by the expand button flow back to a bound
        /// page property.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(PropertyTitleControl), false, BindingMode.TwoWay, null, OnIsExpandedChanged);
        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        private static void OnIsExpandedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var TitleControl = bindable as PropertyTitleControl;

            // Calling the view model setter is what raises the IsExpanded and ExpandIcon
            // notifications for the children. The setter then finds the value already equal and
            // does not call SetValue again, which ends the round trip.
            TitleControl.ViewModel.IsExpanded = (bool)newValue;
        }

        public static readonly BindableProperty HasCommandProperty = BindableProperty.Create(nameof(HasCommand), typeof(bool), typeof(PropertyTitleControl), false, BindingMode.TwoWay, null, OnHasCommandChanged);
        public bool HasCommand
        {
            get => (bool)GetValue(HasCommandProperty);
            set => SetValue(HasCommandProperty, value);
        }

        private static void OnHasCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var TitleControl = bindable as PropertyTitleControl;

            TitleControl.ViewModel.HasCommand = (bool)newValue;
        }

        /// <summary>
        /// Forwarded as is; the view model holds its own copy of the reference for the children's
        /// binding.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(PropertyTitleControl), null, BindingMode.TwoWay, null, OnCommandChanged);
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var TitleControl = bindable as PropertyTitleControl;

            TitleControl.ViewModel.Command = (ICommand)newValue;
        }
        
        /// <summary>
        /// The default string.Empty matches the view model's _commandIcon, so skipping the callback
        /// for the default leaves both sides equal.
        /// </summary>
        public static readonly BindableProperty CommandIconProperty = BindableProperty.Create(nameof(CommandIcon), typeof(string), typeof(PropertyTitleControl), string.Empty, BindingMode.TwoWay, null, OnCommandIconChanged);
        public string CommandIcon
        {
            get => (string)GetValue(CommandIconProperty);
            set => SetValue(CommandIconProperty, value);
        }

        private static void OnCommandIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var TitleControl = bindable as PropertyTitleControl;

            TitleControl.ViewModel.CommandIcon = (string)newValue;
        }

        /// <summary>
        /// Shares ViewModel.Title with OnTranslationKeyChanged; setting either one overwrites the
        /// text the other wrote.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(PropertyTitleControl), string.Empty, BindingMode.TwoWay, null, OnTitleChanged);
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var TitleControl = bindable as PropertyTitleControl;

            TitleControl.ViewModel.Title = (string)newValue;
        }

        /// <summary>
        /// Holds everything the children bind to. Most members are fields with change notification
        /// through SetProperty, except IsExpanded, which has no field and lives on Control.
        /// </summary>
        public class PropertyTitleControlViewModel : BaseViewModel
        {
            public PropertyTitleControl Control { get; private set; }

            private NamedSize _fontSizeName = NamedSize.Medium;
            /// <summary>
            /// Overwritten in the constructor with the Medium label size, so this value is not
            /// shown.
            /// </summary>
            private double _titleFontSize = 8d;

            private bool _hasDescription = false;
            private string _description = string.Empty;

            private bool _hasInformation = false;
            private string _information = string.Empty;

            private bool _hasExpand = false;

            private bool _hasCommand = false;
            private string _commandText = string.Empty;
            private string _commandIcon = string.Empty;
            private ICommand _command;

            public PropertyTitleControlViewModel(PropertyTitleControl control)
            {
                Control = control;

                InformationButtonClicked = new Command(OnInformationButtonClicked);
                // Computed directly because the FontSizeName setter runs only when the page sets
                // TitleFontSize to a non-default value.
                TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));

                ExpandCommand = new Command(OnExpandCommand);

                SetProperty(ref isLoaded, true);
                OnPropertyChanged("Title");
            }

            #region Information Popup
            /// <summary>
            /// Information Button Click Command.
            /// </summary>
            public ICommand InformationButtonClicked { get; private set; }

            /// <summary>
            /// Shows the information text.
            /// </summary>
            private void OnInformationButtonClicked()
            {
                // Sends the current Information text, with this view model as sender, to the
                // app-wide HUD handler. Information holds whatever Translation.GetTranslation
                // returned for the info key.
                BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Default, Message = Information });
            }
            #endregion Information Popup

            #region FontSize
            public NamedSize FontSizeName
            {
                set
                {
                    SetProperty(ref _fontSizeName, value);
                    // Reads FontSizeName after SetProperty, so the new value is used; for example,
                    // setting Large replaces TitleFontSize with the platform's Large label size,
                    // and bindings on TitleFontSize update.
                    TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));
                }
                get { return _fontSizeName; }
            }

            public double TitleFontSize
            {
                set { SetProperty(ref _titleFontSize, value); }
                get { return _titleFontSize; }
            }
            #endregion FontSize

            #region Description
            public string Description
            {
                set { SetProperty(ref _description, value); }
                get { return _description; }
            }

            public bool HasDescription
            {
                set { SetProperty(ref _hasDescription, value); }
                get { return _hasDescription; }
            }
            #endregion Description

            #region Information
            public string Information
            {
                set { SetProperty(ref _information, value); }
                get { return _information; }
            }

            public bool HasInformation
            {
                set { SetProperty(ref _hasInformation, value); }
                get { return _hasInformation; }
            }
            #endregion Information

            #region Expand Button
            public bool HasExpand
            {
                set { SetProperty(ref _hasExpand, value); }
                get { return _hasExpand; }
            }

            public bool IsExpanded
            {
                set
                {
                    // Trace for a toggle from false: SetValue(true) fires OnIsExpandedChanged,
                    // which re-enters this setter; the getter now returns true, so SetValue is
                    // skipped, and both notifications are raised. Control then returns here, and
                    // the notifications are raised a second time.
                    if (IsExpanded != value)
                    {
                        Control.SetValue(IsExpandedProperty, value);
                    }

                    OnPropertyChanged("IsExpanded");
                    OnPropertyChanged("ExpandIcon");
                }
                // Reading from Control keeps this value identical to the bindable property the
                // page may be bound to.
                get { return (bool)Control.GetValue(IsExpandedProperty); }
            }

            public string ExpandIcon
            {
                get
                {
                    // Down arrow while collapsed, left arrow while expanded; the icon is
                    // recomputed whenever the IsExpanded setter raises ExpandIcon.
                    if (!IsExpanded)
                    {
                        return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "keyboard_arrow_down", eIconColor.black);
                    }

                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "keyboard_arrow_left", eIconColor.black);
                }
            }

            public ICommand ExpandCommand { get; private set; }

            private void OnExpandCommand()
            {
                // Goes through the setter, so the toggle reaches the control's IsExpanded property
                // and, through TwoWay mode, any bound page value.
                IsExpanded = !IsExpanded;
            }
            #endregion Expand Button

            #region Command Button
            public bool HasCommand
            {
                set { SetProperty(ref _hasCommand, value); }
                get { return _hasCommand; }
            }

            /// <summary>
            /// Filled only from the button.* translation in OnTranslationKeyChanged; the control
            /// exposes no property for setting it directly.
            /// </summary>
            public string CommandText
            {
                set { SetProperty(ref _commandText, value); }
                get { return _commandText; }
            }

            public string CommandIcon
            {
                set { SetProperty(ref _commandIcon, value); }
                get { return _commandIcon; }
            }

            public ICommand Command
            {
                set { SetProperty(ref _command, value); }
                get { return _command; }
            }
            #endregion Command Button
        }
    }
}
