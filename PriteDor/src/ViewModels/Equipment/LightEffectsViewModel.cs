/*
 * Exposes the effect settings of one equipment object to a view, one group of properties per
 * effect interface the object may implement. The object is fixed at construction; each property
 * re-tests its type on every call, so a group stays inert when the interface is absent. The object
 * is the only store of values. Numeric properties hand out raw values and write them back cut down
 * to a byte, while each companion Text property scales the same raw value into seconds, percent,
 * degrees or a count. Every numeric setter raises change notifications for itself and its Text
 * companion, so a bound label refreshes together with its input control.
 */
namespace PriteDor.ViewModels.Equipment
{
    /// <summary>
    /// Holds no values of its own: each getter reads straight from CurrentObject and each setter
    /// writes straight into it. One object can implement several effect interfaces at once, in
    /// which case several groups are visible and editable side by side.
    /// </summary>
    public class LightEffectsViewModel : BaseViewModel
    {
        /// <summary>
        /// The only state the view model owns; every other member derives from it. The private
        /// setter leaves the constructor as the only place that assigns it, so the visibility flags
        /// cannot change over the instance's lifetime.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Takes the object as given, without checks. A null object or one that implements none of
        /// the effect interfaces gives all flags false, numeric getters 0, Text getters empty, and
        /// a null generator list.
        /// </summary>
        public LightEffectsViewModel(object currentObject)
        {
            this.CurrentObject = currentObject;
        }
        /// <summary>
        /// True when the object implements IBlinkGenerator1. The view can use this to show or hide
        /// the blink group, and it matches exactly the test the group's getters and setters make.
        /// </summary>
        public bool IsBlinkGeneratorVisible
        {
            get
            {
                return CurrentObject is Interfaces.Project.Effects.IBlinkGenerator1;
            }
        }

