/*
 * A labelled whole-number input with plus and minus buttons, built as a StackLayout whose XAML
 * children bind to a nested view model rather than to the page. The page sets the bindable
 * properties, and each changed-callback copies the new value into the view model, which drives
 * what the children show. Typed text is checked against Minimum and Maximum. When it is in range,
 * a 300 ms timer writes it to Value, and the buttons step Value by one within the same limits.
 * Writes to the view model's Value go back through the control's ValueProperty, whose callback
 * stores the number and notifies the children.
 */
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using static BrilaTor.Models.Decoders.ConfigurationVariable;
using PriteDor.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrilaTor.Files.MaterialDesignIcon;

namespace PriteDor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PropertyNumericControl : StackLayout
    {
        public PropertyNumericControlViewModel ViewModel { get; private set; }

        public PropertyNumericControl()
        {
            // InitializeComponent must run first, since it builds the XAML children that the loop
            // below rebinds.
            InitializeComponent();
            // The control's content binds to this view model; the control keeps the page's context, so the page's
            // bindings on it (Value, IsVisible, ConfigurationVariable) read the page's view model.
            ViewModel = new PropertyNumericControlViewModel(this);
            // Only the direct children are rebound, and the control itself keeps the page's
            // BindingContext. ViewModel is set here, before any attribute or binding from the page
            // can fire a changed-callback; every callback below casts and uses it directly.
            foreach (View child in Children)
                child.BindingContext = ViewModel;
        }

        #region bindable properties

        /// <summary>
        /// The default Medium equals the view model's own starting size, and a default value raises
        /// no callback, so the two agree until the page sets another size.
        /// </summary>
        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(
            propertyName: "TitleFontSize", returnType: typeof(NamedSize), declaringType: typeof(PropertyNumericControl),
            defaultValue: NamedSize.Medium, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTitleFontSizeChanged);
        public NamedSize TitleFontSize
        {
            get => (NamedSize)GetValue(TitleFontSizeProperty);
            set => SetValue(TitleFontSizeProperty, value);
        }
        /// <summary>
        /// Passes the size name on, and the view model turns it into a point size and a top margin.
        /// </summary>
        private static void OnTitleFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyNumericControl)bindable).ViewModel.FontSizeName = (NamedSize)newValue;
        }

        public static readonly BindableProperty TranslationKeyProperty = BindableProperty.Create(
            propertyName: "TranslationKey", returnType: typeof(string), declaringType: typeof(PropertyNumericControl),
            defaultValue: null, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTranslationKeyChanged);
        public string TranslationKey
        {
            get => (string)GetValue(TranslationKeyProperty);
            set => SetValue(TranslationKeyProperty, value);
        }
        /// <summary>
        /// One key yields four lookups by prefix. For example, "speed" gives label.speed for the
        /// title, text.speed for the description, info.speed for the information text and
        /// placeholder.speed for the entry placeholder. Information and placeholder fall back to an
        /// empty string when no translation exists, which keeps HasInformation false and the
        /// placeholder blank.
        /// </summary>
        private static void OnTranslationKeyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            string titleKey = $"label.{(string)newValue}";
            string informationKey = $"info.{(string)newValue}";
            string valueKey = $"text.{(string)newValue}";
            string valuePlaceholderKey = $"placeholder.{(string)newValue}";

            ((PropertyNumericControl)bindable).ViewModel.Title = Translation.GetTranslation(titleKey, false);
            ((PropertyNumericControl)bindable).ViewModel.Description = Translation.GetTranslation(valueKey, false);
            ((PropertyNumericControl)bindable).ViewModel.HasDescription = Translation.HasTranslation(valueKey);
            ((PropertyNumericControl)bindable).ViewModel.InformationBase = Translation.HasTranslation(informationKey) ? Translation.GetTranslation(informationKey, false) : string.Empty;
            ((PropertyNumericControl)bindable).ViewModel.TextPlaceholder = Translation.HasTranslation(valuePlaceholderKey) ? Translation.GetTranslation(valuePlaceholderKey, false) : string.Empty;
        }

        /// <summary>
        /// Only the static field is declared here. Each change reaches the view model's IsEnabled,
        /// which makes the step commands return early and switches the icons, entry colour and
        /// placeholder.
        /// </summary>
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(
            propertyName: "IsEnabled", returnType: typeof(bool), declaringType: typeof(PropertyNumericControl),
            defaultValue: true, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnIsEnabledChanged);
        private static void OnIsEnabledChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyNumericControl)bindable).ViewModel.IsEnabled = (bool)newValue;
        }

        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(
            propertyName: "Minimum", returnType: typeof(int), declaringType: typeof(PropertyNumericControl),
            defaultValue: 0, defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnMinimumChanged);
        public int Minimum
        {
            get => (int)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }
        /// <summary>
        /// Changing a limit also re-raises MaxLength in the view model. Text already typed is not
        /// checked against the new limit until it changes again.
        /// </summary>
        private static void OnMinimumChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyNumericControl)bindable).ViewModel.Minimum = (int)newValue;
        }

        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(
            propertyName: "Maximum", returnType: typeof(int), declaringType: typeof(PropertyNumericControl),
            defaultValue: 255, defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnMaximumChanged);
        public int Maximum
        {
            get => (int)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }
        private static void OnMaximumChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyNumericControl)bindable).ViewModel.Maximum = (int)newValue;
        }

        /// <summary>
        /// The default -1 lies below the default Minimum of 0.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            propertyName: "Value", returnType: typeof(int), declaringType: typeof(PropertyNumericControl),
            defaultValue: -1, defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnValueChanged);
        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
        /// <summary>
        /// Goes through the view model's write-only ValueProperty, which stores the number without
        /// setting the control again. Because of this, this callback and the view model's Value
        /// setter do not call each other in a loop.
        /// </summary>
        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyNumericControl)bindable).ViewModel.ValueProperty = (int)newValue;
        }

        public static readonly BindableProperty ConfigurationVariableProperty = BindableProperty.Create(
            propertyName: "ConfigurationVariable", returnType: typeof(ConfigurationVariableViewModel), declaringType: typeof(PropertyNumericControl),
            defaultValue: null, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnConfigurationVariableChanged);
        public ConfigurationVariableViewModel ConfigurationVariable
        {
            get => (ConfigurationVariableViewModel)GetValue(ConfigurationVariableProperty);
            set => SetValue(ConfigurationVariableProperty, value);
        }
        /// <summary>
        /// Passes whatever the page binds, null included, and replaces the view model's initial
        /// object.
        /// </summary>
        private static void OnConfigurationVariableChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyNumericControl)bindable).ViewModel.ConfigurationVariable = (ConfigurationVariableViewModel)newValue;
        }

        public static readonly BindableProperty InformationProperty = BindableProperty.Create(
            propertyName: "Information", returnType: typeof(string), declaringType: typeof(PropertyNumericControl),
            defaultValue: "", defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnInformationChanged);
        /// <summary>
        /// The bindable value is a string, while this wrapper is an int. The getter parses it and
        /// gives 0 when the text is empty or not a number, and the setter stores the number's text.
        /// The changed-callback receives the raw string as it is.
        /// </summary>
        public int Information
        {
            get => int.TryParse((string)GetValue(InformationProperty), out int information) ? information : default(int);
            set => SetValue(InformationProperty, value.ToString());
        }
        /// <summary>
        /// The view model appends this text to the translated information; see its Information
        /// property for how the two are joined.
        /// </summary>
        private static void OnInformationChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyNumericControl)bindable).ViewModel.InformationAdditonal = (string)newValue;
        }

        #endregion

        #region viewmodel

        /// <summary>
        /// Holds the displayed number, the typed text and the write timer. It writes numbers back
        /// through Control, so it must be created with the control that owns ValueProperty.
        /// </summary>
        public class PropertyNumericControlViewModel : BaseViewModel
        {
            #region constructor

            /// <summary>
            /// Control must be set before anything reads or sets Value. TitleFontSize is computed
            /// here from the Medium default, so the title has a size before the page sets
            /// TitleFontSize.
            /// </summary>
            public PropertyNumericControlViewModel(PropertyNumericControl control)
            {
                Control = control;

                InformationButtonClicked = new Command(OnInformationButtonClicked);

                TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));

                SetProperty(ref isLoaded, true);
                OnPropertyChanged(nameof(Title));

                IncreaseValueCommand = new Command(OnIncreaseValueCommand);
                DecreaseValueCommand = new Command(OnDecreaseValueCommand);
            }

            #endregion

            #region control getter

            public PropertyNumericControl Control { get; private set; }

            #endregion

            #region font size of the label

            private NamedSize fontSizeName = NamedSize.Medium;
            public NamedSize FontSizeName
            {
                get => fontSizeName;
                set
                {
                    // Medium gives a top margin of 10 and Large gives 17. Any other size changes
                    // the font but leaves the margin as it was.
                    SetProperty(ref fontSizeName, value);
                    TitleFontSize = Device.GetNamedSize(fontSizeName, typeof(Label));

                    if (fontSizeName == NamedSize.Medium)
                    {
                        PropertyMargin = new Thickness(0, 10, 0, 0);
                    }
                    else if (fontSizeName == NamedSize.Large)
                    {
                        PropertyMargin = new Thickness(0, 17, 0, 0);
                    }
                }
            }

            /// <summary>
            /// The constructor replaces this with a point size from Device.GetNamedSize, so 8.0 is
            /// only the field's starting value.
            /// </summary>
            private double titleFontSize = 8.0f;
            public double TitleFontSize
            {
                get => titleFontSize;
                set => SetProperty(ref titleFontSize, value);
            }

            private string description = string.Empty;
            public string Description
            {
                get => description;
                set => SetProperty(ref description, value);
            }

            private bool hasDescription = false;
            public bool HasDescription
            {
                get => hasDescription; set => SetProperty(ref hasDescription, value);
            }
            #endregion

            #region information button

            /// <summary>
            /// Adds a blank line between the two texts only when both are non-empty, then trims.
            /// For example, "A" and "B" give A, two line breaks, then B, while "A" and "" give just
            /// "A".
            /// </summary>
            public string Information => (InformationBase + ((string.IsNullOrEmpty(InformationBase) || string.IsNullOrEmpty(InformationAdditonal)) ? "" : "\n\n") + InformationAdditonal).Trim();

            private string informationBase = string.Empty;
            public string InformationBase
            {
                get => informationBase;
                set
                {
                    // Information and HasInformation are computed from both parts, so each part's
                    // setter raises them by hand.
                    SetProperty(ref informationBase, value);
                    OnPropertyChanged(nameof(Information));
                    OnPropertyChanged(nameof(HasInformation));
                }
            }

            private string informationAdditonal = string.Empty;
            public string InformationAdditonal
            {
                get => informationAdditonal;
                set
                {
                    // The pattern is the two-character sequence of two backslashes, and each
                    // occurrence becomes a CR LF line break before the text is stored.
                    SetProperty(ref informationAdditonal, value.Replace(@"\\", "\r\n"));
                    OnPropertyChanged(nameof(Information));
                    OnPropertyChanged(nameof(HasInformation));
                }
            }

            /// <summary>
            /// True when the joined and trimmed text is non-empty. For example, base text of only
            /// spaces with no additional text gives false.
            /// </summary>
            public bool HasInformation => !string.IsNullOrEmpty(Information);

            public ICommand InformationButtonClicked { get; private set; }
            /// <summary>
            /// Shows the combined information in a default HUD, titled with the translated title.
            /// </summary>
            private void OnInformationButtonClicked()
            {
                BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs()
                {
                    HudType = ShowHudEventArgs.eHudType.Default,
                    Title = Title,
                    Message = Information,
                });
            }
            #endregion

            #region is enabled

            private bool isEnabled = true;
            public bool IsEnabled
            {
                get => isEnabled;
                set
                {
                    // The dependent getters read IsEnabled, so their notifications are posted to
                    // the main thread only after the field has changed.
                    SetProperty(ref isEnabled, value);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged(nameof(IsReadOnly));
                        OnPropertyChanged(nameof(IncreaseValueIcon));
                        OnPropertyChanged(nameof(DecreaseValueIcon));
                        OnPropertyChanged(nameof(EntryTextColor));
                        OnPropertyChanged(nameof(TextPlaceholder));
                    });
                }
            }

            public bool IsReadOnly => !IsEnabled;
            #endregion

            #region value for the hexfile

            private int value = -1;
            public int Value
            {
                get => this.value;
                set
                {
                    // The number is not stored here. It goes to the control's ValueProperty, whose
                    // changed-callback calls ValueProperty below, and that setter updates the
                    // field and raises Value.
                    Control.SetValue(PropertyNumericControl.ValueProperty, value);

                    // Writes the field rather than TextValue, so a button press or a timer write
                    // does not restart the write timer or rerun the range check.
                    textValue = value.ToString();

                    // A telemetry entry with the translated title and the new number is recorded
                    // on each set, including each plus or minus press.
                    Telemetry.CreateEntry(
                        name: "controls.numberic",
                        data: new Dictionary<string, string>
                        {
                            { "text", Title },
                            { "value", value.ToString() },
                        });

                    // The change notifications are sent on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Typing may have turned the entry red, so the colour is set back to
                        // active once a number is written.
                        EntryTextColor = (Color)Application.Current.Resources["TextActive"];
                        OnPropertyChanged(nameof(TextValue));
                        OnPropertyChanged(nameof(NumericValue));
                    });
                }
            }

            /// <summary>
            /// Write-only entry used by the control's Value callback. It does the same text and
            /// colour updates as the Value setter and also raises Value, since the field changes
            /// here.
            /// </summary>
            public int ValueProperty
            {
                set
                {
                    SetProperty(ref this.value, value);
                    textValue = value.ToString();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        EntryTextColor = (Color)Application.Current.Resources["TextActive"];
                        OnPropertyChanged(nameof(Value));
                        OnPropertyChanged(nameof(TextValue));
                        OnPropertyChanged(nameof(NumericValue));
                    });
                }
            }

            /// <summary>
            /// The timer and its status object are shared between the thread that sets TextValue
            /// and the timer thread that reads WriteNext and clears automaticWriteTimer.
            /// </summary>
            private Timer automaticWriteTimer = null;
            private AutomaticWriteTimerStatus automaticWriteTimerStatus = new AutomaticWriteTimerStatus();
            private string textValue = string.Empty;
            public string TextValue
            {
                get => textValue;
                set
                {
                    // Runs on every edit, before the text is checked, so the status object sees
                    // each keystroke even when the text is invalid.
                    automaticWriteTimerStatus.Reset();

                    // The raw text is stored even when invalid, so the entry keeps what was typed
                    // and only Value is held back.
                    SetProperty(ref textValue, value);
                    // The text is trimmed before parsing. With limits 0 and 255, " 42 " is
                    // accepted, "300" parses but is out of range, and "4a" fails to parse. The
                    // last two turn the text red and start no timer.
                    if (int.TryParse(value.Trim(), out int val))
                    {
                        if (val >= Minimum && val <= Maximum)
                        {
                            EntryTextColor = (Color)Application.Current.Resources["TextActive"];

                            if (automaticWriteTimer == null)
                            {
                                // A timer is created only when none exists and the text is an
                                // in-range number. It first fires after 300 ms and then every 300
                                // ms until WriteNext is true. It then disposes itself, clears the
                                // field and writes once, so the next valid entry starts a new
                                // timer.
                                automaticWriteTimer = new Timer(new TimerCallback((state) =>
                                {
                                    // The state argument is the same status object passed to the
                                    // Timer below, so the callback sees the setter's Reset calls.
                                    if ((state as AutomaticWriteTimerStatus).WriteNext == true)
                                    {
                                        try
                                        {
                                            // Disposing from inside its own callback and clearing
                                            // the field before the write lets an entry made during
                                            // the write start a new timer.
                                            automaticWriteTimer.Dispose();
                                            automaticWriteTimer = null;
                                        }
                                        catch (Exception) { }

                                        // This re-reads TextValue when the timer fires rather than
                                        // using val, so the text typed last is what gets written,
                                        // on the main thread as the bound Entry needs.
                                        if (int.TryParse(TextValue.Trim(), out int newValue))
                                        {
                                            // Assigning Value instead of the field sends the
                                            // number through the control's ValueProperty and
                                            // records telemetry, just as a button press does.
                                            Device.BeginInvokeOnMainThread(() => Value = newValue);
                                        }
                                    }
                                }), automaticWriteTimerStatus, 300, 300);
                            }
                        }
                        else
                        {
                            // A number outside the limits is kept as text and only coloured red,
                            // and Value keeps its last number.
                            EntryTextColor = Color.Red;
                        }
                    }
                    else
                    {
                        // Text that is not a whole number, including empty text, is handled the
                        // same way.
                        EntryTextColor = Color.Red;
                    }
                }
            }

            /// <summary>
            /// Shows the stored number, which lags behind TextValue while the timer waits.
            /// </summary>
            public string NumericValue => Value.ToString();

            private string textPlaceholder = string.Empty;
            public string TextPlaceholder
            {
                // A disabled entry shows no placeholder. The stored placeholder returns when
                // IsEnabled is set to true and its notification is raised.
                get => IsEnabled ? textPlaceholder : string.Empty;
                set => SetProperty(ref textPlaceholder, value);
            }

            /// <summary>
            /// Read from the application's resources when the view model is created, so the
            /// resource dictionary must already hold LabelActive by then.
            /// </summary>
            private Color entryTextColor = (Color)Application.Current.Resources["LabelActive"];
            public Color EntryTextColor
            {
                // While disabled, the getter ignores the stored colour and returns LabelInactive.
                // The stored colour comes back once the control is enabled again.
                get => IsEnabled ? entryTextColor : (Color)Application.Current.Resources["LabelInactive"];
                set => SetProperty(ref entryTextColor, value);
            }
            #endregion

            #region increase / decrease value

            public ICommand IncreaseValueCommand { get; private set; }
            /// <summary>
            /// With the default limits 0 and 255, Value -1 steps to 0, while Value 255 stays
            /// because 256 is above Maximum.
            /// </summary>
            private void OnIncreaseValueCommand()
            {
                if (IsEnabled == false)
                {
                    return;
                }

                if ((Value + 1) <= Maximum)
                {
                    Value++;
                }
            }

            public ICommand DecreaseValueCommand { get; private set; }
            /// <summary>
            /// Value 0 stays at Minimum 0 because -1 is below it. From the initial -1, -2 is also
            /// below, so nothing changes.
            /// </summary>
            private void OnDecreaseValueCommand()
            {
                if (IsEnabled == false)
                {
                    return;
                }

                if ((Value - 1) >= Minimum)
                {
                    Value--;
                }
            }
            #endregion

            #region data store item

            /// <summary>
            /// Starts as a non-null object built with null and false, so the children's bindings on
            /// it have an object to read before the page supplies one.
            /// </summary>
            private ConfigurationVariableViewModel configurationVariable = new ConfigurationVariableViewModel(null, false);
            public ConfigurationVariableViewModel ConfigurationVariable
            {
                get => configurationVariable;
                set => SetProperty(ref configurationVariable, value);
            }
            #endregion

            #region margin

            private Thickness propertyMargin = new Thickness(0, 10, 0, 0);
            public Thickness PropertyMargin { get => propertyMargin; set => SetProperty(ref propertyMargin, value); }

            #endregion

            #region maximum length of the textbox

            /// <summary>
            /// The length of the longer limit's text, sign included. Limits 0 and 255 give 3, and
            /// limits -100 and 50 give 4. The Minimum and Maximum setters raise it.
            /// </summary>
            public int MaxLength => Math.Max(Minimum.ToString().Length, Maximum.ToString().Length);
            #endregion

            #region minimum

            private int minimum = 0;
            public int Minimum
            {
                get => minimum;
                set
                {
                    SetProperty(ref minimum, value);
                    OnPropertyChanged(nameof(MaxLength));
                }
            }
            #endregion

            #region maximum

            private int maximum = 255;
            public int Maximum
            {
                get => maximum;
                set
                {
                    SetProperty(ref maximum, value);
                    OnPropertyChanged(nameof(MaxLength));
                }
            }
            #endregion

            #region increase value icon

            /// <summary>
            /// Path of the add icon, white when enabled and grey when disabled. The IsEnabled
            /// setter raises it.
            /// </summary>
            public string IncreaseValueIcon => GetMaterialDesignIconPath(MaterialDesignIconCategory.content, "add", IsEnabled == true ? BrilaTor.Enums.eIconColor.white : BrilaTor.Enums.eIconColor.grey);
            #endregion

            #region decrease value icon

            /// <summary>
            /// Path of the remove icon, coloured by the same rule as the add icon.
            /// </summary>
            public string DecreaseValueIcon => GetMaterialDesignIconPath(MaterialDesignIconCategory.content, "remove", IsEnabled == true ? BrilaTor.Enums.eIconColor.white : BrilaTor.Enums.eIconColor.grey);
            #endregion
        }

        #endregion
    }
}
