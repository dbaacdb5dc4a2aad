/*
 * Exposes the effect settings of the currently selected object as bindable properties:
 * energy-saving lamp, neon light, firebox flicker, coupling, smoke unit and SUSI connector usage.
 * Each getter pattern-matches CurrentObject against a capability interface. When the object
 * doesn't implement it, the getter returns a neutral default: 0 for values, 1 for multipliers,
 * false for flags, or a ConfigurationVariableViewModel wrapping null. Setters write to the model
 * only when IsLoaded is true and the object matches, narrowing the uint to the model's byte or
 * ushort. Expansion flags live in view-model fields and are changed through SetProperty.
 */
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project;

namespace PriteDor.ViewModels.Equipment
{
    /// <summary>
    /// General ViewModel of PriteDor.ViewModels
    /// </summary>
    public partial class GeneralViewModel : BaseViewModel
    {
        /// <summary>
        /// A multiplier of 1 is the neutral fallback when the object is not an energy-saving lamp.
        /// </summary>
        public double EnergySavingLampEffectBrightnessMultiplier => CurrentObject is IEnergySavingLamp c ? c.EnergySavingLampEffectBrightnessMultiplier : 1d;
        /// <summary>
        /// The uint is cast to byte, so in the default unchecked context only the low 8 bits
        /// survive (300 becomes 44). The change notification is raised even when nothing was
        /// written, so a binding re-reads the model value.
        /// </summary>
        public uint EnergySavingLampEffectOnTime { get => CurrentObject is IEnergySavingLamp c ? c.EnergySavingLampEffectOnTime : 0U; set { if (IsLoaded && CurrentObject is IEnergySavingLamp c) c.EnergySavingLampEffectOnTime = (byte)value; OnPropertyChanged(nameof(EnergySavingLampEffectOnTime)); } }
        public double EnergySavingLampEffectOnTimeMultiplier => CurrentObject is IEnergySavingLamp c ? c.EnergySavingLampEffectOnTimeMultiplier : 1d;

        /// <summary>
        /// Expansion state belongs to this view model, not to the selected object, so it is kept in
        /// a field.
        /// </summary>
        public bool IsNeonLightEffectExpanded { get => isNeonLightEffectExpanded; set => SetProperty(ref isNeonLightEffectExpanded, value); }
        /// <summary>
        /// Requires both the interface and the object's HasNeonLightEffect flag; an INeonLight
        /// without the effect stays hidden.
        /// </summary>
        public bool IsNeonLightEffectVisible => CurrentObject is INeonLight n && n.HasNeonLightEffect;
        public uint NeonLightFlashTime
        {
            get
            {
                return CurrentObject is INeonLight neonLightFlasher ? neonLightFlasher.NeonLightFlashTime : 0U;
            }
            set
            {
                // Writes are skipped before loading completes or for non-neon objects, but the
                // notification below still fires so the view shows the model's current value.
                if (IsLoaded && CurrentObject is INeonLight neonLightFlasher)
                    neonLightFlasher.NeonLightFlashTime = (byte)value;
                OnPropertyChanged(nameof(NeonLightFlashTime));
            }
        }
        public double NeonLightFlashTimeMultiplier
        {
            get
            {
                return CurrentObject is INeonLight neonLightFlasher ? neonLightFlasher.NeonLightFlashTimeMultiplier : 1d;
            }
        }
        /// <summary>
        /// Flash count is gated separately from the neon effect itself, so an object can show the
        /// effect without a count.
        /// </summary>
        public bool IsNeonLightFlashCountVisible => CurrentObject is INeonLight neonLightFlasher && neonLightFlasher.HasNeonLightFlashCount;
        public uint NeonLightFlashCount
        {
            get => CurrentObject is INeonLight c ? c.NeonLightFlashCount : 0U;
            set
            {
                if (IsLoaded && CurrentObject is INeonLight c)
                    c.NeonLightFlashCount = (byte)value;
                OnPropertyChanged(nameof(NeonLightFlashCount));
            }
        }
        public double NeonLightFlashCountMultiplier => 1d; // Multiplier doesn't exist

