/*
 * Exposes bindable properties that let a view read and edit the selected equipment object,
 * CurrentObject, through the capability interfaces it implements. Each property first tests for
 * its interface and falls back to a default when the interface is missing: 0, 1, 255, an empty
 * value, or a configuration-variable wrapper around null. Value setters write only when IsLoaded
 * and the interface is present, yet raise OnPropertyChanged in every case. The servo6
 * consumption-source properties share a dictionary that maps each logical connector to its display
 * text; the item getter and setter translate between the enum stored on the object and that text.
 * Every CV property returns a new ConfigurationVariableViewModel on each read.
 */
using BrilaTor.Enums;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Equipment
{
    public partial class GeneralViewModel : BaseViewModel
    {
        /// <summary>
        /// Builds the connector-to-text cache the first time it is called; while
        /// servo6ValueByConsumptionSource is non-null, later calls return at once. It casts
        /// CurrentObject to IServo6 without testing it, so it must only run once
        /// HasServo6ValueByConsumption is true, which every caller checks first. Each text is the
        /// translation of "eConnectorName." plus the enum name. When CurrentObject has a connector
        /// with the same Name and a non-empty Description, ": " and that description are appended.
        /// For example, a translation "Out A" with the description "Cab" becomes "Out A: Cab".
        /// </summary>
        private void InitServo6ValueByConsumptionSource()
        {
            if (servo6ValueByConsumptionSource == null)
            {
                // connectors stays null when CurrentObject does not implement IConnectors, and
                // then every entry holds only the translated name.
                IConnector[] connectors = null;
                if (CurrentObject is IConnectors)
                    connectors = (CurrentObject as IConnectors).GetConnectors();
                servo6ValueByConsumptionSource = new Dictionary<eConnectorLogical, string>();
                foreach (eConnectorLogical connector in (CurrentObject as IServo6).Servo6PossibleRailComConsumption)
                {
                    string servo6Value = Translation.GetTranslation("eConnectorName." + connector.ToString(), false);
                    if (connectors != null)
                    {
                        // Only the first connector whose Name matches is used, and the search
                        // stops there whether or not it has a description.
                        for (int i = 0; i < connectors.Length; i++)
                        {
                            if (connector == connectors[i].Name)
                            {
                                // An empty or null description leaves the plain translated name,
                                // so no dangling ": " is appended.
                                if (String.IsNullOrEmpty(connectors[i].Description))
                                    break;
                                servo6Value += ": " + connectors[i].Description;
                                break;
                            }
                        }
                    }
                    // Add throws if Servo6PossibleRailComConsumption yields the same connector
                    // twice, because dictionary keys must be unique.
                    servo6ValueByConsumptionSource.Add(connector, servo6Value);
                }
            }
        }

        /// <summary>
        /// Supplies the picker's list of choices. The strings are the cached dictionary's values,
        /// and the same strings are matched in the item setter, so both must come from the same
        /// cache.
        /// </summary>
        public String[] Servo6ValueByConsumptionSource
        {
            get
            {
                // Returns an empty array without building the cache when the option is
                // unavailable, which also keeps the unchecked IServo6 cast from running.
                if (!HasServo6ValueByConsumption)
                    return new string[] { };
                InitServo6ValueByConsumptionSource();
                return servo6ValueByConsumptionSource.Values.ToList<String>().ToArray();
            }
        }

        /// <summary>
        /// Shows the text of the connector currently stored on the object. The catch swallows any
        /// failure of the lookup, such as a KeyNotFoundException when the stored enum is not among
        /// the possible sources, and an empty string is returned instead.
        /// </summary>
        public String Servo6ValueByConsumptionItem
        {
            get
            {
                if (HasServo6ValueByConsumption)
                {
                    InitServo6ValueByConsumptionSource();
                    try
                    {
                        return servo6ValueByConsumptionSource[(CurrentObject as IServo6).Servo6ValueByRailComConsumption];
                    }
                    catch (Exception) { }
                }
                return String.Empty;
            }
            // Finds the chosen text among the cached values and writes the matching connector back
            // to the object. If two connectors share the same text, the first entry enumerated
            // wins. If nothing matches, the object is left unchanged.
            set
            {
                if (IsLoaded && HasServo6ValueByConsumption)
                {
                    InitServo6ValueByConsumptionSource();
                    foreach (KeyValuePair<eConnectorLogical, string> entry in servo6ValueByConsumptionSource)
                    {
                        if (entry.Value.Equals(value))
                        {
                            (CurrentObject as IServo6).Servo6ValueByRailComConsumption = entry.Key;
                            break;
                        }
                    }
                }
                // Raised even when nothing was written, so the view re-reads the getter and shows
                // the value actually stored.
                OnPropertyChanged("Servo6ValueByConsumptionItem");
            }
        }

        /// <summary>
        /// When CurrentObject is not IServo6, null is passed, and the wrapper receives no
        /// configuration variable.
        /// </summary>
        public ConfigurationVariableViewModel Servo6ValueByConsumptionCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).Servo6ValueByRailComConsumptionCv : null, false); }
        }

        public bool HasServo6ValueByDccAnalogFunction
        {
            get { return CurrentObject is IServo6 && (CurrentObject as IServo6).HasServo6ValueByDccAnalogChannel; }
        }

        public bool IsServo6ValueByDccAnalogFunction
        {
            // Reads false when the DCC analog channel is unsupported, so a bound switch shows off
            // instead of failing the cast.
            get { return HasServo6ValueByDccAnalogFunction && (CurrentObject as IServo6).IsServo6ValueByDccAnalogChannelEnabled; }
            set
            {
                if (IsLoaded && HasServo6ValueByDccAnalogFunction)
                    (CurrentObject as IServo6).IsServo6ValueByDccAnalogChannelEnabled = value;
                OnPropertyChanged("IsServo6ValueByDccAnalogFunction");
            }
        }

        public ConfigurationVariableViewModel IsServo6ValueByDccAnalogFunctionCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).IsServo6ValueByDccAnalogChannelEnabledCv : null, false); }
        }

        /// <summary>
        /// The getter returns 0 when the feature is unavailable.
        /// </summary>
        public int Servo6ValueByDccAnalogFunction
        {
            get { return HasServo6ValueByDccAnalogFunction ? (CurrentObject as IServo6).Servo6ValueByDccAnalogChannel : 0; }
            set
            {
                if (IsLoaded && HasServo6ValueByDccAnalogFunction)
                    (CurrentObject as IServo6).Servo6ValueByDccAnalogChannel = (byte)value;
                OnPropertyChanged("Servo6ValueByDccAnalogFunction");
            }
        }

        public ConfigurationVariableViewModel Servo6ValueByDccAnalogFunctionCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).Servo6ValueByDccAnalogChannelCv : null, false); }
        }

        /// <summary>
        /// Combines the expansion state of the Servo4 section, IsServo4Expanded, with support for
        /// IConsumption1, so the subsection opens only on objects that have it.
        /// </summary>
        public bool IsServo4ConsumptionExpanded
        {
            get { return IsServo4Expanded && CurrentObject is IConsumption1; }
        }

        public bool HasServo4ConsumptionTime
        {
            get { return CurrentObject is IConsumption1 && (CurrentObject as IConsumption1).HasConsumption1Time; }
        }

        public uint Servo4ConsumptionTime
        {
            get { return CurrentObject is IConsumption1 ? (CurrentObject as IConsumption1).Consumption1Time : 0U; }
            // The uint is narrowed to byte, so only the low eight bits reach Consumption1Time. For
            // example, 300 is stored as 44.
            set
            {
                if (IsLoaded && CurrentObject is IConsumption1)
                    (CurrentObject as IConsumption1).Consumption1Time = (byte)value;
                OnPropertyChanged("Servo4ConsumptionTime");
            }
        }

        public double Servo4ConsumptionTimeMaximum
        {
            // Returns 1 rather than 0 when the interface is missing.
            get { return CurrentObject is IConsumption1 ? (CurrentObject as IConsumption1).Consumption1TimeMaximum : 1; }
        }

        public ConfigurationVariableViewModel Servo4ConsumptionTimeCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IConsumption1 ? (CurrentObject as IConsumption1).Consumption1TimeCv : null, false); }
        }

        public bool HasServo4ConsumptionEmptySlowSpeed
        {
            get { return CurrentObject is IConsumption1 && (CurrentObject as IConsumption1).HasConsumption1EmptySpeed; }
        }

        public uint Servo4ConsumptionEmptySlowSpeed
        {
            get { return CurrentObject is IConsumption1 ? (CurrentObject as IConsumption1).Consumption1EmptySpeed : 0U; }
            // Narrowed to byte in the same way as Servo4ConsumptionTime. The change notification
            // is raised even when the object has no IConsumption1.
            set
            {
                if (IsLoaded && CurrentObject is IConsumption1)
                    (CurrentObject as IConsumption1).Consumption1EmptySpeed = (byte)value;
                OnPropertyChanged("Servo4ConsumptionEmptySlowSpeed");
            }
        }

        public double Servo4ConsumptionEmptySlowSpeedMaximum
        {
            get { return CurrentObject is IConsumption1 ? (CurrentObject as IConsumption1).Consumption1EmptySpeedMaximum : 1; }
        }

        public ConfigurationVariableViewModel Servo4ConsumptionEmptySlowSpeedCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IConsumption1 ? (CurrentObject as IConsumption1).Consumption1EmptySpeedCv : null, false); }
        }

        /// <summary>
        /// The state is kept in a field of this view model, not on CurrentObject, and changes go
        /// through SetProperty.
        /// </summary>
        public bool IsBlinkGeneratorsExpanded 
        { 
            get { return isBlinkGeneratorsExpanded; }
            set { SetProperty(ref isBlinkGeneratorsExpanded, value); }
        }

        /// <summary>
        /// Requires both the IExtendedBlinkGenerators interface and its HasExtendedBlinkGenerators
        /// flag.
        /// </summary>
        public bool IsBlinkGeneratorsVisible
        {
            get
            {
                return CurrentObject is IExtendedBlinkGenerators && (CurrentObject as IExtendedBlinkGenerators).HasExtendedBlinkGenerators;
            }
        }

        public bool HasBlinkGenerator1sSpeed
        {
            get { return CurrentObject is IExtendedBlinkGenerators && (CurrentObject as IExtendedBlinkGenerators).HasBlinkGeneratorSpeed; }
        }

        public UInt32 BlinkGeneratorsSpeed
        {
            get { return CurrentObject is IExtendedBlinkGenerators ? (CurrentObject as IExtendedBlinkGenerators).BlinkGeneratorSpeed : 0u; }
            // Values are cut to a byte before they are stored in BlinkGeneratorSpeed, so anything
            // above 255 wraps.
            set
            {
                if (IsLoaded && CurrentObject is IExtendedBlinkGenerators)
                    (CurrentObject as IExtendedBlinkGenerators).BlinkGeneratorSpeed = (byte)value;
                OnPropertyChanged("BlinkGeneratorsSpeed");
            }
        }

        public ConfigurationVariableViewModel BlinkGeneratorsSpeedCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IExtendedBlinkGenerators ? (CurrentObject as IExtendedBlinkGenerators).BlinkGeneratorSpeedCv : null, false); }
        }

        /// <summary>
        /// The fallback here is 255, unlike the other maxima in this file, which fall back to 1.
        /// </summary>
        public UInt32 BlinkGeneratorsSpeedMaximum
        {
            get { return CurrentObject is IExtendedBlinkGenerators ? (CurrentObject as IExtendedBlinkGenerators).BlinkGeneratorSpeedMaximum : 255; }
        }

        /// <summary>
        /// Reads 1 when the interface is missing, so multiplying by it leaves a value unchanged.
        /// </summary>
        public double BlinkGeneratorsSpeedMultiplier
        {
            get { return CurrentObject is IExtendedBlinkGenerators ? (CurrentObject as IExtendedBlinkGenerators).BlinkGeneratorSpeedMultiplier : 1; }
        }

        /// <summary>
        /// Builds a new ExtendedBlinkGeneratorViewModel for each generator on every read, so bound
        /// rows are never shared between reads. Returns an empty array when CurrentObject lacks the
        /// interface.
        /// </summary>
        public ExtendedBlinkGeneratorViewModel[] ListViewBlinkGeneratorsSource
        {
            get
            {
                List<ExtendedBlinkGeneratorViewModel> listView = new List<ExtendedBlinkGeneratorViewModel>();
                if (CurrentObject is IExtendedBlinkGenerators)
                {
                    foreach (IExtendedBlinkGenerator blinkGenerator in (CurrentObject as IExtendedBlinkGenerators).GetBlinkGenerators())
                        listView.Add(new ExtendedBlinkGeneratorViewModel(blinkGenerator));
                }
                return listView.ToArray();
            }
        }

        /// <summary>
        /// The list height is the number of rows times 50. For example, three generators give 150.
        /// Each use of ListViewBlinkGeneratorsSource here builds a fresh array, so one read of this
        /// property builds it twice.
        /// </summary>
        public int ListViewBlinkGeneratorsSourceHeight
        {
            get
            {
                if (ListViewBlinkGeneratorsSource == null)
                    return 0;
                return ListViewBlinkGeneratorsSource.Length * 50;
            }
        }

        public bool IsConnectorConfigurationVisible
        {
            // Before loading, the section is shown no matter what. After loading, it is shown only
            // if either of the two sub-options is visible.
            get { return !IsLoaded || IsFrontRearLightsInterchangedVisible || IsUseHighPwmFrequencyVisible; } 
        }

        public bool IsConnectorConfigurationExpanded
        {
            get { return isConnectorConfigurationExpanded; }
            set { SetProperty(ref isConnectorConfigurationExpanded, value); }
        }

        /// <summary>
        /// Each of the effect CV wrappers below passes null when CurrentObject lacks the effect's
        /// interface, so the wrapper is built even for unsupported effects.
        /// </summary>
        public ConfigurationVariableViewModel EnergySavingLampEffectBrightnessCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IEnergySavingLamp ? (CurrentObject as IEnergySavingLamp).EnergySavingLampEffectBrightnessCv : null, false); }
        }

        public ConfigurationVariableViewModel EnergySavingLampEffectOnTimeCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IEnergySavingLamp ? (CurrentObject as IEnergySavingLamp).EnergySavingLampEffectOnTimeCv : null, false); }
        }
        public ConfigurationVariableViewModel FadeEffectTimeCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IFade ? (CurrentObject as IFade).FadeEffectTimeCv : null, false); }
        }
        public ConfigurationVariableViewModel NeonLightFlashTimeCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is INeonLight ? (CurrentObject as INeonLight).NeonLightFlashTimeCv : null, false); }
        }
        public ConfigurationVariableViewModel NeonLightFlashCountCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is INeonLight ? (CurrentObject as INeonLight).NeonLightFlashCountCv : null, false); }
        }
        public ConfigurationVariableViewModel FireboxesFlickerRhythmCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IFireboxesFlicker ? (CurrentObject as IFireboxesFlicker).FireboxesFlickerRhythmCv : null, false); }
        }
        public ConfigurationVariableViewModel FireboxesFlickerBrightnessCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IFireboxesFlicker ? (CurrentObject as IFireboxesFlicker).FireboxesFlickerBrightnessCv : null, false); }
        }
        public ConfigurationVariableViewModel IsFireboxesFlickerMaxBrightnessCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IFireboxesFlicker ? (CurrentObject as IFireboxesFlicker).IsFireboxesFlickerMaxBrightnessCv : null, false); }
        }
        public ConfigurationVariableViewModel CouplingRepeatCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingRepeatCv : null, false); }
        }
        public ConfigurationVariableViewModel CouplingTimeActivatingCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingTimeActivatingCv : null, false); }
        }
        public ConfigurationVariableViewModel CouplingTimeHoldingCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingTimeHoldingCv : null, false); }
        }
        public ConfigurationVariableViewModel CouplingTimeBreakCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingTimeBreakCv : null, false); }
        }
        public ConfigurationVariableViewModel CouplingPwmActivatingCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingPwmActivatingCv : null, false); }
        }
        public ConfigurationVariableViewModel CouplingPwmHoldingCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingPwmHoldingCv : null, false); }
        }
        public ConfigurationVariableViewModel SmokeUnitWaitingTimeCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is ISmokeUnit ? (CurrentObject as ISmokeUnit).SmokeUnitWaitingTimeCv : null, false); }
        }
        public ConfigurationVariableViewModel SmokeUnitLoadThresholdCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is ISmokeUnit ? (CurrentObject as ISmokeUnit).SmokeUnitLoadThresholdCv : null, false); }
        }
        public ConfigurationVariableViewModel SmokeUnitPwmDrivingModeCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is ISmokeUnit ? (CurrentObject as ISmokeUnit).SmokeUnitPwmDrivingModeCv : null, false); }
        }
        public ConfigurationVariableViewModel SmokeUnitPwmIdleModeCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is ISmokeUnit ? (CurrentObject as ISmokeUnit).SmokeUnitPwmIdleModeCv : null, false); }
        }

        /// <summary>
        /// The effect maxima below all fall back to 1 when the interface is absent. They are read
        /// straight from the object and are not cached.
        /// </summary>
        public UInt32 EnergySavingLampEffectBrightnessMaximum
        {
            get { return CurrentObject is IEnergySavingLamp ? (CurrentObject as IEnergySavingLamp).EnergySavingLampEffectBrightnessMaximum : 1; }
        }
        public UInt32 EnergySavingLampEffectOnTimeMaximum
        {
            get { return CurrentObject is IEnergySavingLamp ? (CurrentObject as IEnergySavingLamp).EnergySavingLampEffectOnTimeMaximum : 1; }
        }
        public UInt32 FadeEffectTimeMaximum
        {
            get { return CurrentObject is IFade ? (CurrentObject as IFade).FadeEffectTimeMaximum : 1; }
        }
        public UInt32 NeonLightFlashTimeMaximum
        {
            get { return CurrentObject is INeonLight ? (CurrentObject as INeonLight).NeonLightFlashTimeMaximum : 1; }
        }
        public UInt32 NeonLightFlashCountMaximum
        {
            get { return CurrentObject is INeonLight ? (CurrentObject as INeonLight).NeonLightFlashCountMaximum : 1; }
        }
        public UInt32 FireboxesFlickerRhythmMaximum
        {
            get { return CurrentObject is IFireboxesFlicker ? (CurrentObject as IFireboxesFlicker).FireboxesFlickerRhythmMaximum : 1; }
        }
        public UInt32 FireboxesFlickerBrightnessMaximum
        {
            get { return CurrentObject is IFireboxesFlicker ? (CurrentObject as IFireboxesFlicker).FireboxesFlickerBrightnessMaximum : 1; }
        }
        public UInt32 CouplingRepeatMaximum
        {
            get { return CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingRepeatMaximum : 1; }
        }
        public UInt32 CouplingTimeActivatingMaximum
        {
            get { return CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingTimeActivatingMaximum : 1; }
        }
        public UInt32 CouplingTimeHoldingMaximum
        {
            get { return CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingTimeHoldingMaximum : 1; }
        }
        public UInt32 CouplingTimeBreakMaximum
        {
            get { return CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingTimeBreakMaximum : 1; }
        }
        public UInt32 CouplingPwmActivatingMaximum
        {
            get { return CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingPwmActivatingMaximum : 1; }
        }
        public UInt32 CouplingPwmHoldingMaximum
        {
            get { return CurrentObject is ICoupling ? (CurrentObject as ICoupling).CouplingPwmHoldingMaximum : 1; }
        }
        public UInt32 SmokeUnitWaitingTimeMaximum
        {
            get { return CurrentObject is ISmokeUnit ? (CurrentObject as ISmokeUnit).SmokeUnitWaitingTimeMaximum : 1; }
        }
        public UInt32 SmokeUnitLoadThresholdMaximum
        {
            get { return CurrentObject is ISmokeUnit ? (CurrentObject as ISmokeUnit).SmokeUnitLoadThresholdMaximum : 1; }
        }
        public UInt32 SmokeUnitPwmDrivingModeMaximum
        {
            get { return CurrentObject is ISmokeUnit ? (CurrentObject as ISmokeUnit).SmokeUnitPwmDrivingModeMaximum : 1; }
        }
        public UInt32 SmokeUnitPwmIdleModeMaximum
        {
            get { return CurrentObject is ISmokeUnit ? (CurrentObject as ISmokeUnit).SmokeUnitPwmIdleModeMaximum : 1; }
        }

        /// <summary>
        /// The section is visible if either its time part or its speed part applies. The speed
        /// visibility, IsAutoOffEffectSpeedVisible, comes from another part of the class.
        /// </summary>
        public bool IsAutoOffEffectVisible
        {
            get { return IsAutoOffEffectTimeVisible || IsAutoOffEffectSpeedVisible; }
        }
        public bool IsAutoOffEffectTimeVisible
        {
            // Requires both the IAutoOff interface and its HasAutoOffEffectTime flag.
            get { return CurrentObject is IAutoOff && (CurrentObject as IAutoOff).HasAutoOffEffectTime; }
        }
        public bool IsAutoOffExpanded
        {
            get { return isAutoOffExpanded; }
            set { SetProperty(ref isAutoOffExpanded, value); }
        }

        public UInt32 AutoOffEffectTime
        {
            get { return CurrentObject is IAutoOff ? (CurrentObject as IAutoOff).AutoOffEffectTime : 0u; }
            // Writes the value narrowed to byte, and only once loaded. The notification still
            // fires when the write is skipped.
            set
            {
                if (IsLoaded && CurrentObject is IAutoOff)
                    (CurrentObject as IAutoOff).AutoOffEffectTime = (byte)value;
                OnPropertyChanged("AutoOffEffectTime");
            }
        }

        public double AutoOffEffectTimeMultiplier
        {
            // Falls back to 1, so any scaling applied with it leaves values unchanged when
            // IAutoOff is missing.
            get { return CurrentObject is IAutoOff ? (CurrentObject as IAutoOff).AutoOffEffectTimeMultiplier : 1; }
        }

        public ConfigurationVariableViewModel AutoOffEffectTimeCv
        {
            get { return new ConfigurationVariableViewModel(CurrentObject is IAutoOff ? (CurrentObject as IAutoOff).AutoOffEffectTimeCv : null, false); }
        }

        /// <summary>
        /// Falls back to 1, like the effect maxima above.
        /// </summary>
        public UInt32 AutoOffEffectTimeMaximum
        {
            get { return CurrentObject is IAutoOff ? (CurrentObject as IAutoOff).AutoOffEffectTimeMaximum : 1; }
        }
    }
}
