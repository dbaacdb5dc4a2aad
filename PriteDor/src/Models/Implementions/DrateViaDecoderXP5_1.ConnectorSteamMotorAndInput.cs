/*
 * Maps the connector's effect, steam, motor and input settings onto a few packed configuration
 * variables: EffectA, Param1A, Param2A, PwmA and FlagsA for one effect slot, and EffectB and
 * FlagsB for a second. Each getter reads the stored value, using the default when the value is
 * unset, and decodes an effect code or bit field from it. Each setter writes a code or masks bits,
 * then raises change notifications for itself and for other properties that read the same
 * variables. Several property groups share one variable: Param1A is read as steam load PWM, steam
 * drive PWM, motor start-up time and input function key, and FlagsA holds the input mode in bits
 * 0–2 and pull-up/pull-down in bits 6–7. Writing one group therefore changes what the others read
 * back.
 */
using System;
using System.Text;

using BrilaTor.Enums;
using BrilaTor.Interfaces;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Interfaces.Project.BrakeControl;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {

        public partial class DrateViaDecoderXP5_1Connector : BaseDecoderConnector
        {
            /// <summary>
            /// Second turn-on effect. It is stored either as an effect code in EffectB or as the
            /// top two bits of FlagsB.
            /// </summary>
            public override eConnectorTurnOnEffect TurnOnEffect2
            {
                get
                {
                    // The EffectB codes are checked first. The FlagsB bits are only looked at when
                    // EffectB holds none of the four listed codes.
                    var EffectB = EffectBConfigurationVariable.Value ?? EffectBConfigurationVariable.DefaultValue;
                    switch (EffectB)
                    {
                        case 33: return eConnectorTurnOnEffect.SausagePushWithBlueFlash;
                        case 35: return eConnectorTurnOnEffect.SteelCoal;
                        case 36: return eConnectorTurnOnEffect.Vapour;
                        case 37: return eConnectorTurnOnEffect.Torch;
                        default:
                            {
                                // Only bits 6–7 of FlagsB decide the effect. For example, FlagsB
                                // 0xC5 & 0xC0 = 0xC0 gives FireboxUnion, 0x45 gives 0x40, and 0x05
                                // gives 0x00, which falls through to None.
                                if (((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0xC0) == 0xC0) return eConnectorTurnOnEffect.FireboxUnion;
                                if (((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0xC0) == 0x40) return eConnectorTurnOnEffect.Sbb4nOrControlLighting;
                                if (((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0xC0) == 0x80) return eConnectorTurnOnEffect.ArcWeldingOrAccount;
                                return eConnectorTurnOnEffect.None;
                            }
                    }
                }
                set
                {
                    switch (value)
                    {
                        case eConnectorTurnOnEffect.None:
                            // The getter runs here before anything is written, so EffectB is
                            // zeroed only if the current effect came from an EffectB code. Any
                            // other EffectB value is left for other effects to use.
                            if (Array.IndexOf(new eConnectorTurnOnEffect[] { eConnectorTurnOnEffect.SausagePushWithBlueFlash, eConnectorTurnOnEffect.SteelCoal, eConnectorTurnOnEffect.Vapour, eConnectorTurnOnEffect.Torch }, TurnOnEffect2) > -1) EffectBConfigurationVariable.Value = 0;
                            // Masking with 0x3F clears the two effect bits and keeps the lower six
                            // bits of FlagsB.
                            FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0x3F);
                            break;
                        case eConnectorTurnOnEffect.SausagePushWithBlueFlash:
                            // Code-based effects store their code in EffectB and clear FlagsB bits
                            // 6–7, so the flag-based effects cannot also be read back.
                            EffectBConfigurationVariable.Value = 33; FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0x3F);
                            break;
                        case eConnectorTurnOnEffect.SteelCoal:
                            EffectBConfigurationVariable.Value = 35; FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0x3F);
                            break;
                        case eConnectorTurnOnEffect.Vapour:
                            EffectBConfigurationVariable.Value = 36; FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0x3F);
                            break;
                        case eConnectorTurnOnEffect.Torch:
                            EffectBConfigurationVariable.Value = 37; FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0x3F);
                            break;
                        case eConnectorTurnOnEffect.FireboxUnion:
                            // The & runs before the |, so 0x85 becomes (0x85 & 0x3F) | 0xC0 =
                            // 0xC5, which keeps the low six bits. EffectB is zeroed only while
                            // LightEffect reads None.
                            FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0x3F | 0xC0);
                            if (LightEffect == eConnectorEffect.None) EffectBConfigurationVariable.Value = 0;
                            break;
                        case eConnectorTurnOnEffect.Sbb4nOrControlLighting:
                            FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0x3F | 0x40);
                            if (LightEffect == eConnectorEffect.None) EffectBConfigurationVariable.Value = 0;
                            break;
                        case eConnectorTurnOnEffect.ArcWeldingOrAccount:
                            FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 0x3F | 0x80);
                            if (LightEffect == eConnectorEffect.None) EffectBConfigurationVariable.Value = 0;
                            break;
                    }

                    // These notifications fire after every branch, including a value no case
                    // matches, where nothing was written.
                    OnPropertyChanged("TurnOnEffect2");
                    OnPropertyChanged("LightEffect");
                    OnPropertyChanged("ExtendedBlinkGeneratorIndex");
                }
            }
            /// <summary>
            /// Only FlagsB is listed here, although the code-based branches write EffectB.
            /// </summary>
            public override ConfigurationVariable[] TurnOnEffect2Cv => new ConfigurationVariable[] { new ConfigurationVariable(FlagsBConfigurationVariable, true) };

            /// <summary>
            /// Offered when the car's command station is the virtual one, or when the decoder
            /// firmware is at least 1.7.7. Version compares part by part, so 1.7.10 also qualifies.
            /// </summary>
            public override bool HasSteamActivityRegulated => (Decoder.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.VirtualCommandStation) || ((Decoder as DrateViaDecoderXP5_1).FirmwareVersionXP5_1 >= new Version(1, 7, 7));

            public override bool IsSteamActivityRegulated
            {
                get
                {
                    // Any EffectA code other than 42 reads as regulated, including 40 and 41 from
                    // IsSteamPwmBasedOnLoad and 255 from a disabled input.
                    return (EffectAConfigurationVariable.Value ?? EffectAConfigurationVariable.DefaultValue) != 42;
                }
                set
                {
                    // Turning regulation on goes through IsSteamPwmBasedOnLoad, which sets EffectA
                    // to 40 and raises that property's own notifications.
                    if (value) IsSteamPwmBasedOnLoad = true;
                    else
                    {
                        EffectAConfigurationVariable.Value = 42;
                        Param1AConfigurationVariable.Value = 0;
                        Param2AConfigurationVariable.Value = 0;
                        // Turning regulation off clears both parameters and bits 6–7 of FlagsA. On
                        // IN1 those same bits are the input pull-up/pull-down, so that setting
                        // reads back as None afterwards.
                        FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F);
                    }

                    OnPropertyChanged("IsSteamActivityRegulated");
                }
            }
            public override ConfigurationVariable[] IsSteamActivityRegulatedCv => null;

            public override byte SteamPwmActivating
            {
                // PwmA is also read by MotorPwm, so the two properties always show the same byte.
                get => PwmAConfigurationVariable.Value ?? PwmAConfigurationVariable.DefaultValue;
                set { PwmAConfigurationVariable.Value = value; OnPropertyChanged("SteamPwmActivating"); }
            }
            public override ConfigurationVariable[] SteamPwmActivatingCv => new ConfigurationVariable[] { new ConfigurationVariable(PwmAConfigurationVariable, true) };

            public override bool HasSteamPwmLoad => IsSteamPwmBasedOnLoad;
            public override byte SteamPwmLoad
            {
                // SteamPwmLoad and SteamPwmDrive both read Param1A. Each setter raises both
                // notifications so that either view refreshes.
                get => Param1AConfigurationVariable.Value ?? Param1AConfigurationVariable.DefaultValue;
                set { Param1AConfigurationVariable.Value = value; OnPropertyChanged("SteamPwmDrive"); OnPropertyChanged("SteamPwmLoad"); }
            }
            public override ConfigurationVariable[] SteamPwmLoadCv => new ConfigurationVariable[] { new ConfigurationVariable(Param1AConfigurationVariable, true) };

            public override bool IsSteamPwmBasedOnLoad
            {
                // Only EffectA 40 means load-based. Writing false stores 41, which
                // IsSteamActivityRegulated still treats as regulated.
                get => (EffectAConfigurationVariable.Value ?? EffectAConfigurationVariable.DefaultValue) == 40;
                set
                {
                    if (value) EffectAConfigurationVariable.Value = 40;
                    else EffectAConfigurationVariable.Value = 41;

                    // The Has* properties that depend on this mode are recomputed from it, so
                    // their notifications are raised here as well.
                    OnPropertyChanged("IsSteamPwmBasedOnLoad");
                    OnPropertyChanged("HasSteamPwmLoad");
                    OnPropertyChanged("SteamLoadThreshold");
                    OnPropertyChanged("SteamPwmDrive");
                    OnPropertyChanged("SteamSpeedThreshold");
                }
            }
            public override ConfigurationVariable[] IsSteamPwmBasedOnLoadCv { get; }

            public override bool HasSteamLoadThreshold => IsSteamPwmBasedOnLoad;
            public override byte SteamLoadThreshold
            {
                // Param2A is also read by MotorStoppingTime.
                get => Param2AConfigurationVariable.Value ?? Param2AConfigurationVariable.DefaultValue;
                set { Param2AConfigurationVariable.Value = value; OnPropertyChanged("SteamLoadThreshold"); OnPropertyChanged("SteamSpeedThreshold"); }
            }
            public override ConfigurationVariable[] SteamLoadThresholdCv => new ConfigurationVariable[] { new ConfigurationVariable(Param2AConfigurationVariable, true) };

            public override bool HasSteamPwmDrive => !IsSteamPwmBasedOnLoad;
            public override byte SteamPwmDrive
            {
                get => Param1AConfigurationVariable.Value ?? Param1AConfigurationVariable.DefaultValue;
                set { Param1AConfigurationVariable.Value = value; OnPropertyChanged("SteamPwmDrive"); OnPropertyChanged("SteamPwmLoad"); }
            }
            public override ConfigurationVariable[] SteamPwmDriveCv => new ConfigurationVariable[] { new ConfigurationVariable(Param1AConfigurationVariable, true) };

            /// <summary>
            /// Never offered, because SteamSpeedThreshold has no backing variable here.
            /// </summary>
            public override bool HasSteamSpeedThreshold => false;

            public override byte MotorPwm { get => PwmAConfigurationVariable.Value ?? PwmAConfigurationVariable.DefaultValue; set { PwmAConfigurationVariable.Value = value; OnPropertyChanged("MotorPwm"); } }
            /// <summary>
            /// Each motor setting offers its variable list only when AuxiliaryEffects2 is non-null,
            /// and returns null otherwise.
            /// </summary>
            public override ConfigurationVariable[] MotorPwmCv => AuxiliaryEffects2 == null ? null : new ConfigurationVariable[] { new ConfigurationVariable(PwmAConfigurationVariable, true) };

            /// <summary>
            /// The raw range 0–64 is scaled by 1.5625, so the maximum 64 shows as 100.
            /// </summary>
            public override uint MotorPwmMaximum => 64;
            public override double MotorPwmMultiplier => 1.5625;

            /// <summary>
            /// Param1A is reused for the start-up time. With the multiplier 0.1, the maximum raw
            /// value 255 shows as 25.5.
            /// </summary>
            public override byte MotorStartUpTime { get => Param1AConfigurationVariable.Value ?? Param1AConfigurationVariable.DefaultValue; set { Param1AConfigurationVariable.Value = value; OnPropertyChanged("MotorStartUpTime"); } }
            public override ConfigurationVariable[] MotorStartUpTimeCv => AuxiliaryEffects2 == null ? null : new ConfigurationVariable[] { new ConfigurationVariable(Param1AConfigurationVariable, true) };

            public override uint MotorStartUpTimeMaximum => 255;
            public override double MotorStartUpTimeMultiplier => 0.1;

            /// <summary>
            /// Param2A is reused for the stopping time and scales the same way, with 255 shown as
            /// 25.5.
            /// </summary>
            public override byte MotorStoppingTime { get => Param2AConfigurationVariable.Value ?? Param2AConfigurationVariable.DefaultValue; set { Param2AConfigurationVariable.Value = value; OnPropertyChanged("MotorStoppingTime"); } }
            public override ConfigurationVariable[] MotorStoppingTimeCv => AuxiliaryEffects2 == null ? null : new ConfigurationVariable[] { new ConfigurationVariable(Param2AConfigurationVariable, true) };

            public override uint MotorStoppingTimeMaximum => 255;
            public override double MotorStoppingTimeMultiplier => 0.1;

            /// <summary>
            /// Input use, pull-up/pull-down and trigger are only offered on the IN1 connector. On
            /// any other connector the getters return None and the setters write nothing.
            /// </summary>
            public override bool HasConnectorInputUsing => Name.Equals(eConnectorPhysical.IN1);

            public override eConnectorInputUsing ConnectorInputUsing
            {
                get
                {
                    if (HasConnectorInputUsing)
                    {
                        // The decoder-wide wheel-sensor setting is checked before EffectA, so it
                        // takes precedence over whatever code EffectA holds.
                        if (((DrateViaDecoderXP5_1)Decoder).IsSoundSettingUseWheelSensor) return eConnectorInputUsing.WheelSensor;
                        // EffectA 255 is Disabled. Code 71 is an input, decided by the low three
                        // bits of FlagsA: zero means the function key trigger (key number in Param1A), any other value the other input use.
                        // Any other code also reads as Disabled.
                        if ((EffectAConfigurationVariable.Value ?? EffectAConfigurationVariable.DefaultValue) != 255)
                        {
                            if ((EffectAConfigurationVariable.Value ?? EffectAConfigurationVariable.DefaultValue) == 71)
                            {
                                // For example, FlagsA 0x40 & 0x07 = 0 gives TriggerFunctionKey,
                                // and 0x42 & 0x07 = 2 gives LoadInACrossFigure.
                                if (((byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x07) == 0)) return eConnectorInputUsing.TriggerFunctionKey;
                                else return eConnectorInputUsing.LoadInACrossFigure;
                            }
                        }
                    }
                    // Reached on other connectors, on EffectA 255, and on any EffectA code other
                    // than 71.
                    return eConnectorInputUsing.None;
                }
                set
                {
                    // On non-IN1 connectors nothing is written, but the notifications below still
                    // fire.
                    if (HasConnectorInputUsing)
                    {
                        switch (value)
                        {
                            // EffectA is left as it is, because the getter reports WheelSensor
                            // from the decoder flag alone.
                            case eConnectorInputUsing.WheelSensor: ((DrateViaDecoderXP5_1)Decoder).IsSoundSettingUseWheelSensor = true; OnPropertyChanged("ConnectorInputPullUpPullDown"); OnPropertyChanged("ConnectorInputTrigger"); break;
                            // Masking with 0xF8 clears only the mode bits 0–2 and keeps the
                            // pull-up/pull-down bits 6–7.
                            case eConnectorInputUsing.None:
                                ((DrateViaDecoderXP5_1)Decoder).IsSoundSettingUseWheelSensor = false; EffectAConfigurationVariable.Value = 255; Param1AConfigurationVariable.Value = 0; FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0xF8);
                                break;
                            case eConnectorInputUsing.TriggerFunctionKey:
                                ((DrateViaDecoderXP5_1)Decoder).IsSoundSettingUseWheelSensor = false; EffectAConfigurationVariable.Value = 71;
                                // A key number outside 1 to the number of function keys is
                                // replaced by 3. For example, with ten keys, 0 or 12 becomes 3 and
                                // 5 is kept.
                                if ((Param1AConfigurationVariable.Value ?? Param1AConfigurationVariable.DefaultValue) < 1 || (Param1AConfigurationVariable.Value ?? Param1AConfigurationVariable.DefaultValue) > ((DrateViaDecoderXP5_1)Decoder).GetFunctionKeys().Length) Param1AConfigurationVariable.Value = 3;
                                // With the low three bits cleared, the getter reads TriggerFunctionKey.
                                FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0xF8);
                                ((DrateViaDecoderXP5_1)Decoder).OnPropertyChanged("FunctionKeyEventTrigger1FunctionKey");
                                break;
                            // Param1A is zeroed and mode 2 is set in bits 0–2. For example, FlagsA
                            // 0x45 becomes (0x45 & 0xF8) + 2 = 0x42, which keeps the pull-up bit.
                            case eConnectorInputUsing.LoadInACrossFigure:
                                ((DrateViaDecoderXP5_1)Decoder).IsSoundSettingUseWheelSensor = false; EffectAConfigurationVariable.Value = 71; Param1AConfigurationVariable.Value = 0; FlagsAConfigurationVariable.Value = (byte)(((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0xF8) + 2);
                                break;
                        }
                    }

                    // These notifications fire for every value. The decoder-level names cover the
                    // connector list and the function-key trigger settings that read the same
                    // variables.
                    OnPropertyChanged("ConnectorInputUsing");
                    ((DrateViaDecoderXP5_1)Decoder).OnPropertyChanged("GetConnectors");
                    ((DrateViaDecoderXP5_1)Decoder).OnPropertyChanged("IsFunctionKeyEventTrigger1Enabled");
                    ((DrateViaDecoderXP5_1)Decoder).OnPropertyChanged("FunctionKeyEventTrigger1FunctionKey");
                    ((DrateViaDecoderXP5_1)Decoder).OnPropertyChanged("HasConnectorInputTriggerTimeout");
                }
            }
            /// <summary>
            /// The order of this array is the order in which the options are offered.
            /// </summary>
            public override eConnectorInputUsing[] ConnectorInputUsings => new eConnectorInputUsing[] { eConnectorInputUsing.None, eConnectorInputUsing.WheelSensor, eConnectorInputUsing.TriggerFunctionKey, eConnectorInputUsing.LoadInACrossFigure };
            /// <summary>
            /// This covers the decoder's wheel-sensor variable plus EffectA and FlagsA, which
            /// together decide the getter's result.
            /// </summary>
            public override ConfigurationVariable[] ConnectorInputUsingCv => new ConfigurationVariable[] { new ConfigurationVariable(((DrateViaDecoderXP5_1)Decoder).IsSoundSettingUseWheelSensorConfigurationVariable, true), new ConfigurationVariable(EffectAConfigurationVariable, true), new ConfigurationVariable(FlagsAConfigurationVariable, true) };

            public override bool HasConnectorInputPullUpPullDown => Name.Equals(eConnectorPhysical.IN1);
            public override eConnectorInputPullUpPullDown ConnectorInputPullUpPullDown
            {
                get
                {
                    if (HasConnectorInputPullUpPullDown)
                    {
                        // PullUp is tested first, so FlagsA with both bits set (0xC0 or higher)
                        // reads as PullUp.
                        if (((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x40) > 0) return eConnectorInputPullUpPullDown.PullUp;
                        if (((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x80) > 0) return eConnectorInputPullUpPullDown.PullDown;
                    }
                    return eConnectorInputPullUpPullDown.None;
                }
                set
                {
                    if (HasConnectorInputPullUpPullDown)
                    {
                        // Each branch first clears bits 6–7 with 0x3F, so the setter never leaves
                        // both bits set. Any value other than PullUp or PullDown clears both bits.
                        if (value == eConnectorInputPullUpPullDown.PullUp)
                        {
                            FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F | 0x40);
                        }
                        else if (value == eConnectorInputPullUpPullDown.PullDown)
                        {
                            FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F | 0x80);
                        }
                        else
                        {
                            FlagsAConfigurationVariable.Value = (byte)((FlagsAConfigurationVariable.Value ?? FlagsAConfigurationVariable.DefaultValue) & 0x3F);
                        }
                    }
                    OnPropertyChanged("ConnectorInputPullUpPullDown");
                }
            }
            public override eConnectorInputPullUpPullDown[] ConnectorInputPullUpPullDowns => new eConnectorInputPullUpPullDown[] { eConnectorInputPullUpPullDown.None, eConnectorInputPullUpPullDown.PullUp, eConnectorInputPullUpPullDown.PullDown };
            /// <summary>
            /// Bits 6 and 7 of the A Flags variable are listed separately. Its page is the high
            /// byte of ConfigurationVariableOffset and its number is 259 plus the low byte, so
            /// offset 0x0105 gives page 1, number 264.
            /// </summary>
            public override ConfigurationVariable[] ConnectorInputPullUpPullDownCv => new ConfigurationVariable[] { new ConfigurationVariable(Decoder.Decoder.GetConfigurationVariable(18, (byte)(ConfigurationVariableOffset >> 8), (ushort)(259 + (ConfigurationVariableOffset & 0xFF)), eConfigurationVariableType.Bit6, Name.ToString(), "A Flags", 0), true), new ConfigurationVariable(Decoder.Decoder.GetConfigurationVariable(18, (byte)(ConfigurationVariableOffset >> 8), (ushort)(259 + (ConfigurationVariableOffset & 0xFF)), eConfigurationVariableType.Bit7, Name.ToString(), "A Flags", 0), true) };

            /// <summary>
            /// Like the other input settings, the trigger is offered on IN1 only.
            /// </summary>
            public override bool HasConnectorInputTrigger => Name.Equals(eConnectorPhysical.IN1);
        }
    }
}
