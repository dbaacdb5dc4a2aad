/*
 * A labelled text-entry control. Its page-facing bindable properties each pass their value,
 * through a static change callback, into a nested view model, and the control's children are bound
 * to that view model. A translation key fills the title, description, information text and
 * placeholder from translation lookups. Text typed into the entry goes to TextValue. It is
 * committed back to the bound Value by the save command when HasSaveButton is set, and otherwise
 * by a 300 ms periodic timer. A commit writes the control's Value bindable property, whose change
 * callback then updates the view model's committed value, so both directions meet on one path.
 */
using BrilaTor;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Layouts;
using PriteDor.ViewModels;
using System;
using System.Threading;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrilaTor.Models.Decoders.ConfigurationVariable;
using Command = Xamarin.Forms.Command;

namespace PriteDor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PropertyTextControl : StackLayout
    {
        /// <summary>
        /// Holds the state the control's children bind to. It keeps two strings: value, the
        /// committed text that mirrors the control's Value, and textValue, the text being edited.
        /// The save icon compares the two.
        /// </summary>
        public class PropertyTextControlViewModel : BaseViewModel
        {
            public PropertyTextControl Control { get; private set; }

            private NamedSize fontSizeName = NamedSize.Medium;
            /// <summary>
            /// Replaced in the constructor by the platform size for FontSizeName, so 8 only holds
            /// before construction finishes.
            /// </summary>
            private double titleFontSize = 8;
            private string description = string.Empty;
            private string information = string.Empty;
            private bool hasDescription = false;
            private bool hasInformation = false;
            private Keyboard keyboard = Keyboard.Text;

            private string value = string.Empty;
            /// <summary>
            /// Created by the first edit made without a save button, and disposed and set to null
            /// by its own callback once it commits, so the next edit creates a new one.
            /// </summary>
            private Timer automaticWriteTimer;
            /// <summary>
            /// One status object lives as long as the view model and is passed as the state to each
            /// timer in turn. Every edit calls Reset on it.
            /// </summary>
            private AutomaticWriteTimerStatus automaticWriteTimerStatus = new AutomaticWriteTimerStatus();
            private string textValue = string.Empty;
            private string textPlaceholder = string.Empty;
            /// <summary>
            /// Starts as a new instance built from null and false rather than null. The control's
            /// ConfigurationVariable callback replaces it, passing on null if the binding supplies
            /// null.
            /// </summary>
            private ConfigurationVariableViewModel configurationVariable = new ConfigurationVariableViewModel(null, false);
            
            private Thickness propertyMargin = new Thickness(0, 10, 0, 0);
            /// <summary>
            /// Matches the default of MaxLengthProperty, since that property's callback only runs
            /// when the value changes.
            /// </summary>
            private int maxLength = 255;
            
            private bool isEnabled = true;
            
            /// <summary>
            /// Needs the owning control because Value writes go back through Control's
            /// ValueProperty.
            /// </summary>
            public PropertyTextControlViewModel(PropertyTextControl control) : base()
            {
                Control = control;
                
                InformationButtonClicked = new Command(OnInformationButtonClicked);

                // Computed here because the FontSizeName setter, which does the same, only runs
                // when the control's TitleFontSize changes away from its default.
                TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));
                
                SaveButtonCommand = new Command(OnSaveButtonCommand);

                this.SetProperty(ref isLoaded, true);
                OnPropertyChanged(nameof(Title));
            }

            public ICommand InformationButtonClicked { get; private set; }

            /// <summary>
            /// Shows a default HUD titled with this control's translated Title and carrying the
            /// Information text as its message.
            /// </summary>
            private void OnInformationButtonClicked()
            {
                BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs()
                {
                    HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Default,
                    Title = Title,
                    Message = Information
                });
            }

            public NamedSize FontSizeName
            {
                get => fontSizeName; 
                set
                {
                    // Medium gives a top margin of 10 and Large one of 17. Any other size keeps
                    // the previous margin, so going from Large to Small leaves 17.
                    this.SetProperty(ref fontSizeName, value);

                    TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));
                    
                    if(FontSizeName == NamedSize.Medium) { PropertyMargin = new Thickness(0, 10, 0, 0); }
                    else if(FontSizeName == NamedSize.Large) { PropertyMargin = new Thickness(0, 17, 0, 0); }
                }
            }

            public double TitleFontSize
            {
                get => titleFontSize; 
                set => this.SetProperty(ref titleFontSize, value);
            }
            
            public string Description
            {
                get => description;
                set => this.SetProperty(ref description, value);
            }

            public bool HasDescription
            {
                get => hasDescription;
                set => this.SetProperty(ref hasDescription, value);
            }
            
            public string Information
            {
                get => information;
                set => this.SetProperty(ref information, value);
            }

            public bool HasInformation
            {
                get => hasInformation;
                set => this.SetProperty(ref hasInformation, value);
            }

            public Keyboard Keyboard
            {
                get => keyboard; 
                set => this.SetProperty(ref keyboard, value);
            }

            /// <summary>
            /// The getter returns the field that ValueProperty writes. The setter does not write
            /// that field itself; it sets the control's bindable ValueProperty, whose callback
            /// OnValueChanged writes it back through ValueProperty. If the bindable already holds
            /// an equal string, no callback runs and the field, already equal, stays as it is.
            /// </summary>
            public string Value
            {
                get => value;
                set
                {
                    Control.SetValue(PropertyTextControl.ValueProperty, value);
                    // Set without SetProperty, so TextValue is announced even when the text did
                    // not change.
                    textValue = value;
                    OnPropertyChanged(nameof(TextValue));
                    OnPropertyChanged(nameof(SaveButtonIcon));
                }
            }

            /// <summary>
            /// Write-only entry point used by the control's OnValueChanged. Because it also sets
            /// textValue, any outside change to the bound value replaces text that was edited but
            /// not yet committed.
            /// </summary>
            public string ValueProperty
            {
                set
                {
                    this.value = value;
                    textValue = value;
                    // Notifications are raised on the main thread, whichever thread set the bound
                    // value.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged(nameof(Value));
                        OnPropertyChanged(nameof(TextValue));
                        OnPropertyChanged(nameof(SaveButtonIcon));
                    });
                    
                }
            }

            public string TextValue
            {
                get => textValue; 
                set
                {
                    // Without a save button, each edit calls Reset on the shared status, and
                    // creates a timer if none exists, with a 300 ms due time and period. The
                    // callback runs on a pool thread every 300 ms and does nothing until the
                    // status reports WriteNext, so it may tick several times before it commits.
                    if (!HasSaveButton)
                    {
                        automaticWriteTimerStatus.Reset();
                        
                        if (automaticWriteTimer == null)
                        {
                            automaticWriteTimer = new Timer(state =>
                            {
                                if ((state as AutomaticWriteTimerStatus).WriteNext)
                                {
                                    try
                                    {
                                        // The timer disposes and clears itself before its write, so
                                        // an edit made during the write starts a fresh one.
                                        automaticWriteTimer.Dispose();
                                        automaticWriteTimer = null;
                                    }
                                    catch (Exception) { }

                                    // Reads TextValue when it runs, not when the timer was made,
                                    // so the latest typed text is committed, on the main thread
                                    // as the bound Entry needs.
                                    Device.BeginInvokeOnMainThread(() => Value = TextValue);
                                }
                            }, automaticWriteTimerStatus, 300, 300);
                        }
                    }
                    
                    // The new text is stored after the timer setup. The timer reads TextValue only
                    // at commit time, so it still commits this text or any later edit.
                    this.SetProperty(ref textValue, value);
                    // Announced because new text may now differ from, or match, the committed
                    // Value.
                    OnPropertyChanged(nameof(SaveButtonIcon));
                }
            }

            public string TextPlaceholder
            {
                get => textPlaceholder; 
                set => this.SetProperty(ref textPlaceholder, value);
            }

            public ConfigurationVariableViewModel ConfigurationVariable
            {
                get => configurationVariable; 
                set => this.SetProperty(ref configurationVariable, value);
            }
            
            public Thickness PropertyMargin
            {
                get => propertyMargin; 
                set => this.SetProperty(ref propertyMargin, value);
            }

            public int MaxLength
            {
                get => maxLength; 
                set => this.SetProperty(ref maxLength, value);
            }

            public bool IsEnabled
            {
                get => isEnabled; 
                set
                {
                    // IsReadOnly is derived and has no setter, so its change notice is raised here
                    // and posted to the main thread.
                    this.SetProperty(ref isEnabled, value);
                    
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged(nameof(IsReadOnly));
                    });
                }
            }

            public bool IsReadOnly => !IsEnabled;

            /// <summary>
            /// With the default false, edits are committed by the timer. When true, edits wait for
            /// SaveButtonCommand and the timer is never started.
            /// </summary>
            private bool hasSaveButton = false;

            public bool HasSaveButton
            {
                get => hasSaveButton; 
                set => this.SetProperty(ref hasSaveButton, value);
            }

            public ICommand SaveButtonCommand { get; private set; }

            private void OnSaveButtonCommand()
            {
                // Has no effect without a save button, so the command does nothing in timer mode.
                // Writing Value goes through the control's bindable property and so reaches the
                // page's binding.
                if (HasSaveButton)
                {
                    Value = TextValue;
                    OnPropertyChanged(nameof(SaveButtonIcon));
                }
            }

            /// <summary>
            /// Red while the edited text differs from the committed Value, Dark once they match. A
            /// null Value (a null bound source) matches only null text.
            /// </summary>
            public string SaveButtonIcon
            {
                // string.Equals compares ordinally. For example, Value "abc" with TextValue "abd"
                // gives the red icon; after a commit both are "abd" and the black icon returns.
                get => MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.content, "save",
                    string.Equals(Value, TextValue) ? BrilaTor.Enums.eIconColor.black : BrilaTor.Enums.eIconColor.red);
            }
        }
        
        /// <summary>
        /// Created in the constructor. Every static change callback below reaches the view model
        /// through it.
        /// </summary>
        public PropertyTextControlViewModel ViewModel {get; private set; }

        public PropertyTextControl()
        {
            // Must run first so that Children holds the views declared in the XAML.
            InitializeComponent();
            
            // The control's content binds to this view model; the control keeps the page's context, so the page's
            // bindings on it (Value, IsVisible, ConfigurationVariable) read the page's view model.
            ViewModel = new PropertyTextControlViewModel(this);
            // Only direct children get the view model here. Their descendants inherit it through
            // Xamarin.Forms binding-context inheritance.
            foreach (View child in Children)
                child.BindingContext = ViewModel;
        }

        /// <summary>
        /// Takes a NamedSize, not a number. OnTitleFontSizeChanged hands it to the view model,
        /// which turns it into a point size and a top margin.
        /// </summary>
        public static readonly BindableProperty TitleFontSizeProperty =
            BindableProperty.Create(
                propertyName: nameof(TitleFontSize),
                returnType: typeof(NamedSize),
                declaringType: typeof(PropertyTextControl),
                defaultValue: NamedSize.Medium,
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnTitleFontSizeChanged);

        public NamedSize TitleFontSize
        {
            get => (NamedSize)GetValue(TitleFontSizeProperty);
            set => SetValue(TitleFontSizeProperty, value);
        }

        private static void OnTitleFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyTextControl)bindable).ViewModel.FontSizeName = (NamedSize)newValue;
        }

        /// <summary>
        /// Defaults to true, matching the view model's starting isEnabled, because the callback
        /// only runs on a change.
        /// </summary>
        public static readonly BindableProperty IsEnabledProperty =
            BindableProperty.Create(
                propertyName: nameof(IsEnabled),
                returnType: typeof(bool),
                declaringType: typeof(PropertyTextControl),
                defaultValue: true,
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnIsEnabledChanged);

        private static void OnIsEnabledChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyTextControl)bindable).ViewModel.IsEnabled = (bool)newValue;
        }

        /// <summary>
        /// Each change starts four lookups built from the key with fixed prefixes.
        /// </summary>
        public static readonly BindableProperty TranslationKeyProperty =
            BindableProperty.Create(
                propertyName: nameof(TranslationKey),
                returnType: typeof(string),
                declaringType: typeof(PropertyTextControl),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnTranslationKeyChanged);

        public string TranslationKey
        {
            get => (string) GetValue(TranslationKeyProperty);
            set => SetValue(TranslationKeyProperty, value);
        }

        private static void OnTranslationKeyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            {
                // With the key name, the lookups are label.name, info.name, text.name and
                // placeholder.name. A null key gives "label." and so on, because interpolating
                // null yields nothing.
                var titleTranslationKey = $"label.{((string) newValue)}";
                var informationTranslationKey = $"info.{((string) newValue)}";
                var descriptionTranslationKey = $"text.{((string) newValue)}";
                var placeholderTranslationKey = $"placeholder.{((string) newValue)}";
                
                ((PropertyTextControl) bindable).ViewModel.Title = Translation.GetTranslation(titleTranslationKey);
                ((PropertyTextControl) bindable).ViewModel.Description = Translation.GetTranslation(descriptionTranslationKey);
                ((PropertyTextControl) bindable).ViewModel.HasDescription = Translation.HasTranslation(descriptionTranslationKey);
                ((PropertyTextControl) bindable).ViewModel.Information = Translation.GetTranslation(informationTranslationKey);
                ((PropertyTextControl) bindable).ViewModel.HasInformation = Translation.HasTranslation(informationTranslationKey);
                
                // The translated placeholder applies only while Placeholder is empty. Together
                // with OnPlaceholderChanged, this means an explicit Placeholder wins whichever of
                // the two properties is set first.
                if (string.IsNullOrEmpty(((PropertyTextControl) bindable).Placeholder)) 
                    ((PropertyTextControl) bindable).ViewModel.TextPlaceholder = Translation.HasTranslation(placeholderTranslationKey) ? Translation.GetTranslation(placeholderTranslationKey) : string.Empty;
            }
        }

        /// <summary>
        /// Default 255 matches the view model's starting maxLength, because the callback only runs
        /// when the value changes.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = 
            BindableProperty.Create(
                propertyName: nameof(MaxLength),
                returnType: typeof(int),
                declaringType: typeof(PropertyTextControl),
                defaultValue: 255,
                defaultBindingMode: BindingMode.TwoWay,
                validateValue: null,
                propertyChanged: OnMaxLengthChanged);

        public int MaxLength
        {
            get => (int) GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        private static void OnMaxLengthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyTextControl) bindable).ViewModel.MaxLength = (int) newValue;
        }

        /// <summary>
        /// TwoWay so that commits made through the view model's Value setter reach the page's bound
        /// source. A null from the source is passed on as null.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(
                propertyName: nameof(Value),
                returnType: typeof(string),
                declaringType: typeof(PropertyTextControl),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.TwoWay,
                validateValue: null,
                propertyChanged: OnValueChanged);

        public string Value
        {
            get => (string) GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Both page changes and commits land here, since a commit writes this same property.
        /// </summary>
        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            {
                ((PropertyTextControl) bindable).ViewModel.ValueProperty = (string) newValue;
            }
        }

        /// <summary>
        /// Defaults to false, so a control without this setting commits its edits through the
        /// timer.
        /// </summary>
        public static readonly BindableProperty HasSaveButtonProperty =
            BindableProperty.Create(
                propertyName: nameof(HasSaveButton),
                returnType: typeof(bool),
                declaringType: typeof(PropertyTextControl),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay,
                validateValue: null,
                propertyChanged: OnHasSaveButtonChanged);

        public bool HasSaveButton
        {
            get => (bool)GetValue(HasSaveButtonProperty);
            set => SetValue(HasSaveButtonProperty, value);
        }

        /// <summary>
        /// Read at each TextValue edit, so switching it takes effect from the next edit. A timer
        /// already running still commits.
        /// </summary>
        private static void OnHasSaveButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyTextControl) bindable).ViewModel.HasSaveButton = (bool)newValue;
        }

        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(
                propertyName: nameof(Keyboard),
                returnType: typeof(Keyboard),
                declaringType: typeof(PropertyTextControl),
                defaultValue: Keyboard.Text,
                defaultBindingMode: BindingMode.TwoWay,
                validateValue: null,
                propertyChanged: OnKeyboardChanged);

        public Keyboard Keyboard
        {
            get => (Keyboard) GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        /// <summary>
        /// Forwarded unchanged for the entry to bind to.
        /// </summary>
        private static void OnKeyboardChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyTextControl) bindable).ViewModel.Keyboard = (Keyboard) newValue;
        }

        /// <summary>
        /// Defaults to null, while the view model starts with its own instance until this property
        /// first changes.
        /// </summary>
        public static readonly BindableProperty ConfigurationVariableProperty =
            BindableProperty.Create(
                propertyName: nameof(ConfigurationVariable),
                returnType: typeof(ConfigurationVariableViewModel),
                declaringType: typeof(PropertyTextControl),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnConfigurationVariableChanged);

        public ConfigurationVariableViewModel ConfigurationVariable
        {
            get => (ConfigurationVariableViewModel) GetValue(ConfigurationVariableProperty);
            set => SetValue(ConfigurationVariableProperty, value);
        }

        private static void OnConfigurationVariableChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PropertyTextControl) bindable).ViewModel.ConfigurationVariable = (ConfigurationVariableViewModel) newValue;
        }

        /// <summary>
        /// Defaults to empty, so OnPlaceholderChanged does not run until a page sets a value. Until
        /// then the placeholder comes only from OnTranslationKeyChanged.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty = 
            BindableProperty.Create(
                propertyName: nameof(Placeholder), 
                returnType: typeof(string), 
                declaringType: typeof(PropertyTextControl), 
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnPlaceholderChanged);

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // An empty or null Placeholder falls back to the translation for placeholder plus the
            // current TranslationKey, or to empty when none exists. For example, clearing
            // Placeholder while the key is name shows the translation of placeholder.name.
            if (string.IsNullOrEmpty((string)newValue))
            {
                var placeholderTranslationKey = $"placeholder.{((PropertyTextControl) bindable).TranslationKey}";
                
                ((PropertyTextControl) bindable).ViewModel.TextPlaceholder = Translation.HasTranslation(placeholderTranslationKey) ? Translation.GetTranslation(placeholderTranslationKey) : string.Empty;
            }
            else
            {
                ((PropertyTextControl) bindable).ViewModel.TextPlaceholder = (string) newValue;
            }
        }
    }
}