        public bool IsFireboxesFlickerExpanded { get => isFireboxesFlickerExpanded; set => SetProperty(ref isFireboxesFlickerExpanded, value); }
        /// <summary>
        /// Unlike the other visibility flags, this is true whenever IsLoaded is false, so the
        /// section is shown regardless of the object until loading completes. Afterwards it depends
        /// on HasFireboxesFlicker.
        /// </summary>
        public bool IsFireboxesFlickerVisible => !IsLoaded || (CurrentObject is IFireboxesFlicker c && c.HasFireboxesFlicker);
        public uint FireboxesFlickerRhythm { get => CurrentObject is IFireboxesFlicker c ? c.FireboxesFlickerRhythm : 0U; set { if (IsLoaded && CurrentObject is IFireboxesFlicker c) c.FireboxesFlickerRhythm = (byte)value; OnPropertyChanged(nameof(FireboxesFlickerRhythm)); } }
        public double FireboxesFlickerRhythmMultiplier => 1d; // Multiplier doesn't exist
        public uint FireboxesFlickerBrightness { get => CurrentObject is IFireboxesFlicker c ? c.FireboxesFlickerBrightness : 0U; set { if (IsLoaded && CurrentObject is IFireboxesFlicker c) c.FireboxesFlickerBrightness = (byte)value; OnPropertyChanged(nameof(FireboxesFlickerBrightness)); } }
        public double FireboxesFlickerBrightnessMultiplier => CurrentObject is IFireboxesFlicker c ? c.FireboxesFlickerBrightnessMultiplier : 1d;

        /// <summary>
        /// A plain bool passes straight through with no narrowing. A non-flicker object reads as
        /// false.
        /// </summary>
        public bool IsFireboxesFlickerMaxBrightness { get => CurrentObject is IFireboxesFlicker f && f.IsFireboxesFlickerMaxBrightness; set { if (IsLoaded && CurrentObject is IFireboxesFlicker f) f.IsFireboxesFlickerMaxBrightness = value; OnPropertyChanged(nameof(IsFireboxesFlickerMaxBrightness)); } }

        public bool IsCouplingVisible => CurrentObject is ICoupling coupling && coupling.HasCoupling;

        /// <summary>
        /// IsCouplingExpandedVisible is derived from this flag, so it must be notified here as well
        /// or the view would keep its old value.
        /// </summary>
        public bool IsCouplingExpanded { get => isCouplingExpanded; set { SetProperty(ref isCouplingExpanded, value); OnPropertyChanged(nameof(IsCouplingExpandedVisible)); } }
        /// <summary>
        /// True while not loaded, then follows IsCouplingExpanded. For example, after loading a
        /// collapsed section gives false.
        /// </summary>
        public bool IsCouplingExpandedVisible => !IsLoaded || IsCouplingExpanded;

        /// <summary>
        /// Also serves as the write guard below.
        /// </summary>
        public bool HasConnectorCouplingsInterchanged => CurrentObject is ICoupling coupling && coupling.HasCouplingInterchanged;
        public bool IsConnectorCouplingsInterchanged
        {
            get => CurrentObject is ICoupling coupling && coupling.IsCouplingInterchanged;
            set
            {
                // HasConnectorCouplingsInterchanged is true only when CurrentObject is an
                // ICoupling, so the as-cast on the next line cannot yield null here.
                if (IsLoaded && HasConnectorCouplingsInterchanged)
                    (CurrentObject as ICoupling).IsCouplingInterchanged = value;

                OnPropertyChanged(nameof(IsConnectorCouplingsInterchanged));
            }
        }

        public ConfigurationVariableViewModel IsConnectorCouplingsInterchangedCv
        {
            get
            {
                // A new wrapper is built on every read. A non-coupling object gets a wrapper
                // around null rather than a null result.
                return new ConfigurationVariableViewModel((CurrentObject is ICoupling coupling ? coupling.IsCouplingInterchangedCv : null), false);
            }
        }

        /// <summary>
        /// Each coupling setting comes as a Has flag for visibility, a byte-backed value and a
        /// multiplier, following the same guarded write pattern.
        /// </summary>
        public bool HasCouplingRepeat => CurrentObject is ICoupling c && c.HasCouplingRepeat;
        public uint CouplingRepeat { get => CurrentObject is ICoupling c ? c.CouplingRepeat : 0U; set { if (IsLoaded && CurrentObject is ICoupling c) c.CouplingRepeat = (byte)value; OnPropertyChanged(nameof(CouplingRepeat)); } }
        public double CouplingRepeatMultiplier => 1d; // Multiplier doesn't exist