        /// <summary>
        /// Every numeric property below follows this shape: the getter returns the interface value
        /// widened to uint, or 0 when the object lacks the interface. A 0 therefore cannot tell a
        /// real zero from a missing effect; use the matching visibility flag for that.
        /// </summary>
        public uint BlinkGenerator1OnTime
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IBlinkGenerator1 iBlinkGenerator1)
                {
                    return iBlinkGenerator1.BlinkGenerator1OnTime;
                }
                return 0;
            }
            set
            {
                // When the interface is absent the write is skipped silently, yet the
                // notifications below still fire, so bindings re-read and get the fallback 0 and
                // empty text.
                if (CurrentObject is Interfaces.Project.Effects.IBlinkGenerator1 iBlinkGenerator1)
                {
                    // The cast keeps only the low 8 bits in the default unchecked context, so 256
                    // is stored as 0 and 300 as 44. Any range limit has to come from the bound
                    // control, since nothing here clamps.
                    iBlinkGenerator1.BlinkGenerator1OnTime = (byte)value;
                }
                // The Text property has no setter and is only ever computed, so it must be
                // announced here or a bound label would keep showing the old time.
                OnPropertyChanged(nameof(BlinkGenerator1OnTime));
                OnPropertyChanged(nameof(BlinkGenerator1OnTimeText));
            }
        }


        /// <summary>
        /// Read-only view of the on time as seconds, with one raw step worth 0.1 s.
        /// </summary>
        public string BlinkGenerator1OnTimeText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IBlinkGenerator1 iBlinkGenerator1)
                {
                    // Example: a raw value of 25 gives 25 × 0.1 = 2.5, formatted "0.00" as "2.50
                    // s". The interpolation uses the current culture, so the decimal separator may
                    // be a comma. The highest byte value, 255, shows as "25.50 s".
                    return $"{iBlinkGenerator1.BlinkGenerator1OnTime * 0.1:0.00} s";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Mirrors the on time exactly: same interface test, byte cast, paired notification and 0.1
        /// s scale. The two values are stored separately, and nothing here relates one to the
        /// other.
        /// </summary>
        public uint BlinkGenerator1OffTime
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IBlinkGenerator1 iBlinkGenerator1)
                {
                    return iBlinkGenerator1.BlinkGenerator1OffTime;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IBlinkGenerator1 iBlinkGenerator1)
                {
                    iBlinkGenerator1.BlinkGenerator1OffTime = (byte)value;
                }
                OnPropertyChanged(nameof(BlinkGenerator1OffTime));
                OnPropertyChanged(nameof(BlinkGenerator1OffTimeText));
            }
        }


        public string BlinkGenerator1OffTimeText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IBlinkGenerator1 iBlinkGenerator1)
                {
                    // Example: a raw off time of 5 shows as "0.50 s"; a raw 0 shows as "0.00 s"
                    // and is not treated as a special case.
                    return $"{iBlinkGenerator1.BlinkGenerator1OffTime * 0.1:0.00} s";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// True when the object implements IFade; controls the fade group.
        /// </summary>
        public bool IsFadeEffectVisible
        {
            get
            {
                return CurrentObject is Interfaces.Project.Effects.IFade;
            }
        }

        /// <summary>
        /// Same read, byte-cast write and paired notification pattern as the blink times, but over
        /// IFade.
        /// </summary>
        public uint FadeEffectTime
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IFade iFade)
                {
                    return iFade.FadeEffectTime;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IFade iFade)
                {
                    iFade.FadeEffectTime = (byte)value;
                }
                OnPropertyChanged(nameof(FadeEffectTime));
                OnPropertyChanged(nameof(FadeEffectTimeText));
            }
        }

        public string FadeEffectTimeText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IFade iFade)
                {
                    // The fade uses a finer step than the blink generator, 0.01 s per raw unit.
                    // Example: raw 150 gives "1.50 s", and raw 255 gives "2.55 s".
                    return $"{iFade.FadeEffectTime * 0.01:0.00} s";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// True when the object implements IEnergySavingLamp; controls both its brightness and its
        /// on-time controls.
        /// </summary>
        public bool IsEnergySavingLampEffectVisible
        {
            get
            {
                return CurrentObject is Interfaces.Project.Effects.IEnergySavingLamp;
            }
        }

        /// <summary>
        /// Raw brightness step. The Text companion treats 63 as full brightness, so values written
        /// above 63, which the byte cast still permits, show as more than 100 %.
        /// </summary>
        public uint EnergySavingLampEffectBrightness
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IEnergySavingLamp iEnergySavingLamp)
                {
                    return iEnergySavingLamp.EnergySavingLampEffectBrightness;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IEnergySavingLamp iEnergySavingLamp)
                {
                    iEnergySavingLamp.EnergySavingLampEffectBrightness = (byte)value;
                }
                OnPropertyChanged(nameof(EnergySavingLampEffectBrightness));
                OnPropertyChanged(nameof(EnergySavingLampEffectBrightnessText));
            }
        }

        public string EnergySavingLampEffectBrightnessText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IEnergySavingLamp iEnergySavingLamp)
                {
                    // Percent of a 0 to 63 scale, rounded to a whole number by the "0" format.
                    // Example: raw 32 gives 32 / 63 × 100 ≈ 50.79, shown as "51 %"; raw 63 gives
                    // "100 %".
                    return $"{iEnergySavingLamp.EnergySavingLampEffectBrightness / 63.0 * 100.0:0} %";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Second property of the energy-saving lamp group. It writes the same object as the
        /// brightness but a separate member, and raises only its own pair of notifications.
        /// </summary>
        public uint EnergySavingLampEffectOnTime
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IEnergySavingLamp iEnergySavingLamp)
                {
                    return iEnergySavingLamp.EnergySavingLampEffectOnTime;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IEnergySavingLamp iEnergySavingLamp)
                {
                    iEnergySavingLamp.EnergySavingLampEffectOnTime = (byte)value;
                }
                OnPropertyChanged(nameof(EnergySavingLampEffectOnTime));
                OnPropertyChanged(nameof(EnergySavingLampEffectOnTimeText));
            }
        }

        public string EnergySavingLampEffectOnTimeText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IEnergySavingLamp iEnergySavingLamp)
                {
                    // Step of 0.005 s per raw unit. Example: raw 200 gives 1.00 s, and raw 255
                    // gives 1.275, which the "0.00" format rounds to two decimals.
                    return $"{iEnergySavingLamp.EnergySavingLampEffectOnTime * 0.005:0.00} s";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// True when the object implements INeonLight; controls flash time and flash count.
        /// </summary>
        public bool IsNeonLightEffectVisible
        {
            get
            {
                return CurrentObject is Interfaces.Project.Effects.INeonLight;
            }
        }

        /// <summary>
        /// Raw flash-time step, scaled in its Text companion with the same 0.005 s step as the
        /// energy-saving lamp on time.
        /// </summary>
        public uint NeonLightFlashTime
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.INeonLight iNeonLight)
                {
                    return iNeonLight.NeonLightFlashTime;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.INeonLight iNeonLight)
                {
                    iNeonLight.NeonLightFlashTime = (byte)value;
                }
                OnPropertyChanged(nameof(NeonLightFlashTime));
                OnPropertyChanged(nameof(NeonLightFlashTimeText));
            }
        }

        public string NeonLightFlashTimeText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.INeonLight iNeonLight)
                {
                    // Example: raw 50 gives 50 × 0.005 = 0.25, shown as "0.25 s".
                    return $"{iNeonLight.NeonLightFlashTime * 0.005:0.00} s";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Count of flashes; the value is shown unscaled, so the raw number is the count itself.
        /// </summary>
        public uint NeonLightFlashCount
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.INeonLight iNeonLight)
                {
                    return iNeonLight.NeonLightFlashCount;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.INeonLight iNeonLight)
                {
                    iNeonLight.NeonLightFlashCount = (byte)value;
                }
                OnPropertyChanged(nameof(NeonLightFlashCount));
                OnPropertyChanged(nameof(NeonLightFlashCountText));
            }
        }

        public string NeonLightFlashCountText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.INeonLight iNeonLight)
                {
                    // The "0" format prints the number as a whole value followed by " x"; for
                    // example, raw 3 shows as "3 x".
                    return $"{iNeonLight.NeonLightFlashCount:0} x";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// True when the object implements IFireboxesFlicker; controls rhythm, brightness and the
        /// maximum-brightness switch.
        /// </summary>
        public bool IsFireboxesFlickerVisible
        {
            get
            {
                return CurrentObject is Interfaces.Project.Effects.IFireboxesFlicker;
            }
        }

        /// <summary>
        /// Raw rhythm value, stored through the same byte cast as the other numeric settings.
        /// </summary>
        public uint FireboxesFlickerRhythm
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IFireboxesFlicker iFireboxesFlicker)
                {
                    return iFireboxesFlicker.FireboxesFlickerRhythm;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IFireboxesFlicker iFireboxesFlicker)
                {
                    iFireboxesFlicker.FireboxesFlickerRhythm = (byte)value;
                }
                OnPropertyChanged(nameof(FireboxesFlickerRhythm));
                OnPropertyChanged(nameof(FireboxesFlickerRhythmText));
            }
        }

        public string FireboxesFlickerRhythmText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IFireboxesFlicker iFireboxesFlicker)
                {
                    // Shows the raw rhythm number as is, with no unit and no scaling, unlike most
                    // other Text properties here.
                    return $"{iFireboxesFlicker.FireboxesFlickerRhythm}";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses a much coarser brightness scale than the lamp and smoke effects: the Text companion
        /// treats 7 as full.
        /// </summary>
        public uint FireboxesFlickerBrightness
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IFireboxesFlicker iFireboxesFlicker)
                {
                    return iFireboxesFlicker.FireboxesFlickerBrightness;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IFireboxesFlicker iFireboxesFlicker)
                {
                    iFireboxesFlicker.FireboxesFlickerBrightness = (byte)value;
                }
                OnPropertyChanged(nameof(FireboxesFlickerBrightness));
                OnPropertyChanged(nameof(FireboxesFlickerBrightnessText));
            }
        }

        public string FireboxesFlickerBrightnessText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IFireboxesFlicker iFireboxesFlicker)
                {
                    // Percent of a 0 to 7 scale, rounded to a whole number. Example: raw 3 gives 3
                    // / 7 × 100 ≈ 42.86, shown as "43 %"; raw 7 gives "100 %", and any larger byte
                    // shows above 100 %.
                    return $"{iFireboxesFlicker.FireboxesFlickerBrightness / 7.0 * 100.0:0} %";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The only two-state setting in the view model. It is read and written as bool, with false
        /// as the fallback when the interface is absent.
        /// </summary>
        public bool IsFireboxesFlickerMaxBrightness
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IFireboxesFlicker iFireboxesFlicker)
                {
                    return iFireboxesFlicker.IsFireboxesFlickerMaxBrightness;
                }
                return false;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IFireboxesFlicker iFireboxesFlicker)
                {
                    // Unlike the numeric setters, no cast is involved: the bool passes straight
                    // through to the object.
                    iFireboxesFlicker.IsFireboxesFlickerMaxBrightness = value;
                }
                OnPropertyChanged(nameof(IsFireboxesFlickerMaxBrightness));
                // This notification is raised by a literal string instead of nameof, so renaming
                // properties will not update it through the compiler.
                OnPropertyChanged("IsFireboxesFlickerMaxBrightnessText");
            }
        }

        /// <summary>
        /// True when the object implements ICoupling, the largest group here with six numeric
        /// settings.
        /// </summary>
        public bool IsCouplingVisible
        {
            get
            {
                return CurrentObject is Interfaces.Project.Effects.ICoupling;
            }
        }

        /// <summary>
        /// Repeat count for the coupling, shown unscaled in its Text companion.
        /// </summary>
        public uint CouplingRepeat
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    return iCoupling.CouplingRepeat;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    iCoupling.CouplingRepeat = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingRepeat));
                OnPropertyChanged(nameof(CouplingRepeatText));
            }
        }

        public string CouplingRepeatText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    // Same whole-number count display as the neon flash count, for example raw 2
                    // as "2 x".
                    return $"{iCoupling.CouplingRepeat:0} x";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The three coupling times share the 0.1 s step of the blink generator. Each is stored,
        /// cast and notified on its own.
        /// </summary>
        public uint CouplingTimeActivating
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    return iCoupling.CouplingTimeActivating;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    iCoupling.CouplingTimeActivating = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingTimeActivating));
                OnPropertyChanged(nameof(CouplingTimeActivatingText));
            }
        }

        public string CouplingTimeActivatingText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    // Example: raw 12 gives 12 × 0.1 = 1.2, shown as "1.20 s".
                    return $"{iCoupling.CouplingTimeActivating * 0.1:0.00} s";
                }
                return string.Empty;
            }
        }

        public uint CouplingTimeHolding
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    return iCoupling.CouplingTimeHolding;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    iCoupling.CouplingTimeHolding = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingTimeHolding));
                OnPropertyChanged(nameof(CouplingTimeHoldingText));
            }
        }

        public string CouplingTimeHoldingText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    // Same 0.1 s scale; a raw value of 30 shows as "3.00 s".
                    return $"{iCoupling.CouplingTimeHolding * 0.1:0.00} s";
                }
                return string.Empty;
            }
        }

        public uint CouplingTimeBreak
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    return iCoupling.CouplingTimeBreak;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    iCoupling.CouplingTimeBreak = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingTimeBreak));
                OnPropertyChanged(nameof(CouplingTimeBreakText));
            }
        }

        public string CouplingTimeBreakText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    // Same 0.1 s scale; a raw value of 0 shows as "0.00 s".
                    return $"{iCoupling.CouplingTimeBreak * 0.1:0.00} s";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Raw duty value used while activating. Its Text companion measures it on a 0 to 63 scale,
        /// while the holding value below is measured on a 0 to 255 scale.
        /// </summary>
        public uint CouplingPwmActivating
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    return iCoupling.CouplingPwmActivating;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    iCoupling.CouplingPwmActivating = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingPwmActivating));
                OnPropertyChanged(nameof(CouplingPwmActivatingText));
            }
        }

        public string CouplingPwmActivatingText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    // The (int) cast truncates before formatting, so this percent rounds down,
                    // unlike the lamp and smoke percentages. Example: raw 32 gives 50.79, cut to
                    // 50 and shown as "50 %", where the smoke unit would show "51 %".
                    return $"{(int)(iCoupling.CouplingPwmActivating / 63.0 * 100.0):0} %";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Raw duty value used while holding. This is the only percentage in the file on a 0 to 255
        /// scale.
        /// </summary>
        public uint CouplingPwmHolding
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    return iCoupling.CouplingPwmHolding;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    iCoupling.CouplingPwmHolding = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingPwmHolding));
                OnPropertyChanged(nameof(CouplingPwmHoldingText));
            }
        }

        public string CouplingPwmHoldingText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ICoupling iCoupling)
                {
                    // Dividing by 2.55 maps 255 to 100 %. Example: raw 128 gives ≈ 50.20, rounded
                    // by the "0" format to "50 %"; raw 64 gives ≈ 25.10, shown as "25 %".
                    return $"{iCoupling.CouplingPwmHolding / 2.55:0} %";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// True when the object implements ISmokeUnit; controls waiting time, load threshold and
        /// the two duty values.
        /// </summary>
        public bool IsSmokeUnitControlVisible
        {
            get
            {
                return CurrentObject is Interfaces.Project.Effects.ISmokeUnit;
            }
        }

        public uint SmokeUnitWaitingTime
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    return iSmokeUnit.SmokeUnitWaitingTime;
                }
                return 0;
            }
            // Unlike every other setter here, this one is gated by IsLoaded, inherited from the
            // base class.
            set
            {
                // While IsLoaded is false, the incoming value is dropped and no notification fires
                // at all, so a binding write in that state neither changes the object nor
                // refreshes the label.
                if (IsLoaded)
                {
                    if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                    {
                        iSmokeUnit.SmokeUnitWaitingTime = (byte)value;
                    }
                    OnPropertyChanged(nameof(SmokeUnitWaitingTime));
                    OnPropertyChanged(nameof(SmokeUnitWaitingTimeText));
                }
            }
        }

        public string SmokeUnitWaitingTimeText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    // Same 0.1 s step as the blink and coupling times; for example, raw 40 shows
                    // as "4.00 s".
                    return $"{iSmokeUnit.SmokeUnitWaitingTime * 0.1:0.00} s";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Raw threshold value, written through the usual byte cast and not gated by IsLoaded.
        /// </summary>
        public uint SmokeUnitLoadThreshold
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    return iSmokeUnit.SmokeUnitLoadThreshold;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    iSmokeUnit.SmokeUnitLoadThreshold = (byte)value;
                }
                OnPropertyChanged(nameof(SmokeUnitLoadThreshold));
                OnPropertyChanged(nameof(SmokeUnitLoadThresholdText));
            }
        }

        public string SmokeUnitLoadThresholdText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    // Shown as the raw number, with no unit and no scaling.
                    return $"{iSmokeUnit.SmokeUnitLoadThreshold}";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Raw duty value for the driving mode, measured on the same 0 to 63 scale as the lamp
        /// brightness.
        /// </summary>
        public uint SmokeUnitPwmDrivingMode
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    return iSmokeUnit.SmokeUnitPwmDrivingMode;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    iSmokeUnit.SmokeUnitPwmDrivingMode = (byte)value;
                }
                OnPropertyChanged(nameof(SmokeUnitPwmDrivingMode));
                OnPropertyChanged(nameof(SmokeUnitPwmDrivingModeText));
            }
        }

        public string SmokeUnitPwmDrivingModeText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    // Rounded percentage of 63. For example, raw 16 gives ≈ 25.40, shown as "25
                    // %".
                    return $"{iSmokeUnit.SmokeUnitPwmDrivingMode / 63.0 * 100.0:0} %";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Idle-mode counterpart of the driving-mode duty; it is stored separately and has its own
        /// notification pair.
        /// </summary>
        public uint SmokeUnitPwmIdleMode
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    return iSmokeUnit.SmokeUnitPwmIdleMode;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    iSmokeUnit.SmokeUnitPwmIdleMode = (byte)value;
                }
                OnPropertyChanged(nameof(SmokeUnitPwmIdleMode));
                OnPropertyChanged(nameof(SmokeUnitPwmIdleModeText));
            }
        }


        public string SmokeUnitPwmIdleModeText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.ISmokeUnit iSmokeUnit)
                {
                    // Same 0 to 63 scale as the driving mode; for example, raw 47 gives ≈ 74.60,
                    // shown as "75 %".
                    return $"{iSmokeUnit.SmokeUnitPwmIdleMode / 63.0 * 100.0:0} %";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// True when the object implements IServo1; controls positions A and B and the speed.
        /// </summary>
        public bool IsServo1Visible
        {
            get
            {
                return CurrentObject is Interfaces.Project.Effects.IServo1;
            }
        }

        /// <summary>
        /// The two positions are independent byte values, and nothing here orders A before B or
        /// limits their span.
        /// </summary>
        public uint Servo1PositionA
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo1 iServo1)
                {
                    return iServo1.Servo1PositionA;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo1 iServo1)
                {
                    iServo1.Servo1PositionA = (byte)value;
                }
                OnPropertyChanged(nameof(Servo1PositionA));
                OnPropertyChanged(nameof(Servo1PositionAText));
            }
        }

        public string Servo1PositionAText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo1 iServo1)
                {
                    // The raw value is printed with a degree sign and no scaling, so raw 90 shows
                    // as "90 °".
                    return $"{iServo1.Servo1PositionA} °";
                }
                return string.Empty;
            }
        }

        public uint Servo1PositionB
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo1 iServo1)
                {
                    return iServo1.Servo1PositionB;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo1 iServo1)
                {
                    iServo1.Servo1PositionB = (byte)value;
                }
                OnPropertyChanged(nameof(Servo1PositionB));
                OnPropertyChanged(nameof(Servo1PositionBText));
            }
        }

        public string Servo1PositionBText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo1 iServo1)
                {
                    return $"{iServo1.Servo1PositionB} °";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Servo speed, which the Text companion presents as a time in seconds rather than a rate.
        /// </summary>
        public uint Servo1Speed
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo1 iServo1)
                {
                    return iServo1.Servo1Speed;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo1 iServo1)
                {
                    iServo1.Servo1Speed = (byte)value;
                }
                OnPropertyChanged(nameof(Servo1Speed));
                OnPropertyChanged(nameof(Servo1SpeedText));
            }
        }

        public string Servo1SpeedText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo1 iServo1)
                {
                    // Example: raw 15 gives 15 × 0.1 = 1.5, shown as "1.50 s".
                    return $"{iServo1.Servo1Speed * 0.1:0.00} s";
                }
                return string.Empty;
            }
        }


        /// <summary>
        /// True when the object implements IServo2. Its properties repeat the IServo1 group member
        /// for member, with the same units and scales, against separate interface members.
        /// </summary>
        public bool IsServo2Visible
        {
            get
            {
                return CurrentObject is Interfaces.Project.Effects.IServo2;
            }
        }

        /// <summary>
        /// Independent of Servo1PositionA; an object implementing both servo interfaces keeps two
        /// sets of values.
        /// </summary>
        public uint Servo2PositionA
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo2 iServo2)
                {
                    return iServo2.Servo2PositionA;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo2 iServo2)
                {
                    iServo2.Servo2PositionA = (byte)value;
                }
                OnPropertyChanged(nameof(Servo2PositionA));
                OnPropertyChanged(nameof(Servo2PositionAText));
            }
        }

        public string Servo2PositionAText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo2 iServo2)
                {
                    return $"{iServo2.Servo2PositionA} °";
                }
                return string.Empty;
            }
        }

        public uint Servo2PositionB
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo2 iServo2)
                {
                    return iServo2.Servo2PositionB;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo2 iServo2)
                {
                    iServo2.Servo2PositionB = (byte)value;
                }
                OnPropertyChanged(nameof(Servo2PositionB));
                OnPropertyChanged(nameof(Servo2PositionBText));
            }
        }

        public string Servo2PositionBText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo2 iServo2)
                {
                    // The raw value is printed in degrees without scaling, as for the first servo.
                    return $"{iServo2.Servo2PositionB} °";
                }
                return string.Empty;
            }
        }

        public uint Servo2Speed
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo2 iServo2)
                {
                    return iServo2.Servo2Speed;
                }
                return 0;
            }
            set
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo2 iServo2)
                {
                    iServo2.Servo2Speed = (byte)value;
                }
                OnPropertyChanged(nameof(Servo2Speed));
                OnPropertyChanged(nameof(Servo2SpeedText));
            }
        }

        public string Servo2SpeedText
        {
            get
            {
                if (CurrentObject is Interfaces.Project.Effects.IServo2 iServo2)
                {
                    // Uses the same 0.1 s per step as the first servo's speed.
                    return $"{iServo2.Servo2Speed * 0.1:0.00} s";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The only visibility test here on an interface outside the Effects namespace: it checks
        /// IExtendedBlinkGenerators on CurrentObject.
        /// </summary>
        public bool IsBlinkGeneratorsVisible
        {
            get
            {
                return CurrentObject is Interfaces.Project.IExtendedBlinkGenerators;
            }
        }

        /// <summary>
        /// Read-only list source for a view, with no setter and no change notification. Because
        /// CurrentObject never changes, a binding reads it once and only sees a new array if the
        /// view asks again.
        /// </summary>
        public Interfaces.Project.Effects.IExtendedBlinkGenerator[] ListViewBlinkGeneratorsSource
        {
            get
            {
                if (CurrentObject is Interfaces.Project.IExtendedBlinkGenerators iExtendedBlinkGenerators)
                {
                    // Returns whatever array GetBlinkGenerators hands back, on each read; the
                    // elements are used as they are returned, not copied here.
                    return iExtendedBlinkGenerators.GetBlinkGenerators();
                }
                // Null, not an empty array, when the object lacks the interface, so a consumer
                // should check for null or rely on IsBlinkGeneratorsVisible first.
                return null;
            }
        }
    }
}
