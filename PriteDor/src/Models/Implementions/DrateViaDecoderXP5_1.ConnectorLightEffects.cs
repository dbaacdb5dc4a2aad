/*
 * Maps one output connector's lighting and timing settings for this decoder onto decoder
 * configuration variables and exposes them as typed, change-notifying properties. Every getter
 * reads the variable's Value, or its DefaultValue when Value is null, and every setter writes a
 * byte back and then raises PropertyChanged. The light effect and the turn-on effect share the
 * effect-A code, and the turn-on effect also uses bits 6–7 of flags-A, so each setter adjusts the
 * storage the other reads and announces both. AuxiliaryEffects is a lookup cached from the current
 * effect-A code. Both effect setters drop that cache so the parameter availability, labels and
 * ranges follow the newly chosen code. The auto-off time lives in a per-connector variable that is
 * picked by connector name and created on first access.
 */
using System;
using System.ComponentModel;
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 :
        BaseDecoder,
        IBaseControlTheory,
        IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, INotifyPropertyChanged, ISoundNoiseGate,
        IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1,
        IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement,
        ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, IErrorLog, IFunctionKeyEventTrigger1, ISoundStageAlternativeProcessing, IEquipments
    {
        public partial class DrateViaDecoderXP5_1Connector : BaseDecoderConnector
        {
            /// <summary>
            /// Stored as bit 5 (mask 32) of the flags-A variable. The getter tests only that bit,
            /// so the turn-on bits 6–7 in the same byte do not affect it. For example, flags 0xE0
            /// reads true, and flags 0xC0 reads false.
            /// </summary>
            public override bool AutoOffTimeReOn
            {
                get => ((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 32) > 0;
                set
                {
                    // Both branches start from Value, or DefaultValue if Value is unset, and
                    // change only bit 5. Setting ORs in 32. Clearing ANDs with 0xDF, for example
                    // 0xE0 becomes 0xC0. The other seven bits, including the turn-on effect bits,
                    // are kept.
                    if (value)
                    {
                        FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) | 32);
                    }
                    else
                    {
                        FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0xDF);
                    }

                    OnPropertyChanged(nameof(AutoOffTimeReOn));
                }
            }

            /// <summary>
            /// A get-only auto-property, so it can only be assigned during construction. Otherwise
            /// it stays null.
            /// </summary>
            public override ConfigurationVariable[] AutoOffTimeReOnCv { get; }

            /// <summary>
            /// The variable is built once and cached in autoOffTimeConfigurationVariable. Later
            /// changes to Name do not move it to another offset.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable AutoOffTimeConfigurationVariable
            {
                get
                {
                    if (autoOffTimeConfigurationVariable == null)
                    {
                        // The offset is chosen from the connector name: AUX0_REAR maps to 181 and
                        // AUX1 through AUX9 map to 182 through 190, for example AUX3 gives 184.
                        // Any other name, including one that matches none of these branches, keeps
                        // 180.
                        ushort offset = 180;
                        if (Name.Equals(eConnectorPhysical.AUX0_REAR))
                        {
                            offset = 181;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            offset = 182;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            offset = 183;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            offset = 184;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            offset = 185;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX5))
                        {
                            offset = 186;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX6))
                        {
                            offset = 187;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX7))
                        {
                            offset = 188;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX8))
                        {
                            offset = 189;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX9))
                        {
                            offset = 190;
                        }

                        // The connector name is passed as text along with the fixed label, so the
                        // created variable carries the connector it belongs to.
                        autoOffTimeConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, offset, eConfigurationVariableType.Byte8, Name.ToString(), "Auto Off Time", 6);
                    }

                    return autoOffTimeConfigurationVariable;
                }
            }

            /// <summary>
            /// Reads the raw byte from the per-connector variable, or its default when no value has
            /// been set.
            /// </summary>
            public override uint AutoOffTime
            {
                get => AutoOffTimeConfigurationVariable.Value ?? AutoOffTimeConfigurationVariable.DefaultValue;
                set
                {
                    // The uint is narrowed to a byte, so values above 255 wrap around. For
                    // example, 300 is stored as 44, which is why the maximum below is 255.
                    AutoOffTimeConfigurationVariable.Value = (byte)value;
                    OnPropertyChanged(nameof(AutoOffTime));
                }
            }

            /// <summary>
            /// These are the raw upper bound and the scale factor for AutoOffTime. The largest raw
            /// value, 255, times 0.5 gives 127.5.
            /// </summary>
            public override uint AutoOffTimeMaximum => 255;
            public override double AutoOffTimeMultiplier => 0.5;

            /// <summary>
            /// Builds a new one-element array on every access. The wrapped variable is the same
            /// cached instance each time.
            /// </summary>
            public override ConfigurationVariable[] AutoOffTimeCv => new[] { new ConfigurationVariable(AutoOffTimeConfigurationVariable, true) };

            public override void AutoOffTimeFactoryReset()
            {
                // Writes through the AutoOffTime setter rather than assigning the variable
                // directly, so listeners receive the PropertyChanged event for the reset.
                AutoOffTime = AutoOffTimeConfigurationVariable.DefaultValue;
            }

            public override bool HasLightEffect => true;
            /// <summary>
            /// These 20 effects are the selectable choices. The setter below also accepts some enum
            /// members that are not in this list.
            /// </summary>
            public override eConnectorEffect[] PossibleLightEffects => new[]
            {
                eConnectorEffect.None,
                eConnectorEffect.Dashboard1,
                eConnectorEffect.Dashboard2,
                eConnectorEffect.Simple1,
                eConnectorEffect.SimpleSinus,
                eConnectorEffect.Turn,
                eConnectorEffect.BlinkGenerator,
                eConnectorEffect.NoPolarityReversalTactGeneration,
                eConnectorEffect.Cabin,
                eConnectorEffect.CabinB,
                eConnectorEffect.Doppelblitz,
                eConnectorEffect.Gyrophare,
                eConnectorEffect.MarsLight,
                eConnectorEffect.KlFirebox,
                eConnectorEffect.DbGyro,
                eConnectorEffect.FirePipe,
                eConnectorEffect.DoubleFirebox,
                eConnectorEffect.Chronometer,
                eConnectorEffect.Unbalanced,
                eConnectorEffect.BlinkGeneratorExtended,
            };
            /// <summary>
            /// The getter translates the effect-A code into an effect. Any code that has no case
            /// below, including 0 and the turn-on codes 33, 35, 36 and 37, reads as None.
            /// </summary>
            public override eConnectorEffect LightEffect
            {
                get
                {
                    switch (EffectAConfigurationVariable.Value ?? EffectAConfigurationVariable.DefaultValue)
                    {
                        case 1:
                            return eConnectorEffect.Dashboard1;
                        case 2:
                            return eConnectorEffect.Dashboard2;
                        case 3:
                            return eConnectorEffect.Simple1;
                        case 4:
                            return eConnectorEffect.SimpleSinus;
                        case 10:
                            return eConnectorEffect.Cabin;
                        case 11:
                            return eConnectorEffect.CabinB;
                        case 12:
                            return eConnectorEffect.Doppelblitz;
                        case 13:
                            return eConnectorEffect.Gyrophare;
                        case 14:
                            return eConnectorEffect.MarsLight;
                        case 15:
                            return eConnectorEffect.KlFirebox;
                        case 16:
                            return eConnectorEffect.FirePipe;
                        case 17:
                            return eConnectorEffect.Chronometer;
                        case 18:
                            return eConnectorEffect.Unbalanced;

                        // Codes 20 to 23 all read as Turn. The setter only writes 20 when the
                        // current effect is not already Turn, so a stored 21, 22 or 23 survives a
                        // repeated Turn assignment.
                        case 20:
                        case 21:
                        case 22:
                        case 23:// Turn
                            return eConnectorEffect.Turn;

                        case 30:
                            return eConnectorEffect.DbGyro;
                        case 31:
                            return eConnectorEffect.DoubleFirebox;
                        case 32:
                            return eConnectorEffect.BlinkGeneratorExtended;

                        case 34: // Blink generator
                            return eConnectorEffect.BlinkGenerator;

                        case 38:
                            return eConnectorEffect.NoPolarityReversalTactGeneration;
                    }

                    return eConnectorEffect.None;
                }
                set
                {
                    // Drops the cached auxiliary effect information so that AuxiliaryEffects is
                    // rebuilt from the code written below on its next access.
                    auxiliaryEffects = null;
                    // Writing effect-A replaces whatever code it held before, including a turn-on
                    // code such as 33. A value with no case here leaves the variable unchanged,
                    // but the notifications below are still raised.
                    switch (value)
                    {
                        case eConnectorEffect.None: EffectAConfigurationVariable.Value = 0; break;
                        case eConnectorEffect.Dashboard1: EffectAConfigurationVariable.Value = 1; break;
                        case eConnectorEffect.Dashboard2: EffectAConfigurationVariable.Value = 2; break;
                        case eConnectorEffect.Simple1: EffectAConfigurationVariable.Value = 3; break;
                        case eConnectorEffect.SimpleSinus: EffectAConfigurationVariable.Value = 4; break;
                        case eConnectorEffect.Cabin: EffectAConfigurationVariable.Value = 10; break;
                        case eConnectorEffect.CabinB: EffectAConfigurationVariable.Value = 11; break;
                        case eConnectorEffect.Doppelblitz: EffectAConfigurationVariable.Value = 12; break;
                        case eConnectorEffect.Gyrophare: EffectAConfigurationVariable.Value = 13; break;
                        case eConnectorEffect.MarsLight: EffectAConfigurationVariable.Value = 14; break;
                        case eConnectorEffect.KlFirebox: EffectAConfigurationVariable.Value = 15; break;
                        case eConnectorEffect.FirePipe: EffectAConfigurationVariable.Value = 16; break;
                        case eConnectorEffect.Chronometer: EffectAConfigurationVariable.Value = 17; break;
                        case eConnectorEffect.Unbalanced: EffectAConfigurationVariable.Value = 18; break;
                        case eConnectorEffect.Turn:
                            // Reads LightEffect before writing, so a code of 21, 22 or 23 is kept
                            // instead of being reset to 20. For example, with 22 stored, assigning
                            // Turn keeps 22.
                            if (LightEffect != eConnectorEffect.Turn)
                            {
                                EffectAConfigurationVariable.Value = 20;
                            }
                            OnPropertyChanged(nameof(ExtendedBlinkGeneratorIndex));
                            break;

                        case eConnectorEffect.DbGyro: EffectAConfigurationVariable.Value = 30; break;
                        case eConnectorEffect.DoubleFirebox: EffectAConfigurationVariable.Value = 31; break;
                        case eConnectorEffect.BlinkGeneratorExtended: EffectAConfigurationVariable.Value = 32; break;
                        case eConnectorEffect.BlinkGenerator: EffectAConfigurationVariable.Value = 34; break;
                        case eConnectorEffect.NoPolarityReversalTactGeneration: EffectAConfigurationVariable.Value = 38; break;
                        case eConnectorEffect.AlternatingAtDifferentialSpeed: EffectAConfigurationVariable.Value = 40; break;
                        case eConnectorEffect.WaveformWithOffset: EffectAConfigurationVariable.Value = 41; break;
                        case eConnectorEffect.HhpLine: EffectAConfigurationVariable.Value = 42; break;
                        case eConnectorEffect.Sncf1: EffectAConfigurationVariable.Value = 60; break;
                        case eConnectorEffect.Sncf3: EffectAConfigurationVariable.Value = 61; break;
                    }
                    // TurnOnEffect and both parameter availabilities depend on the same effect-A
                    // code, so they are announced along with LightEffect.
                    OnPropertyChanged(nameof(LightEffect));
                    OnPropertyChanged(nameof(TurnOnEffect));
                    OnPropertyChanged(nameof(HasCurrentLightEffectParameter1));
                    OnPropertyChanged(nameof(HasCurrentLightEffectParameter2));
                }
            }

            /// <summary>
            /// Builds a new array on each access, wrapping the shared effect-A variable.
            /// </summary>
            public override ConfigurationVariable[] LightEffectCv => new[] { new ConfigurationVariable(EffectAConfigurationVariable, true) };

            public override bool HasTurnOnEffect => true;

            public override eConnectorTurnOnEffect[] PossibleTurnOnEffects => new[]
            {
                eConnectorTurnOnEffect.None,
                eConnectorTurnOnEffect.UnbalancedRg,
                eConnectorTurnOnEffect.UnbalancedGr,
                eConnectorTurnOnEffect.Alternating,
                eConnectorTurnOnEffect.Slowly,
                eConnectorTurnOnEffect.Immediately,
                eConnectorTurnOnEffect.Immediately30,
                eConnectorTurnOnEffect.Power,
            };

            /// <summary>
            /// The getter checks the effect-A code first and the flag bits only after that. A
            /// stored turn-on code such as 35 therefore wins over any setting of bits 6–7.
            /// </summary>
            public override eConnectorTurnOnEffect TurnOnEffect
            {
                get
                {
                    switch (EffectAConfigurationVariable.Value ?? EffectAConfigurationVariable.DefaultValue)
                    {
                        case 33:
                            return eConnectorTurnOnEffect.Power;

                        case 35:
                            return eConnectorTurnOnEffect.Slowly;
                        case 36:
                            return eConnectorTurnOnEffect.Immediately;
                        case 37:
                            return eConnectorTurnOnEffect.Immediately30;
                    }
                    // The top two bits of flags-A, taken with mask 0xC0, select the effect. 0xC0
                    // reads as UnbalancedRg, 0x40 as UnbalancedGr, 0x80 as Alternating, and 0x00
                    // falls through to None. For example, flags 0xE5 masked with 0xC0 gives 0xC0,
                    // which is UnbalancedRg.
                    if (((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0xC0) == 0xC0)
                    {
                        return eConnectorTurnOnEffect.UnbalancedRg;
                    }

                    if (((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0xC0) == 0x40)
                    {
                        return eConnectorTurnOnEffect.UnbalancedGr;
                    }

                    if (((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0xC0) == 0x80)
                    {
                        return eConnectorTurnOnEffect.Alternating;
                    }

                    return eConnectorTurnOnEffect.None;
                }
                set
                {
                    // Clears the auxiliary-effect cache for the same reason as the LightEffect
                    // setter, because some branches below rewrite effect-A.
                    auxiliaryEffects = null;
                    switch (value)
                    {
                        case eConnectorTurnOnEffect.None:
                            // Effect-A is zeroed only when it currently holds one of the four
                            // code-based turn-on effects. A light effect stored there, such as
                            // Cabin (10), is therefore left alone when the turn-on effect is
                            // cleared.
                            if (Array.IndexOf(new[] { eConnectorTurnOnEffect.Power, eConnectorTurnOnEffect.Slowly, eConnectorTurnOnEffect.Immediately, eConnectorTurnOnEffect.Immediately30 }, TurnOnEffect) > -1)
                            {
                                EffectAConfigurationVariable.Value = 0;
                            }
                            // AND with 0x3F clears bits 6–7 and keeps bits 0–5, including the
                            // auto-off re-on bit 5. For example, 0xE0 becomes 0x20.
                            FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F);
                            break;
                        case eConnectorTurnOnEffect.Power:
                            // The code-based turn-on effects occupy effect-A, which overwrites any
                            // light effect stored there. They also clear the flag bits, so a later
                            // reset of effect-A cannot expose an old flag-based effect.
                            EffectAConfigurationVariable.Value = 33;
                            FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F);
                            break;
                        case eConnectorTurnOnEffect.Slowly:
                            EffectAConfigurationVariable.Value = 35;
                            FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F);
                            break;
                        case eConnectorTurnOnEffect.Immediately:
                            EffectAConfigurationVariable.Value = 36;
                            FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F);
                            break;
                        case eConnectorTurnOnEffect.Immediately30:
                            EffectAConfigurationVariable.Value = 37;
                            FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F);
                            break;

                        case eConnectorTurnOnEffect.UnbalancedRg:
                            // Keeps bits 0–5 and then sets both top bits. For example, 0x25
                            // becomes 0xE5.
                            FlagsAConfigurationVariable.Value = (byte)(((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F) | 0xC0);
                            // When LightEffect reads None, effect-A may still hold a turn-on code
                            // from 33 to 37, and that code would win in the getter. Writing 0
                            // removes it so the flag bits just set become visible. A real light
                            // effect in effect-A is kept.
                            if (LightEffect == eConnectorEffect.None)
                            {
                                EffectAConfigurationVariable.Value = 0;
                            }

                            break;
                        case eConnectorTurnOnEffect.UnbalancedGr:
                            // Keeps bits 0–5 and sets only bit 6, which gives the 0x40 pattern the
                            // getter reads as UnbalancedGr.
                            FlagsAConfigurationVariable.Value = (byte)(((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F) | 0x40);
                            if (LightEffect == eConnectorEffect.None)
                            {
                                EffectAConfigurationVariable.Value = 0;
                            }

                            break;
                        case eConnectorTurnOnEffect.Alternating:
                            // Keeps bits 0–5 and sets only bit 7, which gives the 0x80 pattern the
                            // getter reads as Alternating.
                            FlagsAConfigurationVariable.Value = (byte)(((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F) | 0x80);
                            if (LightEffect == eConnectorEffect.None)
                            {
                                EffectAConfigurationVariable.Value = 0;
                            }
                            break;
                    }
                    // Several branches touch both variables, so the light effect and the
                    // blink-generator index are announced together with the turn-on effect.
                    OnPropertyChanged(nameof(TurnOnEffect));
                    OnPropertyChanged(nameof(LightEffect));
                    OnPropertyChanged(nameof(ExtendedBlinkGeneratorIndex));
                }
            }

            public override ConfigurationVariable[] TurnOnEffectCv => new[] { new ConfigurationVariable(FlagsAConfigurationVariable, true) };

            public override bool HasCouplingPwmActivating => true;

            /// <summary>
            /// Reads and writes the PWM-A byte directly, with no range check here.
            /// </summary>
            public override byte CouplingPwmActivating
            {
                get => PwmAConfigurationVariable.Value ?? PwmAConfigurationVariable.DefaultValue;
                set
                {
                    PwmAConfigurationVariable.Value = value;
                    OnPropertyChanged(nameof(CouplingPwmActivating));
                }
            }

            public override ConfigurationVariable[] CouplingPwmActivatingCv => new[] { new ConfigurationVariable(PwmAConfigurationVariable, true) };

            /// <summary>
            /// The raw maximum is 64 and the multiplier is 100/64 = 1.5625. A raw 64 therefore
            /// scales to 100, and a raw 32 to 50.
            /// </summary>
            public override uint CouplingPwmActivatingMaximum => 64;

            public override double CouplingPwmActivatingMultiplier => 100.0 / 64.0;

            /// <summary>
            /// The information is looked up from the effect-A code and cached in auxiliaryEffects.
            /// Both effect setters reset it to null. If the lookup itself returns null, nothing is
            /// cached and the lookup runs again on every access.
            /// </summary>
            public AuxiliaryEffectInformation AuxiliaryEffects
            {
                get
                {
                    if (auxiliaryEffects == null)
                    {
                        auxiliaryEffects = AuxiliaryEffectInformation.GetAuxiliaryEffectInformation(EffectAConfigurationVariable.Value ?? EffectAConfigurationVariable.DefaultValue);
                    }

                    return auxiliaryEffects;
                }
            }

            /// <summary>
            /// Parameter 1 is backed by the Pwm2 fields of the auxiliary information. When no
            /// information exists for the current code, this property is false.
            /// </summary>
            public override bool HasCurrentLightEffectParameter1 => AuxiliaryEffects != null && AuxiliaryEffects.HasPwm2;

            public override string CurrentLightEffectParameter1Translation => AuxiliaryEffects != null ? AuxiliaryEffects.Pwm2Translation : string.Empty;

            /// <summary>
            /// Without auxiliary information, the range falls back to 0 to 1, the value reads 0,
            /// the multiplier is 1.0 and the Cv list is null.
            /// </summary>
            public override double CurrentLightEffectParameter1Minimum => AuxiliaryEffects?.Pwm2Min ?? 0;

            public override double CurrentLightEffectParameter1Maximum => AuxiliaryEffects?.Pwm2Max ?? 1;

            public override double CurrentLightEffectParameter1
            {
                // Parameter 1 returns the stored byte, or its default, only while auxiliary
                // information exists. Otherwise it returns 0.
                get => AuxiliaryEffects != null ? Param1AConfigurationVariable.Value ?? Param1AConfigurationVariable.DefaultValue : 0;
                set
                {
                    // Without auxiliary information the write is skipped, but the change
                    // notification below still fires.
                    if (AuxiliaryEffects != null)
                    {
                        // Casting the double to a byte drops the fractional part, so 12.7 is
                        // stored as 12.
                        Param1AConfigurationVariable.Value = (byte)value;
                    }

                    OnPropertyChanged(nameof(CurrentLightEffectParameter1));
                }
            }

            public override double CurrentLightEffectParameter1Multiplier => AuxiliaryEffects?.Pwm2Factor ?? 1.0;

            /// <summary>
            /// Returns null rather than an empty array when the current effect has no auxiliary
            /// information.
            /// </summary>
            public override ConfigurationVariable[] CurrentLightEffectParameter1Cv => AuxiliaryEffects != null ? new[] { new ConfigurationVariable(Param1AConfigurationVariable, true) } : null;

            /// <summary>
            /// Parameter 2 mirrors parameter 1. It uses the Pwm3 fields and the param-2 variable,
            /// with the same fallbacks when no auxiliary information exists.
            /// </summary>
            public override bool HasCurrentLightEffectParameter2 => AuxiliaryEffects != null && AuxiliaryEffects.HasPwm3;
            public override string CurrentLightEffectParameter2Translation => AuxiliaryEffects != null ? AuxiliaryEffects.Pwm3Translation : string.Empty;
            public override double CurrentLightEffectParameter2Minimum => AuxiliaryEffects?.Pwm3Min ?? 0;
            public override double CurrentLightEffectParameter2Maximum => AuxiliaryEffects?.Pwm3Max ?? 1;
            public override double CurrentLightEffectParameter2
            {
                get => AuxiliaryEffects != null ? Param2AConfigurationVariable.Value ?? Param2AConfigurationVariable.DefaultValue : 0;
                // As with parameter 1, the write happens only when auxiliary information exists,
                // the fractional part is truncated by the byte cast, and the notification is
                // always raised.
                set
                {
                    if (AuxiliaryEffects != null)
                    {
                        Param2AConfigurationVariable.Value = (byte)value;
                    }

                    OnPropertyChanged(nameof(CurrentLightEffectParameter2));
                }
            }

            public override double CurrentLightEffectParameter2Multiplier => AuxiliaryEffects?.Pwm3Factor ?? 1.0;

            public override ConfigurationVariable[] CurrentLightEffectParameter2Cv => AuxiliaryEffects != null ? new[] { new ConfigurationVariable(Param2AConfigurationVariable, true) } : null;

            /// <summary>
            /// A get-only auto-property, so it can only be set during construction and otherwise
            /// stays false.
            /// </summary>
            public override bool HasExtendedBlinkGeneratorCross { get; }
        }
    }
}