        public bool HasCouplingTimeActivating => CurrentObject is ICoupling c && c.HasCouplingTimeActivating;
        public uint CouplingTimeActivating { get => CurrentObject is ICoupling c ? c.CouplingTimeActivating : 0U; set { if (IsLoaded && CurrentObject is ICoupling c) c.CouplingTimeActivating = (byte)value; OnPropertyChanged(nameof(CouplingTimeActivating)); } }
        /// <summary>
        /// Multipliers fall back to 1 for non-coupling objects, matching the other multiplier
        /// defaults.
        /// </summary>
        public double CouplingTimeActivatingMultiplier => CurrentObject is ICoupling c ? c.CouplingTimeActivatingMultiplier : 1d;

        public bool HasCouplingTimeHolding => CurrentObject is ICoupling c && c.HasCouplingTimeHolding;
        public uint CouplingTimeHolding { get => CurrentObject is ICoupling c ? c.CouplingTimeHolding : 0U; set { if (IsLoaded && CurrentObject is ICoupling c) c.CouplingTimeHolding = (byte)value; OnPropertyChanged(nameof(CouplingTimeHolding)); } }
        public double CouplingTimeHoldingMultiplier => CurrentObject is ICoupling c ? c.CouplingTimeHoldingMultiplier : 1d;

        public bool HasCouplingTimeBreak => CurrentObject is ICoupling c && c.HasCouplingTimeBreak;
        public uint CouplingTimeBreak { get => CurrentObject is ICoupling c ? c.CouplingTimeBreak : 0U; set { if (IsLoaded && CurrentObject is ICoupling c) c.CouplingTimeBreak = (byte)value; OnPropertyChanged(nameof(CouplingTimeBreak)); } }
        public double CouplingTimeBreakMultiplier => CurrentObject is ICoupling c ? c.CouplingTimeBreakMultiplier : 1d;

        public bool HasCouplingPwmActivating => CurrentObject is ICoupling c && c.HasCouplingPwmActivating;
        public uint CouplingPwmActivating { get => CurrentObject is ICoupling c ? c.CouplingPwmActivating : 0U; set { if (IsLoaded && CurrentObject is ICoupling c) c.CouplingPwmActivating = (byte)value; OnPropertyChanged(nameof(CouplingPwmActivating)); } }
        public double CouplingPwmActivatingMultiplier => CurrentObject is ICoupling c ? c.CouplingPwmActivatingMultiplier : 1d;

        public bool HasCouplingPwmHolding => CurrentObject is ICoupling c && c.HasCouplingPwmHolding;
        public uint CouplingPwmHolding { get => CurrentObject is ICoupling c ? c.CouplingPwmHolding : 0U; set { if (IsLoaded && CurrentObject is ICoupling c) c.CouplingPwmHolding = (byte)value; OnPropertyChanged(nameof(CouplingPwmHolding)); } }
        public double CouplingPwmHoldingMultiplier => CurrentObject is ICoupling c ? c.CouplingPwmHoldingMultiplier : 1d;

        public bool HasCouplingCurrentHolding => CurrentObject is ICoupling c && c.HasCouplingCurrentHolding;
        public uint CouplingCurrentHolding { get => CurrentObject is ICoupling c ? c.CouplingCurrentHolding : 0U; set { if (IsLoaded && CurrentObject is ICoupling c) c.CouplingCurrentHolding = (byte)value; OnPropertyChanged(nameof(CouplingCurrentHolding)); } }
        public double CouplingCurrentHoldingMultiplier => CurrentObject is ICoupling c ? c.CouplingCurrentHoldingMultiplier : 1d;
        /// <summary>
        /// Same wrapper pattern as IsConnectorCouplingsInterchangedCv: a fresh instance per read,
        /// wrapping null when the object lacks the interface.
        /// </summary>
        public ConfigurationVariableViewModel CouplingCurrentHoldingCv => new ConfigurationVariableViewModel(CurrentObject is ICoupling c ? c.CouplingCurrentHoldingCv : null, false);
        /// <summary>
        /// The fallback maximum is 1, not 0, unlike the value properties.
        /// </summary>
        public uint CouplingCurrentHoldingMaximum => CurrentObject is ICoupling c ? c.CouplingCurrentHoldingMaximum : 1u;

