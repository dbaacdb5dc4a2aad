/*
 * Implements a labeled slider paired with a numeric entry for editing one double. Each bindable
 * property forwards its value into a nested view model through its propertyChanged callback. The
 * nested view model is the binding context of the control's children and holds the slider bounds,
 * entry text, display label and translated texts. A user edit through the slider or entry goes
 * through the view model's Value setter, which clamps the number, records telemetry and writes the
 * control's Value bindable property. That property's callback then copies the number back into the
 * view model's fields and raises notifications on the main thread.
 */
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Models;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PropertySliderControl : StackLayout
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced; every propertyChanged callback
        /// below writes into it, so it has to exist before any page binding sets a property.
        /// </summary>
        public PropertySliderControlViewModel ViewModel { get; private set; }

        public PropertySliderControl()
        {
            // Must run before the loop below, because the children it walks are created from the
            // XAML here.
            InitializeComponent();

            // The control's content binds to this view model; the control keeps the page's context, so the page's
            // bindings on it (Value, IsVisible, ConfigurationVariable) read the page's view model.
            this.ViewModel = new PropertySliderControlViewModel(this);
            foreach (View child in Children)
                child.BindingContext = this.ViewModel;
        }

        public static readonly BindableProperty TitleFontSizeProperty =
            BindableProperty.Create(nameof(TitleFontSize), typeof(NamedSize), typeof(PropertySliderControl), NamedSize.Medium, propertyChanged: OnTitleFontSizeChanged);
        public NamedSize TitleFontSize
        {
            get => (NamedSize)GetValue(TitleFontSizeProperty);
            set => SetValue(TitleFontSizeProperty, value);
        }
        /// <summary>
        /// Only records the named size; the view model turns it into a point size and a top margin.
        /// </summary>
        private static void OnTitleFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PropertySliderControl)bindable;
            control.ViewModel.FontSizeName = (NamedSize)newValue;
        }

        public static readonly BindableProperty TranslationKeyProperty =
            BindableProperty.Create(nameof(TranslationKey), typeof(string), typeof(PropertySliderControl), propertyChanged: OnTranslationKeyChanged);
        public string TranslationKey
        {
            get => (string)GetValue(TranslationKeyProperty);
            set => SetValue(TranslationKeyProperty, value);
        }
        /// <summary>
        /// Derives six resource keys from one key: for "speed" they are "label.speed",
        /// "info.speed", "text.speed", "unit.speed", "unit.speedMin" and "unit.speedMax". The three
        /// unit texts fall back to an empty string when missing, which LabelValue reads as "no
        /// unit".
        /// </summary>
        private static void OnTranslationKeyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PropertySliderControl)bindable;
            var titleKey = "label." + (string)newValue;
            var infoKey = "info." + (string)newValue;
            var descriptionKey = "text." + (string)newValue;
            var unitKey = "unit." + (string)newValue;
            var unitMinKey = "unit." + (string)newValue + "Min";
            var unitMaxKey = "unit." + (string)newValue + "Max";
            control.ViewModel.Title = Translation.GetTranslation(titleKey, false);
            control.ViewModel.Description = Translation.GetTranslation(descriptionKey, false);
            // The flags come from HasTranslation rather than from the returned text, so a missing
            // entry leaves the flag false whatever GetTranslation returns.
            control.ViewModel.HasDescription = Translation.HasTranslation(descriptionKey);
            control.ViewModel.Information = Translation.GetTranslation(infoKey, false);
            control.ViewModel.HasInformation = Translation.HasTranslation(infoKey);
            control.ViewModel.Unit = Translation.HasTranslation(unitKey) ? Translation.GetTranslation(unitKey, false) : string.Empty;
            control.ViewModel.UnitMin = Translation.HasTranslation(unitMinKey) ? Translation.GetTranslation(unitMinKey, false) : string.Empty;
            control.ViewModel.UnitMax = Translation.HasTranslation(unitMaxKey) ? Translation.GetTranslation(unitMaxKey, false) : string.Empty;
        }

        /// <summary>
        /// TwoWay, so when the view model writes this property after a user edit, the page's bound
        /// source receives the new number as well.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(PropertySliderControl), 0.0, BindingMode.TwoWay, propertyChanged: OnValueChanged);
        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
        /// <summary>
        /// BindableObject invokes this only when the stored number actually changes, so writing the
        /// same number again refreshes nothing in the view model.
        /// </summary>
        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PropertySliderControl)bindable;
            control.ViewModel.ValueProperty = (double)newValue;
        }

        public static readonly BindableProperty ValueMinimumProperty =
            BindableProperty.Create(nameof(ValueMinimum), typeof(double), typeof(PropertySliderControl), 0.0, BindingMode.TwoWay, propertyChanged: OnValueMinimumChanged);
        public double ValueMinimum
        {
            get => (double)GetValue(ValueMinimumProperty);
            set => SetValue(ValueMinimumProperty, value);
        }
        /// <summary>
        /// Besides setting the bound, this makes the minimum's text the entry placeholder, e.g. 0.5
        /// gives "0.5"; Placeholder writes the same field, so whichever of the two changes last
        /// wins.
        /// </summary>
        private static void OnValueMinimumChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PropertySliderControl)bindable;
            control.ViewModel.SliderValueMinimum = (double)newValue;
            control.ViewModel.EntryPlaceholder = newValue.ToString();
        }

        public static readonly BindableProperty ValueMaximumProperty =
            BindableProperty.Create(nameof(ValueMaximum), typeof(double), typeof(PropertySliderControl), 1.0, BindingMode.TwoWay, propertyChanged: OnValueMaximumChanged);
        public double ValueMaximum
        {
            get => (double)GetValue(ValueMaximumProperty);
            set => SetValue(ValueMaximumProperty, value);
        }
        private static void OnValueMaximumChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PropertySliderControl)bindable;
            // Only the bound changes here; the placeholder stays tied to the minimum.
            control.ViewModel.SliderValueMaximum = (double)newValue;
        }

        public static readonly BindableProperty ValueBaseProperty =
            BindableProperty.Create(nameof(ValueBase), typeof(double), typeof(PropertySliderControl), 0.0, BindingMode.TwoWay, propertyChanged: OnValueBaseChanged);
        public double ValueBase
        {
            get => (double)GetValue(ValueBaseProperty);
            set => SetValue(ValueBaseProperty, value);
        }
        private static void OnValueBaseChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PropertySliderControl)bindable;
            control.ViewModel.ValueBase = (double)newValue;
        }

        public static readonly BindableProperty ValueMultiplicatorProperty =
            BindableProperty.Create(nameof(ValueMultiplicator), typeof(double), typeof(PropertySliderControl), 0.0, BindingMode.TwoWay, propertyChanged: OnValueMultiplicatorChanged);
        /// <summary>
        /// Until a value is assigned, the view model keeps its own multiplier of 1.0, since the
        /// default declared here does not invoke the callback.
        /// </summary>
        public double ValueMultiplicator
        {
            get => (double)GetValue(ValueMultiplicatorProperty);
            set => SetValue(ValueMultiplicatorProperty, value);
        }
        private static void OnValueMultiplicatorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PropertySliderControl)bindable;
            control.ViewModel.ValueMultiplicator = (double)newValue;
        }

        public static readonly BindableProperty ValueLabelProperty =
            BindableProperty.Create(nameof(ValueLabel), typeof(string), typeof(PropertySliderControl), string.Empty, BindingMode.TwoWay, propertyChanged: OnValueLabelChanged);
        /// <summary>
        /// A non-empty text replaces the computed number in LabelValue except at a bound with a
        /// unit text; an empty one brings back the computed text.
        /// </summary>
        public string ValueLabel
        {
            get => (string)GetValue(ValueLabelProperty);
            set => SetValue(ValueLabelProperty, value);
        }
        private static void OnValueLabelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PropertySliderControl)bindable;
            control.ViewModel.LabelValue = (string)newValue;
        }

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(PropertySliderControl), "0", BindingMode.TwoWay, propertyChanged: OnPlaceholderChanged);
        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }
        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PropertySliderControl)bindable;
            control.ViewModel.EntryPlaceholder = (string)newValue;
        }

        public static readonly BindableProperty ConfigurationVariableProperty =
            BindableProperty.Create(nameof(ConfigurationVariable), typeof(ConfigurationVariableViewModel), typeof(PropertySliderControl), null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnConfigurationVariableChanged);
        public ConfigurationVariableViewModel ConfigurationVariable
        {
            get => (ConfigurationVariableViewModel)GetValue(ConfigurationVariableProperty);
            set => SetValue(ConfigurationVariableProperty, value);
        }
        private static void OnConfigurationVariableChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PropertySliderControl)bindable;
            control.ViewModel.ConfigurationVariable = (ConfigurationVariableViewModel)newValue;
        }

        /// <summary>
        /// When focus leaves an entry whose text is empty, that Entry's own placeholder text is put
        /// back, so the field is never left blank.
        /// </summary>
        private void EntryValue_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry && string.IsNullOrEmpty((sender as Entry).Text))
            {
                (sender as Entry).Text = (sender as Entry).Placeholder;
            }
        }

        /// <summary>
        /// Keeps raw backing fields so ValueProperty can update the number, the entry text and the
        /// slider position together and announce them in one batch.
        /// </summary>
        public class PropertySliderControlViewModel : BaseViewModel
        {
            public PropertySliderControl Control { get; private set; }
            private NamedSize fontSizeName = NamedSize.Medium;
            private double titleFontSize = 8;
            private bool hasDescription = false;
            private string description = string.Empty;
            private bool hasInformation = false;
            private string information = string.Empty;
            /// <summary>
            /// True only while the Value setter runs; Value, EntryValue and SliderValue return
            /// early while it is set, so an edit arriving during the write-back cannot start a
            /// second clamp and telemetry round.
            /// </summary>
            private bool valueProcessing = false;
            private double value = 0.0;
            private double valueMultiplicator = 1.0;
            private double valueBase = 0.0;
            private string entryValue = "0";
            /// <summary>
            /// Read from the application resources when the model is built, so Application.Current
            /// and the "LabelActive" entry must exist before any control is created.
            /// </summary>
            private Color entryTextColor = (Color)Application.Current.Resources["LabelActive"];
            private string entryPlaceholder = "0";
            private double sliderValueMinimum = 0.0;
            private double sliderValueMaximum = 1.0;
            private double sliderValue = 0.0;
            private string unit = string.Empty;
            private string unitMin = string.Empty;
            private string unitMax = string.Empty;
            private string labelValue = string.Empty;
            /// <summary>
            /// A default instance, so bindings on it have an object before the page supplies one.
            /// </summary>
            private ConfigurationVariableViewModel configurationVariable = new ConfigurationVariableViewModel(null, false);
            /// <summary>
            /// Matches the Medium margin that FontSizeName would set.
            /// </summary>
            private Thickness propertyMargin = new Thickness(0, 4, 0, 0);

            public PropertySliderControlViewModel(PropertySliderControl control)
            {
                Control = control;
                InformationButtonClicked = new Command(OnInformationButtonClicked);
                // The FontSizeName setter only runs once the page sets TitleFontSize, so the point
                // size for the default Medium is computed here.
                this.TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));
                // Sets the loaded flag held by the base class through its notifying setter.
                SetProperty(ref isLoaded, true);
                OnPropertyChanged(nameof(Title));
            }

            public ICommand InformationButtonClicked { get; private set; }
            /// <summary>
            /// Shows the application's default HUD, using the translated title as heading and the
            /// information text as message.
            /// </summary>
            private void OnInformationButtonClicked() => BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs { HudType = ShowHudEventArgs.eHudType.Default, Title = this.Title, Message = this.Information });

            public NamedSize FontSizeName
            {
                get
                {
                    return fontSizeName;
                }
                set
                {
                    SetProperty(ref fontSizeName, value);
                    this.TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));

                    // Medium gives a top margin of 4 and Large a top margin of 11; any other size
                    // keeps the previous margin.
                    if (FontSizeName == NamedSize.Medium)
                    {
                        this.PropertyMargin = new Thickness(0, 4, 0, 0);
                    }
                    else if (FontSizeName == NamedSize.Large)
                    {
                        this.PropertyMargin = new Thickness(0, 11, 0, 0);
                    }
                }
            }

            public double TitleFontSize
            {
                get
                {
                    return titleFontSize;
                }
                set
                {
                    SetProperty(ref titleFontSize, value);
                }
            }

            public string Description
            {
                get
                {
                    return description;
                }
                set
                {
                    SetProperty(ref description, value);
                }
            }

            public bool HasDescription
            {
                get
                {
                    return hasDescription;
                }
                set
                {
                    SetProperty(ref hasDescription, value);
                }
            }

            public string Information
            {
                get
                {
                    return information;
                }
                set
                {
                    SetProperty(ref information, value);
                }
            }

            public bool HasInformation
            {
                get
                {
                    return hasInformation;
                }
                set
                {
                    SetProperty(ref hasInformation, value);
                }
            }

            public double Value
            {
                get => value;
                // Never stores the number itself: it clamps the number, logs it and writes the
                // control's Value property, whose callback fills value, entryValue and sliderValue
                // through ValueProperty. With minimum 0 and maximum 1, an input of 1.5 becomes 1
                // and an input of -2 becomes 0.
                set
                {
                    if (valueProcessing)
                    {
                        return;
                    }

                    valueProcessing = true;

                    if (value < this.SliderValueMinimum)
                    {
                        value = this.SliderValueMinimum;
                    }
                    if (value > this.SliderValueMaximum)
                    {
                        value = this.SliderValueMaximum;
                    }

                    // Every edit that reaches this point records one entry with the title and the
                    // number after clamping.
                    var eventName = "controls.slider";
                    var properties = new Dictionary<string, string> { { "text", this.Title }, { "value", value.ToString() } };
                    Telemetry.CreateEntry(eventName, properties);

                    // When the number differs, OnValueChanged runs synchronously inside this call,
                    // so the fields are already updated when it returns; the TwoWay binding hands
                    // the number to the page too.
                    Control.SetValue(PropertySliderControl.ValueProperty, value);
                    this.EntryTextColor = (Color)Application.Current.Resources["TextActive"];

                    valueProcessing = false;
                }
            }

            public double ValueProperty
            {
                // Write-only entry point used by OnValueChanged. The fields are written directly
                // so the new number is readable at once. The notifications, including the derived
                // LabelValue, are posted to the main thread, so a change the page makes from
                // another thread still reaches the bound views from the main thread.
                set
                {
                    this.value = value;
                    this.entryValue = value.ToString();
                    this.sliderValue = value;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.EntryTextColor = (Color)Application.Current.Resources["TextActive"];
                        OnPropertyChanged(nameof(Value));
                        OnPropertyChanged(nameof(EntryValue));
                        OnPropertyChanged(nameof(SliderValue));
                        OnPropertyChanged(nameof(LabelValue));
                    });
                }
            }

            public double ValueBase
            {
                get
                {
                    return valueBase;
                }
                set
                {
                    SetProperty(ref valueBase, value);
                    // LabelValue is derived from ValueBase and ValueMultiplicator, so it is
                    // re-announced with each of them.
                    OnPropertyChanged(nameof(LabelValue));
                }
            }

            public double ValueMultiplicator
            {
                get
                {
                    return valueMultiplicator;
                }
                set
                {
                    SetProperty(ref valueMultiplicator, value);
                    OnPropertyChanged(nameof(LabelValue));
                }
            }

            public string EntryValue
            {
                get => entryValue;
                // Text that parses in the current culture and lies inside the inclusive bounds
                // goes through Value and returns, and the field is then refreshed by the
                // write-back. Anything else is kept as typed and shown in red without changing the
                // number: with bounds 0 to 10, "10" is accepted, while "12" and "abc" both turn
                // red.
                set
                {
                    if (valueProcessing)
                    {
                        return;
                    }

                    if (double.TryParse(value, out double valueProcessed))
                    {
                        // The colour is reset first; a parsed number outside the bounds falls
                        // through and turns red below.
                        this.EntryTextColor = (Color)Application.Current.Resources["LabelActive"];
                        if (valueProcessed >= this.SliderValueMinimum && valueProcessed <= this.SliderValueMaximum)
                        {
                            this.Value = valueProcessed;
                            return;
                        }
                    }

                    SetProperty(ref entryValue, value);
                    this.EntryTextColor = Color.Red;
                }
            }

            public Color EntryTextColor
            {
                get
                {
                    return entryTextColor;
                }
                set
                {
                    SetProperty(ref entryTextColor, value);
                }
            }

            public string EntryPlaceholder
            {
                get
                {
                    return entryPlaceholder;
                }
                set
                {
                    SetProperty(ref entryPlaceholder, value);
                }
            }

            public double SliderValueMinimum
            {
                get
                {
                    return sliderValueMinimum;
                }
                // The maximum is moved first so the raised Value is not clamped by the old
                // maximum. With minimum 0, maximum 1 and value 0.5, setting 2 gives maximum 2.1,
                // then value 2, and finally minimum 2.
                set
                {
                    if (this.SliderValueMaximum <= value)
                    {
                        this.SliderValueMaximum = value + 0.1;
                    }
                    if (this.Value < value)
                    {
                        this.Value = value;
                    }
                    SetProperty(ref sliderValueMinimum, value);
                }
            }

            public double SliderValueMaximum
            {
                get
                {
                    return sliderValueMaximum;
                }
                // This mirrors the minimum's setter. With minimum 0, maximum 1 and value 0,
                // setting -1 moves the minimum to -1.1, lowers the value to -1, then stores the
                // maximum -1.
                set
                {
                    if (this.SliderValueMinimum >= value)
                    {
                        this.SliderValueMinimum = value - 0.1;
                    }
                    if (this.Value > value)
                    {
                        this.Value = value;
                    }
                    SetProperty(ref sliderValueMaximum, value);
                }
            }

            public double SliderValue
            {
                get
                {
                    // Returns the field that ValueProperty fills; this setter never writes it
                    // directly.
                    return sliderValue;
                }
                set
                {
                    if (valueProcessing)
                    {
                        return;
                    }

                    // Slider movements take the same path as entry input, so they are clamped and
                    // logged the same way.
                    Value = value;
                }
            }

            public string Unit
            {
                get
                {
                    return unit;
                }
                set
                {
                    SetProperty(ref unit, value);
                    // The unit texts feed LabelValue, so it is re-announced with each of them.
                    OnPropertyChanged(nameof(LabelValue));
                }
            }

            public string UnitMin
            {
                get
                {
                    return unitMin;
                }
                set
                {
                    SetProperty(ref unitMin, value);
                    OnPropertyChanged(nameof(LabelValue));
                }
            }

            public string UnitMax
            {
                get
                {
                    return unitMax;
                }
                set
                {
                    SetProperty(ref unitMax, value);
                    OnPropertyChanged(nameof(LabelValue));
                }
            }

            /// <summary>
            /// Precedence: the UnitMin text at the minimum, then the UnitMax text at the maximum
            /// (both only when ValueBase is 0), then a non-empty override, and otherwise ValueBase
            /// + Value × ValueMultiplicator. With base 10, multiplier 2, value 0.5 and Unit "{0}
            /// %", the label reads "11 %".
            /// </summary>
            public string LabelValue
            {
                get
                {
                    if (this.Value == this.SliderValueMinimum && !string.IsNullOrEmpty(this.UnitMin) && this.ValueBase == 0.0)
                    {
                        return this.UnitMin;
                    }
                    if (this.Value == this.SliderValueMaximum && !string.IsNullOrEmpty(this.UnitMax) && this.ValueBase == 0.0)
                    {
                        return this.UnitMax;
                    }
                    if (string.IsNullOrEmpty(this.labelValue))
                    {
                        if (string.IsNullOrEmpty(this.Unit))
                        {
                            // Without a unit, the computed number is formatted with the current
                            // culture.
                            return string.Format("{0}", this.ValueBase + (this.Value * this.ValueMultiplicator));
                        }
                        // Unit is used as a composite format string, so its braces must be valid;
                        // a unit without "{0}" is shown as plain text without the number.
                        return string.Format(this.Unit, this.ValueBase + (this.Value * this.ValueMultiplicator));
                    }
                    else
                    {
                        return this.labelValue;
                    }
                }
                set
                {
                    SetProperty(ref labelValue, value);
                }
            }

            public ConfigurationVariableViewModel ConfigurationVariable
            {
                set
                {
                    // Forwarded from the control's OneWay property; the view model only passes it
                    // on to its bindings.
                    SetProperty(ref configurationVariable, value);
                }

                get
                {
                    return configurationVariable;
                }
            }

            public Thickness PropertyMargin
            {
                get
                {
                    return propertyMargin;
                }
                set
                {
                    // Written by FontSizeName whenever the size is Medium or Large.
                    SetProperty(ref propertyMargin, value);
                }
            }

        }

    }
}
