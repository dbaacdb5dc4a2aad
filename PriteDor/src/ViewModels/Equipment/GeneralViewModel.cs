/*
 * Exposes the lighting-effect settings of an equipment object as bindable properties, along with
 * servo, input and expander state. The object can be of any kind. Every feature property tests
 * CurrentObject against a feature interface. When the interface is missing, it returns a neutral
 * default (0, 1, 1.0, false, or a ConfigurationVariableViewModel built with a null cv), so one
 * view model serves every equipment kind. The value setters write to the model only once IsLoaded
 * is true, and they raise change notification whether or not they wrote. Setting IsLoaded to true
 * collapses two sections, refreshes two visibility properties and attaches a handler that turns
 * model property names into view-model property names.
 */
using System.ComponentModel;
using System.Collections.Generic;

using BrilaTor.Enums;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;


namespace PriteDor.ViewModels.Equipment
{
    public partial class GeneralViewModel : BaseViewModel
    {
        /// <summary>
        /// Takes the equipment object by reference and builds the page title. The title joins two
        /// translated keys with " - ", so translations "Equipment" and "General" give "Equipment -
        /// General".
        /// </summary>
        public GeneralViewModel
        (
            object currentObject
        )
        {
            // The setter is private and this is the only assignment here, so every property below
            // reads this same object for the life of the view model.
            this.CurrentObject = currentObject;

            this.Title = string.Format
            (
                "{0} - {1}",
                Translation.GetTranslation(key: "title.equipment"),
                Translation.GetTranslation(key: "title.general")
            );
        }

        /// <summary>
        /// Overrides the base flag so that the transition to loaded also wires up the model.
        /// Assigning false only updates the base value.
        /// </summary>
        public override bool IsLoaded
        {
            get => base.IsLoaded;
            set
            {
                base.IsLoaded = value;

                // Everything below runs on each assignment of true, not only the first one.
                if (value == true)
                {
                    // Both backing fields start as true, so these assignments turn both sections
                    // from open to collapsed when the page loads.
                    this.IsConnectorConfigurationExpanded = false;
                    this.IsSusiAlternativeUsageExpanded = false;

                    // Re-raised so that bindings evaluated before loading read these two values
                    // again from the model.
                    this.OnPropertyChanged(propertyName: nameof(this.IsCouplingExpandedVisible));
                    this.OnPropertyChanged(propertyName: nameof(this.IsFireboxesFlickerVisible));

                    // The handler is attached only when the model implements
                    // INotifyPropertyChanged; otherwise model changes never reach the dependent
                    // view-model properties. A new anonymous handler is attached on every
                    // assignment of true.
                    if (this.CurrentObject is INotifyPropertyChanged)
                    {
                        (this.CurrentObject as INotifyPropertyChanged).PropertyChanged += (sender, e) =>
                        {
                            // Matches the model's property names as string literals, because they
                            // belong to the model type and not to this class. Any name not listed
                            // falls to the default case and raises nothing. Renaming a model
                            // property without updating its literal here silently stops the
                            // refresh.
                            switch (e.PropertyName)
                            {
                                // Servo 1
                                case "HasServo1":
                                    // The model's availability flag for servo 1 drives the view's
                                    // visibility property for that servo.
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo1Visible));
                                    break;

                                // The model's "…Enabled" flag is relayed under the view-model name
                                // without the "Enabled" suffix.
                                case "IsServo1ValueByConnectorStateEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo1ValueByConnectorState));
                                    break;

                                // The names differ between the two sides: the model says
                                // RailComConsumption, the view model says Consumption.
                                case "IsServo1ValueByRailComConsumptionEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo1ValueByConsumption));
                                    break;

                                // The model's DccAnalogChannel flag is relayed as the view model's
                                // DccAnalogFunction property.
                                case "IsServo1ValueByDccAnalogChannelEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo1ValueByDccAnalogFunction));
                                    break;

                                // Servo 2
                                case "HasServo2":
                                    // Servos 2 to 4 repeat the servo 1 mapping, each relaying its
                                    // own four model flags.
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo2Visible));
                                    break;

                                case "IsServo2ValueByConnectorStateEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo2ValueByConnectorState));
                                    break;

                                case "IsServo2ValueByRailComConsumptionEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo2ValueByConsumption));
                                    break;

                                case "IsServo2ValueByDccAnalogChannelEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo2ValueByDccAnalogFunction));
                                    break;

                                // Servo 3
                                case "HasServo3":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo3Visible));
                                    break;