        /// <summary>
        /// Visibility needs both ISmokeUnit and HasSmokeUnit.
        /// </summary>
        public bool IsSmokeUnitControlVisible => CurrentObject is ISmokeUnit smokeUnitControl && smokeUnitControl.HasSmokeUnit;
        public bool IsSmokeUnitControlExpanded { get => isSmokeUnitControlExpanded; set => SetProperty(ref isSmokeUnitControlExpanded, value); }
        /// <summary>
        /// Smoke unit timings are cast to ushort rather than byte, so values up to 65535 are kept.
        /// Larger ones wrap in the default unchecked context, for example 70000 becomes 4464.
        /// </summary>
        public uint SmokeUnitWaitingTime { get => CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitWaitingTime : 0U; set { if (IsLoaded && CurrentObject is ISmokeUnit smokeUnitControl) smokeUnitControl.SmokeUnitWaitingTime = (ushort)value; OnPropertyChanged(nameof(SmokeUnitWaitingTime)); } }
        public double SmokeUnitWaitingTimeMultiplier => CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitWaitingTimeMultiplier : 1d;
        public uint SmokeUnitStartingTime { get => CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitStartingTime : 0U; set { if (IsLoaded && CurrentObject is ISmokeUnit smokeUnitControl) smokeUnitControl.SmokeUnitStartingTime = (ushort)value; OnPropertyChanged(nameof(SmokeUnitStartingTime)); } }
        public double SmokeUnitStartingTimeMultiplier => CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitStartingTimeMultiplier : 1d;
        public ConfigurationVariableViewModel SmokeUnitStartingTimeCv => new ConfigurationVariableViewModel(CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitStartingTimeCv : null, false);
        public uint SmokeUnitStartingTimeMaximum => CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitStartingTimeMaximum : 1U;
        /// <summary>
        /// Load threshold and both PWM modes narrow to byte, unlike the two timings.
        /// </summary>
        public uint SmokeUnitLoadThreshold { get => CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitLoadThreshold : 0U; set { if (IsLoaded && CurrentObject is ISmokeUnit smokeUnitControl) smokeUnitControl.SmokeUnitLoadThreshold = (byte)value; OnPropertyChanged(nameof(SmokeUnitLoadThreshold)); } }
        public double SmokeUnitLoadThresholdMultiplier => 1d; // Multiplier doesn't exist
        public uint SmokeUnitPwmDrivingMode { get => CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitPwmDrivingMode : 0U; set { if (IsLoaded && CurrentObject is ISmokeUnit smokeUnitControl) smokeUnitControl.SmokeUnitPwmDrivingMode = (byte)value; OnPropertyChanged(nameof(SmokeUnitPwmDrivingMode)); } }
        public double SmokeUnitPwmDrivingModeMultiplier => CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitPwmDrivingModeMultiplier : 1d;
        public uint SmokeUnitPwmIdleMode { get => CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitPwmIdleMode : 0U; set { if (IsLoaded && CurrentObject is ISmokeUnit smokeUnitControl) smokeUnitControl.SmokeUnitPwmIdleMode = (byte)value; OnPropertyChanged(nameof(SmokeUnitPwmIdleMode)); } }
        public double SmokeUnitPwmIdleModeMultiplier => CurrentObject is ISmokeUnit smokeUnitControl ? smokeUnitControl.SmokeUnitPwmIdleModeMultiplier : 1d;

        /// <summary>
        /// True when the object can put its SUSI connectors to any of the three alternative uses.
        /// Each Has property is false for objects without IConnectors.
        /// </summary>
        public bool IsSusiAlternativeUsage => HasSusiAlternativeUsageInput || HasSusiAlternativeUsageA3_A4 || HasSusiAlternativeUsageServo;

        /// <summary>
        /// The isLoaded field is cleared around the four option notifications and then set to true,
        /// whatever it was before. Setters that read IsLoaded therefore skip model writes if the
        /// view writes back while these properties are being re-read. The option getters depend on
        /// IsSusiAlternativeUsageExpanded, so all four are re-read here.
        /// </summary>
        public bool IsSusiAlternativeUsageExpanded { get => isSusiAlternativeUsageExpanded; set { isLoaded = false; SetProperty(ref isSusiAlternativeUsageExpanded, value); OnPropertyChanged(nameof(IsSusiAlternativeUsageSusi)); OnPropertyChanged(nameof(IsSusiAlternativeUsageServo)); OnPropertyChanged(nameof(IsSusiAlternativeUsageA3_A4)); OnPropertyChanged(nameof(IsSusiAlternativeUsageInput)); isLoaded = true; } }
        /// <summary>
        /// The plain SUSI option is offered for every object.
        /// </summary>
        public bool HasSusiAlternativeUsageSusi => true;
        public bool IsSusiAlternativeUsageSusi
        {
            // Selected only while expanded and when no alternative use is both possible and
            // switched on. For example, CanUseSusiConnectorsAsServos true with
            // UseSusiConnectorsAsServos false counts as not in use. When collapsed, this and the
            // servo option read false.
            get
            { return CurrentObject is IConnectors c && IsSusiAlternativeUsageExpanded ? (c.CanUseSusiConnectorsAsServos && c.UseSusiConnectorsAsServos) == false && (c.CanUseSusiConnectorsAsLogicInputs && c.UseSusiConnectorsAsLogicInputs) == false && (c.CanUseSusiConnectorsAsLogicOutputs && c.UseSusiConnectorsAsLogicOutputs) == false : false; }
            set
            {
                // Only a true value acts. Assigning false leaves the model unchanged.
                if (IsLoaded && value && CurrentObject is IConnectors c)
                {
                    // All three alternative-use flags are cleared, including those the object
                    // cannot use, to return the connectors to plain SUSI.
                    c.UseSusiConnectorsAsServos = false;
                    c.UseSusiConnectorsAsLogicInputs = false;
                    c.UseSusiConnectorsAsLogicOutputs = false;
                }
                // Changing one option alters the others' getters, so all four are notified.
                OnPropertyChanged(nameof(IsSusiAlternativeUsageSusi));
                OnPropertyChanged(nameof(IsSusiAlternativeUsageServo));
                OnPropertyChanged(nameof(IsSusiAlternativeUsageA3_A4));
                OnPropertyChanged(nameof(IsSusiAlternativeUsageInput));
            }
        }

        /// <summary>
        /// Wraps the servo CV, or null for objects without IConnectors.
        /// </summary>
        public ConfigurationVariableViewModel SusiAlternativeUsageServoCv => new ConfigurationVariableViewModel(CurrentObject is IConnectors c ? c.UseSusiConnectorsAsServosCv : null, false);
        /// <summary>
        /// Offered only when the object reports it can use SUSI connectors as servos.
        /// </summary>
        public bool HasSusiAlternativeUsageServo => CurrentObject is IConnectors c && c.CanUseSusiConnectorsAsServos;
        public bool IsSusiAlternativeUsageServo
        {
            // Reads the servo flag directly and does not check CanUseSusiConnectorsAsServos. Like
            // the SUSI option it reads false while collapsed.
            get { return CurrentObject is IConnectors c && IsSusiAlternativeUsageExpanded && c.UseSusiConnectorsAsServos; }
            set
            {
                // As with the SUSI option, a false value writes nothing.
                if (IsLoaded && value && CurrentObject is IConnectors c)
                {
                    // Only the servo flag is set; the logic input and output flags are left as
                    // they are.
                    c.UseSusiConnectorsAsServos = true;
                }
                // The SUSI option's getter depends on the servo flag, so all four options are
                // refreshed together.
                OnPropertyChanged(nameof(IsSusiAlternativeUsageSusi));
                OnPropertyChanged(nameof(IsSusiAlternativeUsageServo));
                OnPropertyChanged(nameof(IsSusiAlternativeUsageA3_A4));
                OnPropertyChanged(nameof(IsSusiAlternativeUsageInput));
            }
        }

        /// <summary>
        /// Unlike the other CV properties, this returns null itself rather than a wrapper around
        /// null.
        /// </summary>
        public ConfigurationVariableViewModel SusiAlternativeUsageSusiCv => null;
    }
}