                                case "IsServo3ValueByConnectorStateEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo3ValueByConnectorState));
                                    break;

                                case "IsServo3ValueByRailComConsumptionEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo3ValueByConsumption));
                                    break;

                                case "IsServo3ValueByDccAnalogChannelEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo3ValueByDccAnalogFunction));
                                    break;

                                // Servo 4
                                case "HasServo4":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo4Visible));
                                    break;

                                case "IsServo4ValueByConnectorStateEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo4ValueByConnectorState));
                                    break;

                                case "IsServo4ValueByRailComConsumptionEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo4ValueByConsumption));
                                    break;

                                case "IsServo4ValueByDccAnalogChannelEnabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.IsServo4ValueByDccAnalogFunction));
                                    break;

                                // Input 1
                                case "HasFunctionKeyEventTrigger1":
                                // The availability flag and the enabled flag both fall through to
                                // the same block. Either change refreshes the flag, the key list
                                // and the selected key together.
                                case "IsFunctionKeyEventTrigger1Enabled":
                                    this.OnPropertyChanged(propertyName: nameof(this.HasFunctionKeyEventTrigger1));
                                    this.OnPropertyChanged(propertyName: nameof(this.FunctionKeyEventTrigger1FunctionKeys));
                                    this.OnPropertyChanged(propertyName: nameof(this.FunctionKeyEventTrigger1FunctionKey));
                                    break;

                                // The model property has no input number, but the view-model
                                // property it refreshes is the one for input 1.
                                case "HasConnectorInputTriggerTimeout":
                                    this.OnPropertyChanged(propertyName: nameof(this.HasConnectorInput1TriggerTimeout));
                                    break;

                                default:
                                    break;
                            }
                        };
                    }
                }
            }
        }
        /// <summary>
        /// The model being edited. It is typed as object so that any equipment kind can be passed
        /// in, and each feature is reached through an interface test.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Backing fields for expander states. They are UI-only and never written to the model, and
        /// they start collapsed (false) unless initialised otherwise.
        /// </summary>
        private bool isBlinkGenerator1Expanded;
        private bool isBlinkGenerator2Expanded;
        private bool isBlinkGenerator3Expanded;
        private bool isBlinkGenerator4Expanded;
        private bool isFadeEffectExpanded;

        private bool isEnergySavingLampEffectExpanded;

        private bool isNeonLightEffectExpanded;

        private bool isFireboxesFlickerExpanded;

        private bool isCouplingExpanded;

        private bool isSmokeUnitControlExpanded;

        /// <summary>
        /// Starts open, but becomes false when IsLoaded is set to true.
        /// </summary>
        private bool isSusiAlternativeUsageExpanded = true;

        private bool isServo1Expanded;
        /// <summary>
        /// Per-servo lookup tables from a function key to a display string, paired below with
        /// tables from a logical connector to a display string.
        /// </summary>
        private Dictionary<IFunctionKey, string> servo1MappedToFunctionKeySource;
        private Dictionary<eConnectorLogical, string> servo1ValueByConsumptionSource;

        private bool isServo2Expanded;
        private Dictionary<IFunctionKey, string> servo2MappedToFunctionKeySource;
        private Dictionary<eConnectorLogical, string> servo2ValueByConsumptionSource;

        private bool isServo3Expanded;
        private Dictionary<IFunctionKey, string> servo3MappedToFunctionKeySource;
        private Dictionary<eConnectorLogical, string> servo3ValueByConsumptionSource;

        private bool isServo4Expanded;
        private Dictionary<IFunctionKey, string> servo4MappedToFunctionKeySource;
        private Dictionary<eConnectorLogical, string> servo4ValueByConsumptionSource;

        private bool isServo5Expanded;
        private Dictionary<IFunctionKey, string> servo5MappedToFunctionKeySource;
        private Dictionary<eConnectorLogical, string> servo5ValueByConsumptionSource;

        private bool isServo6Expanded;
        private Dictionary<IFunctionKey, string> servo6MappedToFunctionKeySource;
        private Dictionary<eConnectorLogical, string> servo6ValueByConsumptionSource;

        private bool isBlinkGeneratorsExpanded;

        private bool isAutoOffExpanded;

        /// <summary>
        /// Starts open, but becomes false when IsLoaded is set to true.
        /// </summary>
        private bool isConnectorConfigurationExpanded = true;

        private bool hasConnectorInput1Expanded;
        /// <summary>
        /// Static, so a single value is shared by every instance of this class for the life of the
        /// process, not per page.
        /// </summary>
        private static bool hasConnectorInput1WarningShown;
        /// <summary>
        /// Maps byte keys to display strings for the function keys of event trigger 1.
        /// </summary>
        private Dictionary<byte, string> functionKeyEventTrigger1FunctionKeys;

        #region Blinkgenerator 1
        /// <summary>
        /// Only tracks whether the section is open in the view; it does not touch CurrentObject.
        /// </summary>
        public bool IsBlinkGenerator1Expanded
        {
            get => this.isBlinkGenerator1Expanded;
            set => base.SetProperty(ref this.isBlinkGenerator1Expanded, value);
        }

        /// <summary>
        /// False when the object lacks IBlinkGenerator1, and otherwise the model's own availability
        /// flag.
        /// </summary>
        public bool IsBlinkGenerator1Visible => this.CurrentObject is IBlinkGenerator1 ? (this.CurrentObject as IBlinkGenerator1).HasBlinkGenerator1 : false;

        /// <summary>
        /// Reads 0 when the object lacks IBlinkGenerator1.
        /// </summary>
        public uint BlinkGenerator1OnTime
        {
            get => (this.CurrentObject as IBlinkGenerator1) != null ? (this.CurrentObject as IBlinkGenerator1).BlinkGenerator1OnTime : 0u;
            set
            {
                // Before IsLoaded is true, values pushed from the view are dropped and the model
                // keeps its value.
                if (this.IsLoaded)
                {
                    // The value is cast to byte without a range check. In an unchecked context,
                    // 300 becomes 44 (300 − 256).
                    if (this.CurrentObject as IBlinkGenerator1 != null)
                    {
                        (this.CurrentObject as IBlinkGenerator1).BlinkGenerator1OnTime = (byte)value;
                    }
                }
                // Raised even when nothing was written, so the view reads the getter again and
                // shows the model's actual value after a dropped or truncated edit.
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Defaults to 1.0 when the interface is missing, unlike the time value, which defaults to
        /// 0.
        /// </summary>
        public double BlinkGenerator1OnTimeMultiplier => (this.CurrentObject as IBlinkGenerator1) != null ? (this.CurrentObject as IBlinkGenerator1).BlinkGenerator1OnTimeMultiplier : 1.0;

        /// <summary>
        /// Uses &amp;&amp; instead of the ternary form used above; the result is the same, false
        /// when the interface is missing.
        /// </summary>
        public bool HasBlinkGenerator1OffTime => this.CurrentObject is IBlinkGenerator1 && (this.CurrentObject as IBlinkGenerator1).HasBlinkGenerator1OffTime;

        public uint BlinkGenerator1OffTime
        {
            get => (this.CurrentObject as IBlinkGenerator1) != null ? (this.CurrentObject as IBlinkGenerator1).BlinkGenerator1OffTime : 0u;
            set
            {
                if (this.IsLoaded)
                {
                    if (this.CurrentObject as IBlinkGenerator1 != null)
                    {
                        (this.CurrentObject as IBlinkGenerator1).BlinkGenerator1OffTime = (byte)value;
                    }
                }
                this.OnPropertyChanged();
            }
        }
        public double BlinkGenerator1OffTimeMultiplier => (this.CurrentObject as IBlinkGenerator1) != null ? (this.CurrentObject as IBlinkGenerator1).BlinkGenerator1OffTimeMultiplier : 1.0;

        /// <summary>
        /// Builds a new ConfigurationVariableViewModel on every read. When the interface is
        /// missing, it still returns an instance, built with a null cv, so bindings never receive
        /// null.
        /// </summary>
        public ConfigurationVariableViewModel BlinkGenerator1OnTimeCv => (this.CurrentObject as IBlinkGenerator1) != null ?
            new ConfigurationVariableViewModel(cv: (this.CurrentObject as IBlinkGenerator1).BlinkGenerator1OnTimeCv, isName: false) :
            new ConfigurationVariableViewModel(cv: null, isName: false);

        public ConfigurationVariableViewModel BlinkGenerator1OffTimeCv => (this.CurrentObject as IBlinkGenerator1) != null ?
            new ConfigurationVariableViewModel(cv: (this.CurrentObject as IBlinkGenerator1).BlinkGenerator1OffTimeCv, isName: false) :
            new ConfigurationVariableViewModel(cv: null, isName: false);

        /// <summary>
        /// The maxima default to 1 when the interface is missing, while the time values default to
        /// 0.
        /// </summary>
        public uint BlinkGenerator1OnTimeMaximum => (this.CurrentObject as IBlinkGenerator1) != null ? (this.CurrentObject as IBlinkGenerator1).BlinkGenerator1OnTimeMaximum : 1;
        public uint BlinkGenerator1OffTimeMaximum => (this.CurrentObject as IBlinkGenerator1) != null ? (this.CurrentObject as IBlinkGenerator1).BlinkGenerator1OffTimeMaximum : 1;
        #endregion

        #region Blinkgenerator 2
        /// <summary>
        /// Blink generator 2 repeats the generator 1 pattern against IBlinkGenerator2.
        /// </summary>
        public bool IsBlinkGenerator2Expanded
        {
            get => this.isBlinkGenerator2Expanded;
            set => base.SetProperty(ref this.isBlinkGenerator2Expanded, value);
        }

        public bool IsBlinkGenerator2Visible => this.CurrentObject is IBlinkGenerator2 ? (this.CurrentObject as IBlinkGenerator2).HasBlinkGenerator2 : false;

        public uint BlinkGenerator2OnTime
        {
            get => (this.CurrentObject as IBlinkGenerator2) != null ? (this.CurrentObject as IBlinkGenerator2).BlinkGenerator2OnTime : 0u;
            set
            {
                if (this.IsLoaded)
                {
                    // As for generator 1, the write happens only after loading and is truncated to
                    // a byte.
                    if (this.CurrentObject as IBlinkGenerator2 != null)
                    {
                        (this.CurrentObject as IBlinkGenerator2).BlinkGenerator2OnTime = (byte)value;
                    }
                }
                this.OnPropertyChanged();
            }
        }
        public double BlinkGenerator2OnTimeMultiplier => (this.CurrentObject as IBlinkGenerator2) != null ? (this.CurrentObject as IBlinkGenerator2).BlinkGenerator2OnTimeMultiplier : 1.0;

        /// <summary>
        /// False when the object lacks IBlinkGenerator2.
        /// </summary>
        public bool HasBlinkGenerator2OffTime => this.CurrentObject is IBlinkGenerator2 && (this.CurrentObject as IBlinkGenerator2).HasBlinkGenerator2OffTime;

        public uint BlinkGenerator2OffTime
        {
            get => (this.CurrentObject as IBlinkGenerator2) != null ? (this.CurrentObject as IBlinkGenerator2).BlinkGenerator2OffTime : 0u;
            set
            {
                if (this.IsLoaded)
                {
                    if (this.CurrentObject as IBlinkGenerator2 != null)
                    {
                        (this.CurrentObject as IBlinkGenerator2).BlinkGenerator2OffTime = (byte)value;
                    }
                }
                this.OnPropertyChanged();
            }
        }
        public double BlinkGenerator2OffTimeMultiplier => (this.CurrentObject as IBlinkGenerator2) != null ? (this.CurrentObject as IBlinkGenerator2).BlinkGenerator2OffTimeMultiplier : 1.0;

        /// <summary>
        /// A fresh wrapper is built on each read; the cv is null when IBlinkGenerator2 is missing.
        /// </summary>
        public ConfigurationVariableViewModel BlinkGenerator2OnTimeCv => (this.CurrentObject as IBlinkGenerator2) != null ?
            new ConfigurationVariableViewModel(cv: (this.CurrentObject as IBlinkGenerator2).BlinkGenerator2OnTimeCv, isName: false) :
            new ConfigurationVariableViewModel(cv: null, isName: false);

        public ConfigurationVariableViewModel BlinkGenerator2OffTimeCv => (this.CurrentObject as IBlinkGenerator2) != null ?
            new ConfigurationVariableViewModel(cv: (this.CurrentObject as IBlinkGenerator2).BlinkGenerator2OffTimeCv, isName: false) :
            new ConfigurationVariableViewModel(cv: null, isName: false);

        /// <summary>
        /// Both maxima default to 1 when the interface is missing.
        /// </summary>
        public uint BlinkGenerator2OnTimeMaximum => (this.CurrentObject as IBlinkGenerator2) != null ? (this.CurrentObject as IBlinkGenerator2).BlinkGenerator2OnTimeMaximum : 1;
        public uint BlinkGenerator2OffTimeMaximum => (this.CurrentObject as IBlinkGenerator2) != null ? (this.CurrentObject as IBlinkGenerator2).BlinkGenerator2OffTimeMaximum : 1;

        #endregion

        #region Blinkgenerator 3
        /// <summary>
        /// Blink generator 3 repeats the same pattern against IBlinkGenerator3.
        /// </summary>
        public bool IsBlinkGenerator3Expanded
        {
            get => this.isBlinkGenerator3Expanded;
            set => base.SetProperty(ref this.isBlinkGenerator3Expanded, value);
        }

        public bool IsBlinkGenerator3Visible => this.CurrentObject is IBlinkGenerator3 ? (this.CurrentObject as IBlinkGenerator3).HasBlinkGenerator3 : false;

        public uint BlinkGenerator3OnTime
        {
            get => (this.CurrentObject as IBlinkGenerator3) != null ? (this.CurrentObject as IBlinkGenerator3).BlinkGenerator3OnTime : 0u;
            set
            {
                if (this.IsLoaded)
                {
                    // Writes only after loading; the byte cast truncates values above 255.
                    if (this.CurrentObject as IBlinkGenerator3 != null)
                    {
                        (this.CurrentObject as IBlinkGenerator3).BlinkGenerator3OnTime = (byte)value;
                    }
                }
                this.OnPropertyChanged();
            }
        }
        public double BlinkGenerator3OnTimeMultiplier => (this.CurrentObject as IBlinkGenerator3) != null ? (this.CurrentObject as IBlinkGenerator3).BlinkGenerator3OnTimeMultiplier : 1.0;

        public bool HasBlinkGenerator3OffTime => this.CurrentObject is IBlinkGenerator3 && (this.CurrentObject as IBlinkGenerator3).HasBlinkGenerator3OffTime;

        public uint BlinkGenerator3OffTime
        {
            get => (this.CurrentObject as IBlinkGenerator3) != null ? (this.CurrentObject as IBlinkGenerator3).BlinkGenerator3OffTime : 0u;
            set
            {
                if (this.IsLoaded)
                {
                    if (this.CurrentObject as IBlinkGenerator3 != null)
                    {
                        (this.CurrentObject as IBlinkGenerator3).BlinkGenerator3OffTime = (byte)value;
                    }
                }
                this.OnPropertyChanged();
            }
        }
        public double BlinkGenerator3OffTimeMultiplier => (this.CurrentObject as IBlinkGenerator3) != null ? (this.CurrentObject as IBlinkGenerator3).BlinkGenerator3OffTimeMultiplier : 1.0;

        public ConfigurationVariableViewModel BlinkGenerator3OnTimeCv => (this.CurrentObject as IBlinkGenerator3) != null ?
            new ConfigurationVariableViewModel(cv: (this.CurrentObject as IBlinkGenerator3).BlinkGenerator3OnTimeCv, isName: false) :
            new ConfigurationVariableViewModel(cv: null, isName: false);

        /// <summary>
        /// A new wrapper is built on each read, with a null cv when the interface is missing.
        /// </summary>
        public ConfigurationVariableViewModel BlinkGenerator3OffTimeCv => (this.CurrentObject as IBlinkGenerator3) != null ?
            new ConfigurationVariableViewModel(cv: (this.CurrentObject as IBlinkGenerator3).BlinkGenerator3OffTimeCv, isName: false) :
            new ConfigurationVariableViewModel(cv: null, isName: false);

        public uint BlinkGenerator3OnTimeMaximum => (this.CurrentObject as IBlinkGenerator3) != null ? (this.CurrentObject as IBlinkGenerator3).BlinkGenerator3OnTimeMaximum : 1;
        public uint BlinkGenerator3OffTimeMaximum => (this.CurrentObject as IBlinkGenerator3) != null ? (this.CurrentObject as IBlinkGenerator3).BlinkGenerator3OffTimeMaximum : 1;
        #endregion

        #region Blinkgenerator 4
        /// <summary>
        /// Blink generator 4 repeats the same pattern against IBlinkGenerator4.
        /// </summary>
        public bool IsBlinkGenerator4Expanded
        {
            get => this.isBlinkGenerator4Expanded;
            set => base.SetProperty(ref this.isBlinkGenerator4Expanded, value);
        }

        public bool IsBlinkGenerator4Visible => this.CurrentObject is IBlinkGenerator4 ? (this.CurrentObject as IBlinkGenerator4).HasBlinkGenerator4 : false;

        public uint BlinkGenerator4OnTime
        {
            get => (this.CurrentObject as IBlinkGenerator4) != null ? (this.CurrentObject as IBlinkGenerator4).BlinkGenerator4OnTime : 0u;
            set
            {
                if (this.IsLoaded)
                {
                    // Writes only after loading; the byte cast truncates values above 255.
                    if (this.CurrentObject as IBlinkGenerator4 != null)
                    {
                        (this.CurrentObject as IBlinkGenerator4).BlinkGenerator4OnTime = (byte)value;
                    }
                }
                this.OnPropertyChanged();
            }
        }
        public double BlinkGenerator4OnTimeMultiplier => (this.CurrentObject as IBlinkGenerator4) != null ? (this.CurrentObject as IBlinkGenerator4).BlinkGenerator4OnTimeMultiplier : 1.0;

        /// <summary>
        /// False when the object lacks IBlinkGenerator4.
        /// </summary>
        public bool HasBlinkGenerator4OffTime => this.CurrentObject is IBlinkGenerator4 && (this.CurrentObject as IBlinkGenerator4).HasBlinkGenerator4OffTime;

        public uint BlinkGenerator4OffTime
        {
            get => (this.CurrentObject as IBlinkGenerator4) != null ? (this.CurrentObject as IBlinkGenerator4).BlinkGenerator4OffTime : 0u;
            set
            {
                if (this.IsLoaded)
                {
                    if (this.CurrentObject as IBlinkGenerator4 != null)
                    {
                        (this.CurrentObject as IBlinkGenerator4).BlinkGenerator4OffTime = (byte)value;
                    }
                }
                this.OnPropertyChanged();
            }
        }
        public double BlinkGenerator4OffTimeMultiplier => (this.CurrentObject as IBlinkGenerator4) != null ? (this.CurrentObject as IBlinkGenerator4).BlinkGenerator4OffTimeMultiplier : 1.0;

        public ConfigurationVariableViewModel BlinkGenerator4OnTimeCv => (this.CurrentObject as IBlinkGenerator4) != null ?
            new ConfigurationVariableViewModel(cv: (this.CurrentObject as IBlinkGenerator4).BlinkGenerator4OnTimeCv, isName: false) :
            new ConfigurationVariableViewModel(cv: null, isName: false);

        public ConfigurationVariableViewModel BlinkGenerator4OffTimeCv => (this.CurrentObject as IBlinkGenerator4) != null ?
            new ConfigurationVariableViewModel(cv: (this.CurrentObject as IBlinkGenerator4).BlinkGenerator4OffTimeCv, isName: false) :
            new ConfigurationVariableViewModel(cv: null, isName: false);

        /// <summary>
        /// Both maxima default to 1 when the interface is missing.
        /// </summary>
        public uint BlinkGenerator4OnTimeMaximum => (this.CurrentObject as IBlinkGenerator4) != null ? (this.CurrentObject as IBlinkGenerator4).BlinkGenerator4OnTimeMaximum : 1;
        public uint BlinkGenerator4OffTimeMaximum => (this.CurrentObject as IBlinkGenerator4) != null ? (this.CurrentObject as IBlinkGenerator4).BlinkGenerator4OffTimeMaximum : 1;
        #endregion

        #region Fade effect
        public bool IsFadeEffectExpanded
        {
            get => this.isFadeEffectExpanded;
            set => base.SetProperty(ref this.isFadeEffectExpanded, value);
        }

        /// <summary>
        /// False when the object lacks IFade, and otherwise the model's fade-effect availability
        /// flag.
        /// </summary>
        public bool IsFadeEffectVisible => this.CurrentObject is IFade ? (this.CurrentObject as IFade).HasFadeEffect : false;

        public uint FadeEffectTime
        {
            get => (this.CurrentObject as IFade) != null ? (this.CurrentObject as IFade).FadeEffectTime : 0u;
            set
            {
                // Like the blink generators: the value is dropped before loading, truncated to a
                // byte when written, and notification is always raised.
                if (this.IsLoaded)
                {
                    if (this.CurrentObject as IFade != null)
                    {
                        (this.CurrentObject as IFade).FadeEffectTime = (byte)value;
                    }
                }
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defaults to 1.0 when IFade is missing.
        /// </summary>
        public double FadeEffectTimeMultiplier => (this.CurrentObject as IFade) != null ? (this.CurrentObject as IFade).FadeEffectTimeMultiplier : 1.0;

        /// <summary>
        /// False when IFade is missing, which makes the negated property below true in that case.
        /// </summary>
        public bool IsFadeEffectOutTimeVisible => (this.CurrentObject as IFade) != null ? (this.CurrentObject as IFade).HasFadeEffectOutTime : false;

        /// <summary>
        /// Negates the property above so a view can bind the opposite visibility directly. It has
        /// no change notification of its own here.
        /// </summary>
        public bool IsFadeEffectOutTimeNotVisible => !this.IsFadeEffectOutTimeVisible;

        /// <summary>
        /// Reads 0 without IFade; the setter follows the same load check and byte cast as
        /// FadeEffectTime.
        /// </summary>
        public uint FadeEffectOutTime
        {
            get => (this.CurrentObject as IFade) != null ? (this.CurrentObject as IFade).FadeEffectOutTime : 0u;
            set
            {
                if (this.IsLoaded)
                {
                    if (this.CurrentObject as IFade != null)
                    {
                        (this.CurrentObject as IFade).FadeEffectOutTime = (byte)value;
                    }
                }
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Passes cv and isName by position rather than by name, but has the same effect as the
        /// named calls above: a null cv when IFade is missing.
        /// </summary>
        public ConfigurationVariableViewModel FadeEffectOutTimeCv =>
            (this.CurrentObject as IFade) != null ? new ConfigurationVariableViewModel((this.CurrentObject as IFade).FadeEffectOutTimeCv, false) : new ConfigurationVariableViewModel(null, false);
        #endregion

        #region Energy saving lamps
        public bool IsEnergySavingLampEffectExpanded
        {
            get => this.isEnergySavingLampEffectExpanded;
            set => base.SetProperty(ref this.isEnergySavingLampEffectExpanded, value);
        }

        /// <summary>
        /// False when the object lacks IEnergySavingLamp.
        /// </summary>
        public bool IsEnergySavingLampEffectVisible => this.CurrentObject is IEnergySavingLamp ? (this.CurrentObject as IEnergySavingLamp).HasEnergySavingLampEffect : false;

        /// <summary>
        /// Reads 0 when IEnergySavingLamp is missing.
        /// </summary>
        public uint EnergySavingLampEffectBrightness
        {
            get => (this.CurrentObject as IEnergySavingLamp) != null ? (this.CurrentObject as IEnergySavingLamp).EnergySavingLampEffectBrightness : 0u;
            set
            {
                // The brightness is written only after loading and truncated to a byte, so 256
                // would become 0. Notification is raised either way.
                if (this.IsLoaded)
                {
                    if (this.CurrentObject as IEnergySavingLamp != null)
                    {
                        (this.CurrentObject as IEnergySavingLamp).EnergySavingLampEffectBrightness = (byte)value;
                    }
                }
                this.OnPropertyChanged();
            }
        }

        #endregion
    }
}
