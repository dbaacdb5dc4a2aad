/*
 * Configures a four-output function decoder by mapping every setting onto configuration variables
 * (CVs), which are fetched lazily through GetConfigurationVariable and cached in fields. The
 * decoder class holds the shared settings: the protocol, analog and light-swap flags in CV 49, the
 * blink on-time in CV 57, the switch-off time in CV 55, and the reset command in CV 59.
 * GetConnectors wraps each decoder connector in a Connector, and only AUX1 to AUX4 have per-output
 * CV bits there. GetFunctionMappings builds four mappings that load their key CV pair when
 * constructed and write it back whenever their Ons list changes. ToggleFunctionKey and
 * GetLocomotiveProgrammingFile both work through those cached mappings, so every key swap and
 * export sees the same objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.Files;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Model for the four-output function decoder: protocol bits in CV 49, dimming in CVs 50 and
    /// 51, key mapping in CVs 35 to 42, direction in CVs 52 and 53, timed switch-off in CVs 54 and
    /// 55, blinking in CVs 56 and 57, and reset through CV 59.
    /// </summary>
    public class SolderaFunctionDecoder46212 : BaseDecoder, IAutoOff, IBlinkGenerator1, IConnectors, IFunctionMappings, IReset
    {
        /// <summary>
        /// Function keys of this decoder cannot be switched on in analog mode.
        /// </summary>
        public class SolderaFunctionDecoder46212FunctionKey : BaseDecoderFunctionKey
        {
            /// <summary>
            /// Wraps one decoder Function. AddFunctionKey, GetFunctionKeys and GetFunctionKey each
            /// build a fresh wrapper on every call, so two wrappers for the same key are different
            /// objects; the code here compares keys by Number, never by reference.
            /// </summary>
            public SolderaFunctionDecoder46212FunctionKey(Function function) : base(function) { }

            /// <summary>
            /// The per-output analog state is carried by Connector.EnabledAtDirectCurrent, which
            /// reads CV 13, rather than by the key.
            /// </summary>
            public override bool CanEnabledAtDirectCurrent { get { return false; } }
        }

        /// <summary>
        /// Wraps one decoder output; only the light type and the settings of AUX1 to AUX4 are
        /// backed by CVs, and every other feature reports itself as absent.
        /// </summary>
        public class Connector : IConnector, INotifyPropertyChanged
        {
            /// <summary>
            /// The decoder model these connectors read and write CVs through. GetConnectors hands
            /// the same instance to every connector, so they all share it with the outer class.
            /// </summary>
            public BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124 Decoder { get; private set; }

            /// <summary>
            /// The decoder's own record for this output. Name and NameString read its physical
            /// name, and Description reads and writes its Name.Translation.
            /// </summary>
            public BrilaTor.Models.Decoders.Connector DecoderConnector { get; private set; }

            /// <summary>
            /// The steam, motor and second-steam ranges are all fixed at 1 with no CV behind them.
            /// They are virtual so a derived connector can supply real ranges; nothing in this
            /// class reads them.
            /// </summary>
            public virtual uint SteamLoadThresholdMaximum { get; } = 1;

            public virtual double SteamLoadThresholdMultiplier { get; } = 1;

            public virtual uint SteamPwmDriveMaximum { get; } = 1;

            public virtual double SteamPwmDriveMultiplier { get; } = 1;

            public virtual uint SteamSpeedThresholdMaximum { get; } = 1;

            public virtual double SteamSpeedThresholdMultiplier { get; } = 1;

            /// <summary>
            /// The motor PWM and timing ranges follow the same pattern as the steam ranges: fixed
            /// at 1 and overridable.
            /// </summary>
            public virtual uint MotorPwmMaximum { get; } = 1;
            public virtual double MotorPwmMultiplier { get; } = 1;
            
            public virtual uint MotorStartUpTimeMaximum { get; } = 1;
            public virtual double MotorStartUpTimeMultiplier { get; } = 1;

            public virtual uint MotorStoppingTimeMaximum { get; } = 1;

            public virtual double MotorStoppingTimeMultiplier { get; } = 1;

            /// <summary>
            /// The second-channel steam ranges mirror the first set and are likewise fixed at 1.
            /// </summary>
            public virtual uint SteamLoadThreshold2Maximum { get; } = 1;

            public virtual double SteamLoadThreshold2Multiplier { get; } = 1;

            public virtual uint SteamPwmDrive2Maximum { get; } = 1;

            public virtual double SteamPwmDrive2Multiplier { get; } = 1;

            public virtual uint SteamSpeedThreshold2Maximum { get; } = 1;

            public virtual double SteamSpeedThreshold2Multiplier { get; } = 1;

            /// <summary>
            /// GetConnectors calls this once per entry in Decoder.Connectors. It takes the shared
            /// decoder and one of its connector records; no CV is touched until a property is read.
            /// </summary>
            public Connector(BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124 decoder, BrilaTor.Models.Decoders.Connector connector)
            {
                Decoder = decoder;
                DecoderConnector = connector;

                // Sets the description to its own current value.
                Description = DecoderConnector.Name.Translation;
            }

            /// <summary>
            /// The physical output name. Every AUX check in this class compares against it, so
            /// outputs other than AUX1 to AUX4 get null CV objects and report their features as
            /// absent.
            /// </summary>
            public eConnectorName Name
            {
                get { return DecoderConnector.NamePhysical; }
            }

            public string NameString
            {
                // Builds the translation key from the prefix "eConnectorName." followed by
                // Name.ToString() and looks it up through the shared Translation class.
                get { return BrilaTor.Translation.Translation.GetTranslation("eConnectorName." + Name.ToString(), false); }
            }

            /// <summary>
            /// Read and written straight through DecoderConnector.Name.Translation, with no change
            /// notification. GetLocomotiveProgrammingFile copies this text into the export under
            /// the current translation language.
            /// </summary>
            public string Description
            {
                get { return DecoderConnector.Name.Translation; }
                set { DecoderConnector.Name.Translation = value; }
            }

            /// <summary>
            /// Of all the connector types, only the light type is reported as available;
            /// IsConnectorTypeLight returns this same flag, so every output of this model reads as
            /// a light output.
            /// </summary>
            public bool HasConnectorTypeSusi { get { return false; } }
            public bool HasConnectorTypeOff { get { return false; } }
            public bool HasConnectorTypeCoupling { get { return false; } }
            public bool HasConnectorTypeLight { get { return true; } }
            public bool HasConnectorTypeMotor { get { return false; } }
            public bool HasConnectorTypeServo { get { return false; } }
            public bool HasConnectorTypeSteam { get { return false; } }

            public bool IsConnectorTypeSusi { get { return false; } set { value = false; } }
            public bool IsConnectorTypeOff { get { return false; } set { value = false; } }
            public bool IsConnectorTypeCoupling { get { return false; } set { value = false; } }
            public bool IsConnectorTypeLight { get { return HasConnectorTypeLight; } set { value = true; } }
            public bool IsConnectorTypeMotor { get { return false; } set { value = false; } }
            public bool IsConnectorTypeServo { get { return false; } set { value = false; } }
            public bool IsConnectorTypeSteam { get { return false; } set { value = false; } }

            /// <summary>
            /// None of the connector-type choices is backed by a CV, so each of these CV lists is
            /// null rather than an empty array.
            /// </summary>
            public ConfigurationVariable[] IsConnectorTypeLightCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeCouplingCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeSteamCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeServoCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeMotorCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeSusiCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeOffCv { get { return null; } }

            public bool HasDim1
            {
                get
                {
                    // Only AUX1 to AUX4 can be dimmed.
                    eConnectorName[] a = { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4 };
                    // Array.IndexOf uses the element type's default equality, so the result is
                    // above -1 only when Name equals one of the four AUX values. Any other output,
                    // such as a front or rear light, gives -1 and therefore false.
                    return Array.IndexOf(a, Name) > -1;
                }
            }

            /// <summary>
            /// Cached CV object, fetched on first access and kept for the connector's lifetime. It
            /// stays null for outputs without dimming, so for those outputs the getter repeats its
            /// check on every call.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable dim1;
            public BrilaTor.Models.Decoders.ConfigurationVariable Dim1ConfigurationVariable
            {
                get
                {
                    if (dim1 == null && HasDim1)
                    {
                        // Dimming is set in pairs: AUX1 and AUX2 share CV 50, AUX3 and AUX4 share
                        // CV 51, so changing one output changes its partner too.
                        if (Name.Equals(eConnectorPhysical.AUX1) || Name.Equals(eConnectorPhysical.AUX2))
                        {
                            // The last argument, 32, is the default that Dim1 falls back to while
                            // Value is null. The AUX1 and AUX2 connectors both request CV 50 here,
                            // each through its own cached field.
                            dim1 = Decoder.GetConfigurationVariable(0, 0, 50, eConfigurationVariableType.Byte8, "Dimmung für AUX1, AUX2", "Wert", 32);
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3) || Name.Equals(eConnectorPhysical.AUX4))
                        {
                            dim1 = Decoder.GetConfigurationVariable(0, 0, 51, eConfigurationVariableType.Byte8, "Dimmung für AUX3, AUX4", "Wert", 32);
                        }
                    }

                    // Returns null for outputs other than AUX1 to AUX4. Dim1 and Dim1Cv check
                    // HasDim1 before touching the result.
                    return dim1;
                }
            }

            public byte Dim1
            {
                // Outputs without dimming read as 0; an unwritten CV falls back to its default of
                // 32.
                get { return HasDim1 ? (Dim1ConfigurationVariable.Value ?? Dim1ConfigurationVariable.DefaultValue) : (byte)0; }
                set
                {
                    // Writes to outputs without dimming are ignored. Example: setting 100 on AUX3
                    // stores 63 in CV 51, the CV that AUX4 also reads.
                    if (HasDim1)
                    {
                        // Values above 63 are capped at 63 before writing.
                        if (value > 63)
                            value = 63;
                        Dim1ConfigurationVariable.Value = value;
                    }
                }
            }

            /// <summary>
            /// Wraps the dimming CV in a new ConfigurationVariable on every read, passing true as
            /// the second argument. Returns null when the output cannot dim, so callers receive
            /// either one entry or none.
            /// </summary>
            public ConfigurationVariable[] Dim1Cv
            {
                get
                {
                    if (!HasDim1)
                        return null;
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(Dim1ConfigurationVariable, true)
                    };
                }
            }

            /// <summary>
            /// Upper bound for Dim1 and the same limit that the Dim1 setter caps at.
            /// </summary>
            public uint Dim1Maximum { get { return 63; } }

            /// <summary>
            /// The multiplier maps the 0 to 63 range onto 0 to 100 percent: 63 × 1.5873 ≈ 100 and
            /// the default 32 gives about 50.8.
            /// </summary>
            public double Dim1Multiplier { get { return 1.5873; } }

            /// <summary>
            /// No second dimming level exists. Dim2 always reads 0, and the export still copies
            /// that 0 into newly created connector entries.
            /// </summary>
            public bool HasDim2 { get { return false; } }

            public byte Dim2 { get { return 0; } set { value = 0; } }

            public ConfigurationVariable[] Dim2Cv { get { return null; } }

            public uint Dim2Maximum { get { return 1; } }

            public double Dim2Multiplier { get { return 1; } }

            /// <summary>
            /// No extended blink generator exists on this model. The single shared generator is
            /// configured through the per-output bits in CV 56 and the decoder-wide on-time in CV
            /// 57.
            /// </summary>
            public bool HasExtendedBlinkGeneratorCross { get { return false; } }

            public bool IsExtendedBlinkGeneratorCross { get { return false; } set { value = false; } }

            public ConfigurationVariable[] IsExtendedBlinkGeneratorCrossCv { get { return null; } }

            public byte ExtendedBlinkGeneratorIndex { get { return 0; } set { value = 0; } }

            public ConfigurationVariable[] ExtendedBlinkGenertatorPickerCv { get { return null; } }

            /// <summary>
            /// No turn-on effect exists. The only possible value is None, and
            /// GetLocomotiveProgrammingFile always writes None for these outputs.
            /// </summary>
            public bool HasTurnOnEffect { get { return false; } }

            public eConnectorTurnOnEffect TurnOnEffect {get { return eConnectorTurnOnEffect.None; } set { OnPropertyChanged(); }}

            public eConnectorTurnOnEffect[] PossibleTurnOnEffects { get { return new eConnectorTurnOnEffect[] { eConnectorTurnOnEffect.None }; } }

            public ConfigurationVariable[] TurnOnEffectCv { get { return null; } }

            /// <summary>
            /// Covers the same four outputs as HasDim1. HasAutoOff, LightEffectCv and
            /// IsAutoOffTimeEnabledCv all depend on this flag.
            /// </summary>
            public bool HasLightEffect
            {
                get
                {
                    eConnectorName[] a = { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4 };
                    return Array.IndexOf(a, Name) > -1;
                }
            }

            /// <summary>
            /// Cached bit-sized CV object for this output's blink flag in CV 56. Like the other
            /// caches it is filled once and reused afterwards.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable lightEffectBlinkGenerator1;
            public BrilaTor.Models.Decoders.ConfigurationVariable LightEffectBlinkGenerator1ConfigurationVariable
            {
                get
                {
                    // Each output has its own bit in CV 56: 0x01 for AUX1, 0x02 for AUX2, 0x04 for
                    // AUX3 and 0x08 for AUX4.
                    if (this.lightEffectBlinkGenerator1 == null && HasLightEffect)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            this.lightEffectBlinkGenerator1 = Decoder.GetConfigurationVariable(0, 0, 56, eConfigurationVariableType.Bit0, "Blinken", "AUX1");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            this.lightEffectBlinkGenerator1 = Decoder.GetConfigurationVariable(0, 0, 56, eConfigurationVariableType.Bit1, "Blinken", "AUX2");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            this.lightEffectBlinkGenerator1 = Decoder.GetConfigurationVariable(0, 0, 56, eConfigurationVariableType.Bit2, "Blinken", "AUX3");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            this.lightEffectBlinkGenerator1 = Decoder.GetConfigurationVariable(0, 0, 56, eConfigurationVariableType.Bit3, "Blinken", "AUX4");
                        }
                    }

                    return lightEffectBlinkGenerator1;
                }
            }

            public eConnectorEffect LightEffect
            {
                // Blinking is on only when the output's bit reads exactly 1; any other value,
                // including a null Value, is reported as off.
                get { return LightEffectBlinkGenerator1ConfigurationVariable == null ? eConnectorEffect.Off : (LightEffectBlinkGenerator1ConfigurationVariable.Value == 1 ? eConnectorEffect.BlinkGenerator1 : eConnectorEffect.Off); }
                set
                {
                    // This setter has no null check, so it fails for outputs that are not AUX1 to
                    // AUX4.
                    LightEffectBlinkGenerator1ConfigurationVariable.Value = (byte)(value == eConnectorEffect.BlinkGenerator1 ? 1 : 0);
                    // The notification is raised after the CV write, so a listener that reads
                    // LightEffect again sees the new bit.
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Only two choices exist: off, or following the shared blink generator, whose on-time
            /// comes from CV 57 on the decoder class.
            /// </summary>
            public eConnectorEffect[] PossibleLightEffects { get { return new eConnectorEffect[] { eConnectorEffect.Off, eConnectorEffect.BlinkGenerator1 }; } }

            /// <summary>
            /// Exposes this output's CV 56 bit as a single entry, or null outside AUX1 to AUX4, so
            /// the blink bit can be read or written on its own.
            /// </summary>
            public ConfigurationVariable[] LightEffectCv
            {
                get
                {
                    if (!HasLightEffect)
                        return null;
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(LightEffectBlinkGenerator1ConfigurationVariable, true)
                    };
                }
            }

            /// <summary>
            /// Coupling PWM and servo settings are not offered on this model. Their values are
            /// fixed, their ranges are 1, and they return no CVs.
            /// </summary>
            public bool HasCouplingPwmActivating { get { return false; } }

            public byte CouplingPwmActivating { get { return 0; } set { value = 0; } }

            public ConfigurationVariable[] CouplingPwmActivatingCv { get { return null; } }

            public uint CouplingPwmActivatingMaximum { get { return 1; } }

            public double CouplingPwmActivatingMultiplier { get { return 1; } }

            public bool HasServoPositionA { get { return false; } }

            public byte ServoPositionA { get { return 0; } set { value = 0; } }

            public ConfigurationVariable[] ServoPositionACv { get { return null; } }

            public uint ServoPositionAMaximum { get { return 1; } }

            public double ServoPositionAMultiplier { get { return 1; } }

            public bool HasServoPositionB { get { return false; } }

            public byte ServoPositionB { get { return 0; } set { value = 0; } }

            public ConfigurationVariable[] ServoPositionBCv { get { return null; } }

            public uint ServoPositionBMaximum { get { return 1; } }

            public double ServoPositionBMultiplier { get { return 1; } }

            public bool HasServoSpeed { get { return false; } }

            public byte ServoSpeed { get { return 0; } set { value = 0; } }

            public ConfigurationVariable[] ServoSpeedCv { get { return null; } }

            public uint ServoSpeedMaximum { get { return 1; } }

            public double ServoSpeedMultiplier { get { return 1; } }

            /// <summary>
            /// Steam regulation and steam PWM are likewise absent, with fixed values and no CVs.
            /// </summary>
            public bool HasSteamActivityRegulated { get { return false; } }

            public bool IsSteamActivityRegulated { get { return false; } set { value = false; } }

            public ConfigurationVariable[] IsSteamActivityRegulatedCv { get { return null; } }

            public bool HasSteamPwmActivating { get { return false; } }

            public byte SteamPwmActivating { get { return 0; } set { value = 0; } }

            public ConfigurationVariable[] SteamPwmActivatingCv { get { return null; } }

            public uint SteamPwmActivatingMaximum { get { return 1; } }

            public double SteamPwmActivatingMultiplier { get { return 1; } }

            public bool HasSteamPwmBasedOnLoad { get { return false; } }

            /// <summary>
            /// Setters of unsupported features only raise PropertyChanged for their property, so
            /// bound views refresh and read back the fixed value.
            /// </summary>
            public bool IsSteamPwmBasedOnLoad { get { return false; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] IsSteamPwmBasedOnLoadCv { get { return null; } }

            /// <summary>
            /// Get-only auto-properties without an initializer stay false or null, so these steam
            /// thresholds read as absent unless a derived connector overrides them.
            /// </summary>
            public virtual bool HasSteamLoadThreshold { get; }

            public virtual byte SteamLoadThreshold { get { return 0; } set { OnPropertyChanged(); } }

            public virtual ConfigurationVariable[] SteamLoadThresholdCv { get; }

            public virtual bool HasSteamPwmDrive { get; }

            public virtual byte SteamPwmDrive { get { return 0; } set { OnPropertyChanged(); } }

            public virtual ConfigurationVariable[] SteamPwmDriveCv { get; }

            public virtual bool HasSteamSpeedThreshold { get; }

            public virtual byte SteamSpeedThreshold { get { return 0; } set { OnPropertyChanged(); } }

            public virtual ConfigurationVariable[] SteamSpeedThresholdCv { get; }

            /// <summary>
            /// The logic connector type is not offered, matching the other type flags that report
            /// false.
            /// </summary>
            public bool HasConnectorTypeLogic { get { return false; } }

            public bool IsConnectorTypeLogic { get { return false; } set { value = false; } }

            public ConfigurationVariable[] IsConnectorTypeLogicCv { get { return null; } }

            /// <summary>
            /// The motor PWM and timing features default to absent in the same way as the steam
            /// thresholds; their CV lists return null explicitly.
            /// </summary>
            public virtual bool HasMotorPwm { get; }

            public virtual byte MotorPwm { get { return 0; } set { OnPropertyChanged(); } }

            public virtual ConfigurationVariable[] MotorPwmCv { get { return null;  } }

            public virtual bool HasMotorStartUpTime { get; }

            public virtual byte MotorStartUpTime { get { return 0; } set { OnPropertyChanged(); } }

            public virtual ConfigurationVariable[] MotorStartUpTimeCv { get { return null; } }

            public virtual bool HasMotorStoppingTime { get; }

            public virtual byte MotorStoppingTime { get { return 0; } set { OnPropertyChanged(); } }

            public virtual ConfigurationVariable[] MotorStoppingTimeCv { get { return null; } }

            /// <summary>
            /// Reads DecoderConnector.NamePhysical directly, which is the same value Name returns,
            /// so the result covers the same four AUX outputs. Uses &gt;= 0, which is equivalent to
            /// the &gt; -1 used elsewhere.
            /// </summary>
            public bool CanEnabledAtDirectCurrent
            {
                get
                {
                    eConnectorName[] a = { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4 };
                    return Array.IndexOf(a, DecoderConnector.NamePhysical) >= 0;
                }
            }

            /// <summary>
            /// Cached bit-sized CV object for this output's analog-mode bit in CV 13.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable enabledAtDirectCurrent;
            public BrilaTor.Models.Decoders.ConfigurationVariable EnabledAtDirectCurrentConfigurationVariable
            {
                get
                {
                    // CV 13 holds the analog-mode state of each output as one bit per output; AUX1
                    // and AUX2 default to 1 (on), AUX3 and AUX4 to 0.
                    if (enabledAtDirectCurrent == null)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            // The trailing 1 is the default that gives AUX1 and AUX2 the on state.
                            // The AUX3 and AUX4 calls leave that argument out.
                            enabledAtDirectCurrent = Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit0, "Zustand der Ausgänge im Analogbetrieb", "AUX1", 1);
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            enabledAtDirectCurrent = Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit1, "Zustand der Ausgänge im Analogbetrieb", "AUX2", 1);
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            enabledAtDirectCurrent = Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit2, "Zustand der Ausgänge im Analogbetrieb", "AUX3");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            enabledAtDirectCurrent = Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit3, "Zustand der Ausgänge im Analogbetrieb", "AUX4");
                        }
                    }

                    // Null for outputs other than AUX1 to AUX4, because none of the branches
                    // matches them.
                    return enabledAtDirectCurrent;
                }
            }

            public ConfigurationVariable[] EnabledAtDirectCurrentCv
            {
                get
                {
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(EnabledAtDirectCurrentConfigurationVariable, true)
                    };
                }
            }

            public bool EnabledAtDirectCurrent { 
                // Value is compared directly, without the default fallback, so an unread CV
                // reports false.
                get { return EnabledAtDirectCurrentConfigurationVariable.Value == 1; }
                set
                {
                    // Stores 1 or 0 into this output's own bit in CV 13. The notification follows
                    // the write.
                    EnabledAtDirectCurrentConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    OnPropertyChanged();
                }
            }

            public void EnabledAtDirectCurrentFactoryReset()
            {
                // The factory state switches AUX1 and AUX2 on in analog mode and AUX3 and AUX4
                // off, matching the CV 13 defaults.
                EnabledAtDirectCurrent = (Name.Equals(eConnectorPhysical.AUX1) || Name.Equals(eConnectorPhysical.AUX2));
            }

            /// <summary>
            /// The second set of blink-generator, turn-on and effect members reports everything as
            /// absent. Their possible-value arrays are empty rather than null.
            /// </summary>
            public bool HasExtendedBlinkGenerator2Cross { get { return false; } }

            public bool IsExtendedBlinkGenerator2Cross { get { return false; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] IsExtendedBlinkGenerator2CrossCv { get { return null; } }

            public byte ExtendedBlinkGenerator2Index { get { return 0; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] ExtendedBlinkGenertator2PickerCv { get { return null; } }

            public bool HasTurnOnEffect2 { get { return false; } }

            public eConnectorTurnOnEffect TurnOnEffect2 { get { return eConnectorTurnOnEffect.None; } set { OnPropertyChanged(); } }

            public eConnectorTurnOnEffect[] PossibleTurnOnEffects2 { get { return new eConnectorTurnOnEffect[] { }; } }

            public ConfigurationVariable[] TurnOnEffect2Cv { get { return null; } }

            public bool HasLightEffect2 { get { return false; } }

            public eConnectorEffect LightEffect2 { get { return eConnectorEffect.Off; } set { OnPropertyChanged(); } }

            public eConnectorEffect[] PossibleLightEffects2 { get { return new eConnectorEffect[] { }; } }

            public ConfigurationVariable[] LightEffect2Cv { get { return null; } }

            /// <summary>
            /// Steam PWM load and the second steam channel are absent, with fixed values, ranges of
            /// 1 and no CVs.
            /// </summary>
            public bool HasSteamPwmLoad { get { return false; } }

            public byte SteamPwmLoad { get { return 0; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] SteamPwmLoadCv { get { return null; } }

            public uint SteamPwmLoadMaximum { get { return 1; } }

            public double SteamPwmLoadMultiplier { get { return 1; } }

            public bool HasSteamPwmActivating2 { get { return false; } }

            public byte SteamPwmActivating2 { get { return 0; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] SteamPwmActivating2Cv { get { return null; } }

            public uint SteamPwmActivating2Maximum { get { return 1; } }

            public double SteamPwmActivating2Multiplier { get { return 1; } }

            public bool HasSteamPwmLoad2 { get { return false; } }

            public byte SteamPwmLoad2 { get { return 0; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] SteamPwmLoad2Cv { get { return null; } }

            public uint SteamPwmLoad2Maximum { get { return 1; } }

            public double SteamPwmLoad2Multiplier { get { return 1; } }

            /// <summary>
            /// The second-channel steam thresholds are get-only auto-properties, left false or
            /// null.
            /// </summary>
            public virtual bool HasSteamLoadThreshold2 { get; }

            public virtual byte SteamLoadThreshold2 { get { return 0; } set { OnPropertyChanged(); } }

            public virtual ConfigurationVariable[] SteamLoadThreshold2Cv { get; }

            public virtual bool HasSteamPwmDrive2 { get; }

            public virtual byte SteamPwmDrive2 { get { return 0; } set { OnPropertyChanged(); } }

            public virtual ConfigurationVariable[] SteamPwmDrive2Cv { get; }

            public virtual bool HasSteamSpeedThreshold2 { get; }

            public virtual byte SteamSpeedThreshold2 { get { return 0; } set { OnPropertyChanged(); } }

            public virtual ConfigurationVariable[] SteamSpeedThreshold2Cv { get; }

            /// <summary>
            /// Timed switch-off is available on the same outputs that can blink, AUX1 to AUX4.
            /// </summary>
            public bool HasAutoOff { get { return HasLightEffect; } }

            /// <summary>
            /// No per-output switch-off time exists; the duration is the single decoder-wide
            /// AutoOffEffectTime in CV 55. AutoOffTime therefore stays 0 and AutoOffTimeCv is null.
            /// </summary>
            public bool HasAutoOffTime { get { return false; } }

            /// <summary>
            /// Cached bit-sized CV object for this output's timed switch-off flag in CV 54.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable isAutoOffTimeEnabled;
            public BrilaTor.Models.Decoders.ConfigurationVariable IsAutoOffTimeEnabledConfigurationVariable
            {
                get
                {
                    // CV 54 holds one timed-switch-off bit per output, using the same bit
                    // positions as CV 56.
                    if (isAutoOffTimeEnabled == null)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            isAutoOffTimeEnabled = Decoder.GetConfigurationVariable(0, 0, 54, eConfigurationVariableType.Bit0, "Zeitlich begrenzt schalten", "AUX1");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            isAutoOffTimeEnabled = Decoder.GetConfigurationVariable(0, 0, 54, eConfigurationVariableType.Bit1, "Zeitlich begrenzt schalten", "AUX2");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            isAutoOffTimeEnabled = Decoder.GetConfigurationVariable(0, 0, 54, eConfigurationVariableType.Bit2, "Zeitlich begrenzt schalten", "AUX3");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            isAutoOffTimeEnabled = Decoder.GetConfigurationVariable(0, 0, 54, eConfigurationVariableType.Bit3, "Zeitlich begrenzt schalten", "AUX4");
                        }
                    }

                    // Null for outputs outside AUX1 to AUX4, because no branch assigns a CV object
                    // for them.
                    return isAutoOffTimeEnabled;
                }
            }

            public bool IsAutoOffTimeEnabled { 
                // Unlike EnabledAtDirectCurrent, this falls back to the CV default when no value
                // has been read.
                get { return (IsAutoOffTimeEnabledConfigurationVariable.Value ?? IsAutoOffTimeEnabledConfigurationVariable.DefaultValue) == 1; }
                set
                {
                    // Sets or clears only this output's bit in CV 54. How long the output stays on
                    // is set once for all outputs through AutoOffEffectTime on the decoder class.
                    IsAutoOffTimeEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Guarded by HasLightEffect, the same condition behind HasAutoOff, so the flag and its
            /// CV are offered for the same outputs.
            /// </summary>
            public ConfigurationVariable[] IsAutoOffTimeEnabledCv
            {
                get
                {
                    if (!HasLightEffect)
                        return null;
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(IsAutoOffTimeEnabledConfigurationVariable, true)
                    };
                }
            }

            /// <summary>
            /// A maximum and multiplier of 1 go with the fixed AutoOffTime of 0, since the time
            /// lives on the decoder class.
            /// </summary>
            public uint AutoOffTimeMaximum { get { return 1; } }

            public double AutoOffTimeMultiplier { get { return 1; } }

            public uint AutoOffTime { get { return 0; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] AutoOffTimeCv { get { return null; } }

            /// <summary>
            /// The direction, speed-dependent and re-on options of timed switch-off are get-only
            /// auto-properties that stay false or null.
            /// </summary>
            public bool HasAutoOffTimeDirectional { get; }

            public eDirections? AutoOffTimeDirectional { get { return null; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] AutoOffTimeDirectionalCv { get; }

            public bool HasAutoOffTimeSpeedDependentStop { get; }

            public bool AutoOffTimeSpeedDependentStopEnabled { get { return false; } set { OnPropertyChanged(); } }

            public bool HasAutoOffTimeSpeedDependentSlow { get; }

            public bool AutoOffTimeSpeedDependentSlowEnabled { get { return false; } set { OnPropertyChanged(); } }

            public bool HasAutoOffTimeSpeedDependentFast { get; }

            public bool AutoOffTimeSpeedDependentFastEnabled { get { return false; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] AutoOffTimeSpeedDependentCv { get; }

            public bool HasAutoOffTimeReOn { get; }

            public bool AutoOffTimeReOn { get { return false; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] AutoOffTimeReOnCv { get; }

            /// <summary>
            /// There is no per-output time CV to restore, so this factory reset does nothing; the
            /// shared time is reset through AutoOffEffectTimeFactoryReset.
            /// </summary>
            public void AutoOffTimeFactoryReset() { }

            /// <summary>
            /// No second timed switch-off channel exists. Its members report absent, return fixed
            /// values and expose no CVs.
            /// </summary>
            public bool HasAutoOff2 { get { return false; } }

            public bool HasAutoOff2Time { get { return false; } }

            public bool IsAutoOff2TimeEnabled { get { return false; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] IsAutoOff2TimeEnabledCv {get { return null; }}

            public uint AutoOff2Time { get { return 0; } set { OnPropertyChanged(); } }

            public uint AutoOff2TimeMaximum { get { return 1; } }

            public double AutoOff2TimeMultiplier { get { return 1; } }

            public ConfigurationVariable[] AutoOff2TimeCv { get { return null; } }

            public bool HasAutoOff2TimeDirectional { get; }

            public eDirections? AutoOff2TimeDirectional { get { return null; } set { OnPropertyChanged();} }

            public ConfigurationVariable[] AutoOff2TimeDirectionalCv {get;}

            public bool HasAutoOff2TimeSpeedDependentStop { get; }

            public bool AutoOff2TimeSpeedDependentStopEnabled { get { return false; } set { OnPropertyChanged(); } }

            public bool HasAutoOff2TimeSpeedDependentSlow { get; }

            public bool AutoOff2TimeSpeedDependentSlowEnabled { get { return false; } set { OnPropertyChanged(); } }

            public bool HasAutoOff2TimeSpeedDependentFast { get; }

            public bool AutoOff2TimeSpeedDependentFastEnabled { get { return false; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] AutoOff2TimeSpeedDependentCv { get; }

            public bool HasAutoOff2TimeReOn { get; }

            public bool AutoOff2TimeReOn { get { return false; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] AutoOff2TimeReOnCv { get; }

            public void AutoOff2TimeFactoryReset() { }

            #region Current Light Effect Parameter

            /// <summary>
            /// The blink effect takes no parameters. All four parameter groups report absent, with
            /// a range of 0 to 1 and a multiplier of 1, and they are virtual so a derived connector
            /// can add real ones.
            /// </summary>
            public virtual bool HasCurrentLightEffectParameter1 { get { return false; } }

            public virtual string CurrentLightEffectParameter1Translation { get { return string.Empty; } }

            public virtual double CurrentLightEffectParameter1Minimum { get { return 0; } }
            public virtual double CurrentLightEffectParameter1Maximum { get { return 1; } }

            public virtual double CurrentLightEffectParameter1 { get { return 0; } set { OnPropertyChanged(); } }

            public virtual double CurrentLightEffectParameter1Multiplier { get { return 1; } }

            public virtual ConfigurationVariable[] CurrentLightEffectParameter1Cv { get { return null; } }

            public virtual bool HasCurrentLightEffectParameter2 { get { return false; } }

            public virtual string CurrentLightEffectParameter2Translation { get { return string.Empty; } }

            public virtual double CurrentLightEffectParameter2Minimum { get { return 0; } }
            public virtual double CurrentLightEffectParameter2Maximum { get { return 1; } }

            public virtual double CurrentLightEffectParameter2 { get { return 0; } set { OnPropertyChanged(); } }

            public virtual double CurrentLightEffectParameter2Multiplier { get { return 1; } }

            public virtual ConfigurationVariable[] CurrentLightEffectParameter2Cv { get { return null; } }

            public virtual bool HasCurrentLightEffect2Parameter1 { get { return false; } }

            public virtual string CurrentLightEffect2Parameter1Translation { get { return string.Empty; } }

            public virtual double CurrentLightEffect2Parameter1Minimum { get { return 0; } }
            public virtual double CurrentLightEffect2Parameter1Maximum { get { return 1; } }

            public virtual double CurrentLightEffect2Parameter1 { get { return 0; } set { OnPropertyChanged(); } }

            public virtual double CurrentLightEffect2Parameter1Multiplier { get { return 1; } }

            public virtual ConfigurationVariable[] CurrentLightEffect2Parameter1Cv { get { return null; } }

            public virtual bool HasCurrentLightEffect2Parameter2 { get { return false; } }

            public virtual string CurrentLightEffect2Parameter2Translation { get { return string.Empty; } }

            public virtual double CurrentLightEffect2Parameter2Minimum { get { return 0; } }
            public virtual double CurrentLightEffect2Parameter2Maximum { get { return 1; } }

            public virtual double CurrentLightEffect2Parameter2 { get { return 0; } set { OnPropertyChanged(); } }

            public virtual double CurrentLightEffect2Parameter2Multiplier { get { return 1; } }

            public virtual ConfigurationVariable[] CurrentLightEffect2Parameter2Cv { get { return null; } }
            #endregion

            #region Connector Input

            /// <summary>
            /// The outputs cannot act as inputs. Usage None, PullDown, the default trigger and a
            /// timeout of 0 are returned, each with an empty list of options.
            /// </summary>
            public virtual bool HasConnectorInputUsing { get { return false; } }

            public virtual eConnectorInputUsing ConnectorInputUsing { get { return eConnectorInputUsing.None; } set { OnPropertyChanged(); } }

            public virtual eConnectorInputUsing[] ConnectorInputUsings { get { return new eConnectorInputUsing[] { }; } }

            public virtual ConfigurationVariable[] ConnectorInputUsingCv { get; }


            public virtual bool HasConnectorInputPullUpPullDown { get { return false; } }

            public virtual eConnectorInputPullUpPullDown ConnectorInputPullUpPullDown { get { return eConnectorInputPullUpPullDown.PullDown; } set { OnPropertyChanged(); } }

            public virtual eConnectorInputPullUpPullDown[] ConnectorInputPullUpPullDowns { get { return new eConnectorInputPullUpPullDown[] { }; } }

            public virtual ConfigurationVariable[] ConnectorInputPullUpPullDownCv { get; }


            public virtual bool HasConnectorInputTrigger { get { return false; } }

            public virtual eConnectorInputTrigger ConnectorInputTrigger { get { return default(eConnectorInputTrigger); } set { OnPropertyChanged(); } }

            public virtual eConnectorInputTrigger[] ConnectorInputTriggers { get { return new eConnectorInputTrigger[] { }; } }

            public virtual ConfigurationVariable[] ConnectorInputTriggerCv { get; }


            public virtual bool HasConnectorInputTriggerTimeout { get { return false; } }

            public virtual int ConnectorInputTriggerTimeout { get { return 0; } set { OnPropertyChanged(); } }

            public virtual int ConnectorInputTriggerTimeoutMaximum { get { return 1; } }

            public virtual double ConnectorInputTriggerTimeoutMultiplier { get { return 1; } }

            public virtual ConfigurationVariable[] ConnectorInputTriggerTimeoutCv { get; }

            #endregion

            /// <summary>
            /// Raised by the setters of this class so that bindings re-read the changed property.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                // CallerMemberName fills propertyName with the calling property's name, for
                // example LightEffect. The null-conditional call raises nothing when no handler is
                // attached.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Maps one AUX output to at most one function key and an optional direction restriction.
        /// </summary>
        public class FunctionDecoder46212FunctionMapping : IFunctionMapping
        {
            /// <summary>
            /// The outer decoder model. The CV getters go through FunctionDecoder.Decoder, and the
            /// constructor resolves the stored key through FunctionDecoder.GetFunctionKey.
            /// </summary>
            public SolderaFunctionDecoder46212 FunctionDecoder { get; private set; }

            /// <summary>
            /// The fixed output this mapping belongs to; every CV number and bit chosen below is
            /// derived from it.
            /// </summary>
            public eConnectorName ConnectorName { get; private set; }


            public FunctionDecoder46212FunctionMapping(SolderaFunctionDecoder46212 functionDecoder, eConnectorName connectorName)
            {
                FunctionDecoder = functionDecoder;
                ConnectorName = connectorName;

                // A mapping counts as assigned only when the high CV holds 0x80; the low CV then
                // carries the key number, and only numbers below 29 (F0 to F28) are loaded into
                // Ons.
                if ((FunctionKeyHighConfigurationVariable.Value ?? FunctionKeyHighConfigurationVariable.DefaultValue) == 0x80)
                {
                    // Example: a high CV of 0x80 and a low CV of 5 load key 5 into Ons. With both
                    // CVs unread, the defaults 0x80 and 0xFF apply, 255 fails the check, and Ons
                    // starts empty.
                    if ((FunctionKeyLowConfigurationVariable.Value ?? FunctionKeyLowConfigurationVariable.DefaultValue) < 29)
                        Ons.Add(FunctionDecoder.GetFunctionKey(FunctionKeyLowConfigurationVariable.Value ?? FunctionKeyLowConfigurationVariable.DefaultValue));
                }

                // The handler is attached after the initial Add so that loading the stored key
                // does not write the CVs back.
                Ons.CollectionChanged += Ons_CollectionChanged;

                // Each mapping starts with its own connector as its only physical output.
                // OutsLogical is never assigned in this class, so it stays null and the export
                // skips it.
                OutsPhysical = new FunctionDecoder46212MappingOutsPhysical();
                OutsPhysical.Add(ConnectorName);
            }

            /// <summary>
            /// Keeps the CV pair in step with Ons after construction. ToggleFunctionKey relies on
            /// this handler to turn its remove-and-add into CV writes.
            /// </summary>
            private void Ons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                // A pure removal (old items, no new ones) clears both CVs to 0, so the output has
                // no key assigned.
                if (e.OldItems != null && e.NewItems == null)
                {
                    // The low CV is cleared together with the high one, so a later read of the
                    // pair yields no key, because the high value is no longer 0x80.
                    FunctionKeyHighConfigurationVariable.Value = 0;
                    FunctionKeyLowConfigurationVariable.Value = 0;
                }

                // An add of exactly one key writes 0x80 to the high CV and the key number to the
                // low CV; the Ons list is treated as holding at most one key.
                if (e.NewItems != null && e.NewItems.Count == 1)
                {
                    FunctionKeyHighConfigurationVariable.Value = 0x80;
                    // Example: adding key 3 on the AUX1 mapping writes 0x80 to CV 35 and 3 to CV
                    // 36.
                    FunctionKeyLowConfigurationVariable.Value = (e.NewItems[0] as IFunctionKey).Number;
                }
            }

            #region IFunctionMapping

            /// <summary>
            /// Mappings sort by connector order through CompareTo.
            /// </summary>
            public int Index { get { return ConnectorName.InternalValue; } }

            /// <summary>
            /// The shown name is the connector's text form. The setter stores nothing and only
            /// raises a notification.
            /// </summary>
            public string Name { get { return ConnectorName.ToString(); } set { OnPropertyChanged(); } }

            /// <summary>
            /// Mappings are tied to fixed outputs, so they cannot be removed; Remove returns false
            /// to match.
            /// </summary>
            public bool CanRemove { get { return false; } }

            /// <summary>
            /// Each output takes at most one key, matching the single key-number CV in each pair.
            /// </summary>
            public bool IsOnsMultiSelect { get { return false; } }

            /// <summary>
            /// Any of the decoder's current functions may be chosen. The list is rebuilt from
            /// Decoder.Functions on every read, so newly added keys appear at once.
            /// </summary>
            public IFunctionKey[] PossibleSwitchingFunctions { get { return FunctionDecoder.GetFunctionKeys(); } }

            #region Function Key

            /// <summary>
            /// Cached CV object for the high byte of this output's key pair.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable functionKeyHigh;
            public BrilaTor.Models.Decoders.ConfigurationVariable FunctionKeyHighConfigurationVariable
            {
                get
                {
                    // Each output uses a pair of CVs: the high byte in 35, 37, 39 or 41 and the
                    // key number in 36, 38, 40 or 42.
                    if (functionKeyHigh == null)
                    {
                        // 0 marks an output outside AUX1 to AUX4, and the CV object then stays
                        // null. Example: AUX3 selects CV 39 here and CV 40 for the low byte.
                        byte cvNumber = 0;

                        if (ConnectorName.Equals(eConnectorPhysical.AUX1))
                            cvNumber = 35;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX2))
                            cvNumber = 37;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX3))
                            cvNumber = 39;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX4))
                            cvNumber = 41;

                        // The default of 0x80 for the high CV and 0xFF for the low CV decide what
                        // the constructor finds before any value has been read from the decoder.
                        if (cvNumber > 0)
                            functionKeyHigh = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, cvNumber, eConfigurationVariableType.Byte8, "FunctionMapping High", ConnectorName.ToString(), 0x80);
                    }

                    return functionKeyHigh;
                }
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable functionKeyLow;
            public BrilaTor.Models.Decoders.ConfigurationVariable FunctionKeyLowConfigurationVariable
            {
                get
                {
                    if (functionKeyLow == null)
                    {
                        byte cvNumber = 0;

                        if (ConnectorName.Equals(eConnectorPhysical.AUX1))
                            cvNumber = 36;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX2))
                            cvNumber = 38;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX3))
                            cvNumber = 40;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX4))
                            cvNumber = 42;

                        if (cvNumber > 0)
                            functionKeyLow = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, cvNumber, eConfigurationVariableType.Byte8, "FunctionMapping Low", ConnectorName.ToString(), 0xFF);
                    }

                    return functionKeyLow;
                }
            }

            /// <summary>
            /// Created along with the mapping and never replaced. The constructor attaches the
            /// CV-writing handler to this instance, so swapping in another collection would bypass
            /// it.
            /// </summary>
            public PriteDor.Interfaces.Project.IFunctionMappingOns Ons { get; private set; } = new FunctionDecoder46212MappingOns();

            /// <summary>
            /// Exposes both CVs of the pair together, high byte first, so they can be read or
            /// written as one unit.
            /// </summary>
            public ConfigurationVariable[] OnsCv 
            {
                get
                {
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(FunctionKeyHighConfigurationVariable, true),
                        new ConfigurationVariable(FunctionKeyLowConfigurationVariable, true)
                    };
                }
            }

            /// <summary>
            /// No off-keys are supported: HasOffs is false, and Offs and OffsCv are null.
            /// </summary>
            public bool HasOffs { get { return false; } }

            public IFunctionMappingOffs Offs
            {
                get
                {
                    return null;
                }
            }

            public ConfigurationVariable[] OffsCv { get { return null; } }

            #endregion

            /// <summary>
            /// Shift mode and the driving condition are not offered on this model; they read fixed
            /// values and expose no CVs.
            /// </summary>
            public bool HasShiftMode { get { return false; } }

            public bool IsShiftMode { get { return false; } set { value = false; } }

            public ConfigurationVariable[] IsShiftModeCv { get { return null; } }

            public bool HasDriving { get { return false; } }

            public bool? Driving { get { return false; } set { value = false; } }

            public ConfigurationVariable[] DrivingCv { get { return null; } }

            /// <summary>
            /// True for the four AUX outputs, and GetFunctionMappings creates mappings only for
            /// those four, so every mapping built here has a direction setting.
            /// </summary>
            public bool HasDirection
            {
                get
                {
                    return ConnectorName.Equals(eConnectorPhysical.AUX1) || ConnectorName.Equals(eConnectorPhysical.AUX2) || ConnectorName.Equals(eConnectorPhysical.AUX3) || ConnectorName.Equals(eConnectorPhysical.AUX4);
                }
            }

            #region Direction Forwards
            /// <summary>
            /// A set bit in CV 52 is read here as Forwards, although the label passed to
            /// GetConfigurationVariable says Backward; the Direction getter and setter follow the
            /// CV numbers, not the labels.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable directionForwards;
            public BrilaTor.Models.Decoders.ConfigurationVariable DirectionForwardsConfigurationVariable
            {
                get
                {
                    if (directionForwards == null)
                    {
                        eConfigurationVariableType? type = null;

                        if (ConnectorName.Equals(eConnectorPhysical.AUX1))
                            type = eConfigurationVariableType.Bit0;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX2))
                            type = eConfigurationVariableType.Bit1;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX3))
                            type = eConfigurationVariableType.Bit2;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX4))
                            type = eConfigurationVariableType.Bit3;

                        // The bit position follows the output, bit 0 for AUX1 up to bit 3 for
                        // AUX4, which is the same layout used in CV 53.
                        if (type != null)
                            directionForwards = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, 52, type.Value, "FunctionMapping Direction Backward", ConnectorName.ToString());
                    }

                    return directionForwards;
                }
            }
            #endregion

            /// <summary>
            /// A set bit in CV 53 is read here as Backwards; the label passed to
            /// GetConfigurationVariable says Forward.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable directionBackwards;
            public BrilaTor.Models.Decoders.ConfigurationVariable DirectionBackwardsConfigurationVariable
            {
                get
                {
                    if (directionBackwards == null)
                    {
                        eConfigurationVariableType? type = null;

                        if (ConnectorName.Equals(eConnectorPhysical.AUX1))
                            type = eConfigurationVariableType.Bit0;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX2))
                            type = eConfigurationVariableType.Bit1;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX3))
                            type = eConfigurationVariableType.Bit2;
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX4))
                            type = eConfigurationVariableType.Bit3;

                        if (type != null)
                            directionBackwards = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, 53, type.Value, "FunctionMapping Direction Forward", ConnectorName.ToString());
                    }

                    return directionBackwards;
                }
            }

            public eDirections? Direction
            {
                get
                {
                    if (HasDirection)
                    {
                        // CV 52 is checked first, so if both bits are set the result is Forwards.
                        if ((DirectionForwardsConfigurationVariable.Value ?? DirectionForwardsConfigurationVariable.DefaultValue) > 0)
                            return eDirections.Forward;

                        if ((DirectionBackwardsConfigurationVariable.Value ?? DirectionBackwardsConfigurationVariable.DefaultValue) > 0)
                            return eDirections.Backward;
                    }

                    // Null means no restriction: either both bits are clear, or the output has no
                    // direction support.
                    return null;
                }
                set
                {
                    // Writes to outputs without direction support are ignored. This setter raises
                    // no PropertyChanged, so views must re-read Direction themselves.
                    if (HasDirection)
                    {
                        // Exactly one of the two bits is set for a chosen direction; null clears
                        // both, so the output works in both directions.
                        if (value == eDirections.Backward)
                        {
                            DirectionForwardsConfigurationVariable.Value = 0;
                            DirectionBackwardsConfigurationVariable.Value = 1;
                        }
                        else if (value == eDirections.Forward)
                        {
                            DirectionForwardsConfigurationVariable.Value = 1;
                            DirectionBackwardsConfigurationVariable.Value = 0;
                        }
                        else
                        {
                            DirectionForwardsConfigurationVariable.Value = 0;
                            DirectionBackwardsConfigurationVariable.Value = 0;
                        }
                    }
                }
            }

            /// <summary>
            /// Returns both direction CVs, the CV 52 bit first, so the two bits are handled
            /// together.
            /// </summary>
            public ConfigurationVariable[] DirectionCv
            {
                get
                {
                    if (!HasDirection)
                        return null;
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(DirectionForwardsConfigurationVariable, true),
                        new ConfigurationVariable(DirectionBackwardsConfigurationVariable, true)
                    };
                }
            }

            public eConnectorName[] PossibleOutsPhysical
            {
                get
                {
                    // Outputs with a direction restriction offer only themselves as a physical
                    // output; other outputs use the logical list instead.
                    if (!HasDirection)
                        return null;
                    return new eConnectorName[] { ConnectorName };
                }
            }

            /// <summary>
            /// Holds only this mapping's own connector, which the constructor adds.
            /// </summary>
            public IFunctionMappingOutsPhysical OutsPhysical { get; private set; }

            /// <summary>
            /// Mirrors PossibleOutsPhysical: only an output without direction support would get a
            /// logical list. For the four AUX mappings this is null.
            /// </summary>
            public eConnectorName[] PossibleOutsLogical
            {
                get
                {
                    if (!HasDirection)
                        return new eConnectorName[] { ConnectorName };
                    return null;
                }
            }

            public IFunctionMappingOutsLogical OutsLogical { get; private set; }

            #region Sound
            /// <summary>
            /// No sound outputs exist. The flag stays 0, and the sound lists and CVs are null.
            /// </summary>
            public virtual byte OutSoundFlag { get { return 0x00; } set { OnPropertyChanged(); } }

            public virtual ConfigurationVariable[] OutSoundFlagCv { get { return null; } }

            public ISoundslot[] PossibleOutsSound { get { return null; } }

            public IFunctionMappingOutsSound OutsSound { get { return null; } }
            #endregion

            /// <summary>
            /// There is no combined list of output CVs; this mapping's CVs are carried by OnsCv and
            /// DirectionCv.
            /// </summary>
            public ConfigurationVariable[] OutsCv
            {
                get
                {
                    return null;
                }
            }


            /// <summary>
            /// No extra mapping information is shown; the text is empty.
            /// </summary>
            public bool HasFunctionMappingInfo
            {
                get { return false; }
            }

            public string FunctionMappingInfo
            {
                get { return string.Empty; }
            }

            /// <summary>
            /// The change notification is raised on the UI thread, after the value is stored and
            /// onChanged has run.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", Action onChanged = null)
            {
                // Equal values return false without storing, running onChanged or raising a
                // notification.
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;
                onChanged?.Invoke();

                // Marshalling to the main thread keeps bound Xamarin.Forms views from being
                // updated off the UI thread.
                Device.BeginInvokeOnMainThread(() => OnPropertyChanged(propertyName));

                // True tells the caller that the value changed; the notification itself may run
                // later on the main thread.
                return true;
            }

            /// <summary>
            /// Raised by the property setters and by SetProperty. Handlers receive the property
            /// name filled in by CallerMemberName.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion

            /// <summary>
            /// A null comparand sorts before this mapping.
            /// </summary>
            public int CompareTo(IFunctionMapping other)
            {
                if (other == null)
                    return 1;

                // Gives a negative result when this mapping's connector InternalValue is smaller
                // than the other's, so sorting follows connector order.
                return Index.CompareTo(other.Index);
            }

            public bool Remove()
            {
                return false;
            }

            /// <summary>
            /// Reports true without changing anything.
            /// </summary>
            public bool Truncate()
            {
                return true;
            }
        }

        /// <summary>
        /// Holds the keys of one mapping; GetList returns their numbers in list order for the
        /// export file.
        /// </summary>
        public class FunctionDecoder46212MappingOns : ObservableCollection<IFunctionKey>, IFunctionMappingOns
        {
            /// <summary>
            /// Example: Ons holding key 2 gives {2}. An empty Ons gives an empty array, which the
            /// export then adds as no keys.
            /// </summary>
            public byte[] GetList()
            {
                List<byte> ret = new List<byte>();

                foreach (IFunctionKey functionKey in this)
                    ret.Add(functionKey.Number);

                return ret.ToArray();
            }
        }
        /// <summary>
        /// Copies the physical connector names out in list order; for these mappings the list holds
        /// just the mapping's own connector.
        /// </summary>
        public class FunctionDecoder46212MappingOutsPhysical : ObservableCollection<eConnectorName>, IFunctionMappingOutsPhysical
        {
            public eConnectorName[] GetList()
            {
                List<eConnectorName> ret = new List<eConnectorName>();

                foreach (eConnectorName connectorName in this)
                    ret.Add(connectorName);

                return ret.ToArray();
            }
        }
        /// <summary>
        /// Same copy-out pattern for logical outputs; the mappings in this file leave their logical
        /// list null.
        /// </summary>
        public class FunctionDecoder46212MappingOutsLogical : ObservableCollection<eConnectorName>, IFunctionMappingOutsLogical
        {
            public eConnectorName[] GetList()
            {
                List<eConnectorName> ret = new List<eConnectorName>();

                foreach (eConnectorName connectorName in this)
                    ret.Add(connectorName);

                return ret.ToArray();
            }
        }
        /// <summary>
        /// Lazily created CV objects for the CV 49 flags, each made on first property access and
        /// reused afterwards. ResetBasicSettings clears only the light-swap one among these.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable isDccEnabledConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable isDirectCurrentEnabledConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable isAlternatingCurrentEnabledConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable isDirectCurrentAutomaticSwitchConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable isMotorolaEnabledConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable areFrontRearLightsInterchangedConfigurationVariable;

        /// <summary>
        /// Typed reference to the decoder passed to the base constructor. The light-swap, blink,
        /// switch-off and reset CVs are fetched through it, while the protocol and analog bits go
        /// through the base class's DecoderInternal.
        /// </summary>
        public BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124 Decoder { get; private set; }

        /// <summary>
        /// The switch-off effect speed ranges are fixed at 1, going with HasAutoOffEffectSpeed
        /// staying false.
        /// </summary>
        public virtual uint AutoOffEffectSpeedMaximum { get; } = 1;

        public virtual double AutoOffEffectSpeedMultiplier { get; } = 1;

        /// <summary>
        /// Keeps the typed decoder for the CV lookups below. Connectors and mappings are not built
        /// here; they are created the first time GetConnectors or GetFunctionMappings is called.
        /// </summary>
        public SolderaFunctionDecoder46212(BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124 decoder) : base(decoder)
        {
            Decoder = decoder;
        }

        /// <summary>
        /// A get-only auto-property without an initializer, so it reads false. The voltage, rate,
        /// trim and speed-step members below return fixed values.
        /// </summary>
        public override bool HasEngine { get; }

        #region MFX
        /// <summary>
        /// Neither of these two protocols is offered; the Has flags are false and the enabled flags
        /// always read false.
        /// </summary>
        public override bool HasMfx { get; }

        public override bool IsMfxEnabled { get { return false; } set { value = false; } }
        #endregion
        #region Selectrix
        public override bool HasSelectrix { get { return false; } }

        public override bool IsSelectrixEnabled { get { return false; } set { value = false; } }
        #endregion

        #region DCC

        /// <summary>
        /// CV 49 is shared by the protocol, analog and light-swap flags; each flag gets its own
        /// bit-sized CV object from the same CV number.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsDccEnabledConfigurationVariable
        {
            get
            {
                if (isDccEnabledConfigurationVariable == null)
                {
                    isDccEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit4, "Active Protocols", "DCC");
                }

                return isDccEnabledConfigurationVariable;
            }
        }

        public override bool IsDccEnabled
        {
            // The DCC bit in CV 49 is inverted: 0 means DCC is on and 1 means off, so the setter
            // writes 0 for true.
            get { return (IsDccEnabledConfigurationVariable.Value ?? IsDccEnabledConfigurationVariable.DefaultValue) == 0; }
            set { IsDccEnabledConfigurationVariable.Value = (byte) (value ? 0 : 1); }
        }

        /// <summary>
        /// Returns a fresh single-entry wrapper on each read, so the DCC bit can be read or written
        /// on its own.
        /// </summary>
        public override ConfigurationVariable[] IsDccEnabledCv
        {
            get { return new ConfigurationVariable[] { new ConfigurationVariable(IsDccEnabledConfigurationVariable, true) }; }
        }
        #endregion

        /// <summary>
        /// Passed straight through from the decoder model.
        /// </summary>
        public bool IsFunctionDecoderMini
        {
            get { return Decoder.IsFunctionDecoderMini; }
        }

        #region Speed Steps

        /// <summary>
        /// Extended speed characteristics are never used, and the voltage, rate and trim values are
        /// fixed.
        /// </summary>
        public override bool UseExtendedSpeedCharacteristics { get { return false; } set { value = false; } }

        public override bool HasEngineVoltageMinimum { get; }

        public override byte EngineVoltageMinimum { get { return 0; } set { value = 0; } }

        public override bool HasEngineVoltageMedium { get; }

        public override byte EngineVoltageMedium { get { return 1; } set { value = 1; } }

        public override bool HasEngineVoltageMaximum { get; }

        public override byte EngineVoltageMaximum { get { return 2; } set { value = 2; } }

        public override bool HasSpeedRateAcceleration { get; }

        public override byte SpeedRateAcceleration { get { return 0; } set { value = 0; } }

        public override bool HasSpeedRateDeceleration { get; }

        public override byte SpeedRateDeceleration { get { return 0; } set { value = 0; } }

        public override bool HasSpeedTrimForward { get; }

        public override byte SpeedTrimForward { get { return 0; } set { value = 0; } }

        public override bool HasSpeedTrimReverse { get; }

        public override byte SpeedTrimReverse { get { return 0; } set { value = 0; } }

        /// <summary>
        /// Each SpeedStepN returns N, a straight line from 1 to 28 over the 28 steps.
        /// </summary>
        public override byte SpeedStep1 { get { return 1; } set { value = 1; } }

        public override byte SpeedStep2 { get { return 2; } set { value = 2; } }

        public override byte SpeedStep3 { get { return 3; } set { value = 3; } }

        public override byte SpeedStep4 { get { return 4; } set { value = 4; } }

        public override byte SpeedStep5 { get { return 5; } set { value = 5; } }

        public override byte SpeedStep6 { get { return 6; } set { value = 6; } }

        public override byte SpeedStep7 { get { return 7; } set { value = 7; } }

        public override byte SpeedStep8 { get { return 8; } set { value = 8; } }

        public override byte SpeedStep9 { get { return 9; } set { value = 9; } }

        public override byte SpeedStep10 { get { return 10; } set { value = 10; } }

        public override byte SpeedStep11 { get { return 11; } set { value = 11; } }

        public override byte SpeedStep12 { get { return 12; } set { value = 12; } }

        public override byte SpeedStep13 { get { return 13; } set { value = 13; } }

        public override byte SpeedStep14 { get { return 14; } set { value = 14; } }

        public override byte SpeedStep15 { get { return 15; } set { value = 15; } }

        public override byte SpeedStep16 { get { return 16; } set { value = 16; } }

        public override byte SpeedStep17 { get { return 17; } set { value = 17; } }

        public override byte SpeedStep18 { get { return 18; } set { value = 18; } }

        public override byte SpeedStep19 { get { return 19; } set { value = 19; } }

        public override byte SpeedStep20 { get { return 20; } set { value = 20; } }

        public override byte SpeedStep21 { get { return 21; } set { value = 21; } }

        public override byte SpeedStep22 { get { return 22; } set { value = 22; } }

        public override byte SpeedStep23 { get { return 23; } set { value = 23; } }

        public override byte SpeedStep24 { get { return 24; } set { value = 24; } }

        public override byte SpeedStep25 { get { return 25; } set { value = 25; } }

        public override byte SpeedStep26 { get { return 26; } set { value = 26; } }

        public override byte SpeedStep27 { get { return 27; } set { value = 27; } }

        public override byte SpeedStep28 { get { return 28; } set { value = 28; } }

        #endregion

        #region Programing Lock

        /// <summary>
        /// There is no programming lock: the lock value is always 0 and SetProgramingLockKey does
        /// nothing.
        /// </summary>
        public override byte ProgramingLock { get { return 0; } set { value = 0; } }

        public override void SetProgramingLockKey(byte key)
        {
        }

        #endregion

        #region DC

        public BrilaTor.Models.Decoders.ConfigurationVariable IsDirectCurrentEnabledConfigurationVariable
        {
            get
            {
                if (isDirectCurrentEnabledConfigurationVariable == null)
                {
                    isDirectCurrentEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit0, "Active Protocols", "DC (Direct Current)", 1);
                }

                return isDirectCurrentEnabledConfigurationVariable;
            }
        }

        public override bool IsDirectCurrentEnabled
        {
            // The DC bit is not inverted: 1 means analog DC operation is on, and its default is 1.
            get { return (IsDirectCurrentEnabledConfigurationVariable.Value ?? IsDirectCurrentEnabledConfigurationVariable.DefaultValue) == 1;}
            set { IsDirectCurrentEnabledConfigurationVariable.Value = (byte) (value ? 1 : 0); }
        }

        public override ConfigurationVariable[] IsDirectCurrentEnabledCv
        {
            get { return new ConfigurationVariable[] { new ConfigurationVariable(IsDirectCurrentEnabledConfigurationVariable, true) }; }
        }

        /// <summary>
        /// Restores the default of 1 given when the CV object was created, which switches analog
        /// operation back on.
        /// </summary>
        public override void IsDirectCurrentEnabledFactoryReset()
        {
            IsDirectCurrentEnabledConfigurationVariable.Value = IsDirectCurrentEnabledConfigurationVariable.DefaultValue;
        }
        #endregion
        #region AC

        public BrilaTor.Models.Decoders.ConfigurationVariable IsAlternatingCurrentEnabledConfigurationVariable
        {
            get
            {
                if (isAlternatingCurrentEnabledConfigurationVariable == null)
                {
                    // AC uses bit field Bit1 with a default of 1, so it also starts enabled when
                    // unread. Unlike DCC, it is not inverted.
                    isAlternatingCurrentEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit1, "Active Protocols", "AC (Alternating Current)", 1);
                }

                return isAlternatingCurrentEnabledConfigurationVariable;
            }
        }

        public override bool IsAlternatingCurrentEnabled
        {
            get { return (IsAlternatingCurrentEnabledConfigurationVariable.Value ?? IsAlternatingCurrentEnabledConfigurationVariable.DefaultValue) == 1; }
            set { IsAlternatingCurrentEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); }
        }

        public override ConfigurationVariable[] IsAlternatingCurrentEnabledCv
        {
            get { return new ConfigurationVariable[] { new ConfigurationVariable(IsAlternatingCurrentEnabledConfigurationVariable, true) }; }
        }

        /// <summary>
        /// Writes the default of 1 back, re-enabling AC operation.
        /// </summary>
        public override void IsAlternatingCurrentEnabledFactoryReset()
        {
            IsAlternatingCurrentEnabledConfigurationVariable.Value = IsAlternatingCurrentEnabledConfigurationVariable.DefaultValue;
        }
        #endregion

        #region Direct Current Automatic Switch

        public BrilaTor.Models.Decoders.ConfigurationVariable IsDirectCurrentAutomaticSwitchConfigurationVariable
        {
            get
            {
                if (isDirectCurrentAutomaticSwitchConfigurationVariable == null)
                { 
                    // This reads the same CV 49 bit 0x01 as the DC-enable setting, so the two
                    // flags always change together.
                    isDirectCurrentAutomaticSwitchConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit0, "Automatic Switch", "Digital / Analog");
                }

                return isDirectCurrentAutomaticSwitchConfigurationVariable;
            }
        }

        public override bool IsDirectCurrentAutomaticSwitchEnabled
        {
            get { return (IsDirectCurrentAutomaticSwitchConfigurationVariable.Value ?? IsDirectCurrentAutomaticSwitchConfigurationVariable.DefaultValue) == 1; }
            set { IsDirectCurrentAutomaticSwitchConfigurationVariable.Value = (byte)(value ? 1 : 0); }
        }

        public override ConfigurationVariable[] IsDirectCurrentAutomaticSwitchEnabledCv
        {
            get { return new ConfigurationVariable[] { new ConfigurationVariable(IsDirectCurrentAutomaticSwitchConfigurationVariable, true) }; }
        }

        public override void IsDirectCurrentAutomaticSwitchEnabledFactoryReset()
        {
            IsDirectCurrentAutomaticSwitchConfigurationVariable.Value = IsDirectCurrentAutomaticSwitchConfigurationVariable.DefaultValue;
        }

        #endregion

        #region Motorola

        public BrilaTor.Models.Decoders.ConfigurationVariable IsMotorolaEnabledConfigurationVariable
        {
            get
            {
                if (isMotorolaEnabledConfigurationVariable == null)
                {
                    // Uses bit field Bit3 with no default argument; the getter below falls back to
                    // whatever default the CV object carries.
                    isMotorolaEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit3, "Active Protocols", "Motorola");
                }

                return isMotorolaEnabledConfigurationVariable;
            }
        }

        public override bool IsMotorolaEnabled
        {
            // The Motorola bit in CV 49 is inverted like the DCC bit: a cleared bit means the
            // protocol is active.
            get { return (IsMotorolaEnabledConfigurationVariable.Value ?? IsMotorolaEnabledConfigurationVariable.DefaultValue) == 0; }
            set { IsMotorolaEnabledConfigurationVariable.Value = (byte)(value ? 0 : 1); }
        }

        public override ConfigurationVariable[] IsMotorolaEnabledCv
        {
            get { return new ConfigurationVariable[] { new ConfigurationVariable(IsMotorolaEnabledConfigurationVariable, true) }; }
        }
        #endregion

        #region FrontRearLights

        /// <summary>
        /// Swapping the front and rear light outputs is always offered, backed by a bit in CV 49.
        /// </summary>
        public override bool CanInterchangeFrontRearLights
        {
            get { return true; }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable AreFrontRearLightsInterchangedConfigurationVariable
        {
            get
            {
                if (areFrontRearLightsInterchangedConfigurationVariable == null)
                {
                    // Bit 0x40 of CV 49 swaps the front and rear light outputs; it shares CV 49
                    // with the protocol bits.
                    areFrontRearLightsInterchangedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit6, "Lichtausgänge tauschen","");
                }

                return areFrontRearLightsInterchangedConfigurationVariable;
            }
        }

        public override bool AreFrontRearLightsInterchanged
        {
            // Falls back to the CV default when unread; a value of 1 means the outputs are
            // swapped.
            get { return (AreFrontRearLightsInterchangedConfigurationVariable.Value ?? AreFrontRearLightsInterchangedConfigurationVariable.DefaultValue) == 1; }
            set { AreFrontRearLightsInterchangedConfigurationVariable.Value = (byte)(value ? 1 : 0); }
        }

        public override ConfigurationVariable[] AreFrontRearLightsInterchangedCv
        {
            get { return new ConfigurationVariable[] { new ConfigurationVariable(AreFrontRearLightsInterchangedConfigurationVariable, true) }; }
        }

        #endregion

        #region FunctionKeys
        /// <summary>
        /// Returns a wrapper for an existing function with this number; only when none exists is a
        /// new function created and added to the decoder.
        /// </summary>
        public override IFunctionKey AddFunctionKey(byte number)
        {
            // Scans Decoder.Functions for an existing entry with the requested number, so asking
            // twice for the same number never adds a duplicate.
            foreach (Function function in Decoder.Functions)
            {
                if (function.Number == number)
                    return new SolderaFunctionDecoder46212FunctionKey(function);
            }

            // New functions are created with icon Light1 and appended to Decoder.Functions, so
            // GetFunctionKeys includes them from then on.
            Function newFunction = new Function(Decoder, number, null, eFunctionIcon.Light1, false, false);
            Decoder.Functions.Add(newFunction);

            return new SolderaFunctionDecoder46212FunctionKey(newFunction);
        }

        /// <summary>
        /// Builds new wrappers in the order of Decoder.Functions on every call; an empty Functions
        /// list gives an empty array.
        /// </summary>
        public override IFunctionKey[] GetFunctionKeys()
        {
            var functionKeys = new List<BaseDecoderFunctionKey>();

            foreach (var function in Decoder.Functions)
            {
                functionKeys.Add(new SolderaFunctionDecoder46212FunctionKey(function));
            }

            return functionKeys.ToArray();
        }

        /// <summary>
        /// Returns null when the decoder has no function with that number.
        /// </summary>
        public IFunctionKey GetFunctionKey(byte functionKeyNumber)
        {
            var function = Decoder.GetFunction(functionKeyNumber);

            if (function != null)
                return new SolderaFunctionDecoder46212FunctionKey(function);

            return null;
        }

        public override bool CanToggleFunctionKey { get { return true; } }

        /// <summary>
        /// Offers every key except the given one as a swap partner.
        /// </summary>
        public override IFunctionKey[] GetToggleFunctionKeyPossibilities(IFunctionKey functionKey)
        {
            List<IFunctionKey> functionKeys = new List<IFunctionKey>();
            foreach (IFunctionKey key in GetFunctionKeys())
            {
                // Compared by Number because the wrappers are new objects on every call.
                if (key.Number != functionKey.Number)
                    functionKeys.Add(key);
            }

            return functionKeys.ToArray();
        }

        /// <summary>
        /// Swaps two keys across all output mappings, then writes and stores the decoder data.
        /// </summary>
        public override void ToggleFunctionKey(IFunctionKey functionKey1, IFunctionKey functionKey2)
        {
            // The token source serves only as a completion signal: the task cancels it in its
            // finally block, and the calling thread waits on its handle.
            var cts = new CancellationTokenSource();

            // The work runs on a thread-pool thread, so the Ons changes and their CV handlers also
            // run there while the caller blocks below.
            Task.Run(async () =>
            {
                try
                {
                // Example: if AUX1 holds key 1 and AUX3 holds key 2, swapping 1 and 2 leaves AUX1
                // with key 2 and AUX3 with key 1. Mappings holding neither key are untouched.
                foreach (IFunctionMapping functionMapping in GetFunctionMappings())
                {
                    // Only the first entry is examined, since each mapping holds at most one key.
                    if (functionMapping.Ons.Count > 0)
                    {
                        if (functionMapping.Ons[0].Number == functionKey1.Number)
                        {
                            // Removing first and then adding raises two change events: the first
                            // clears both CVs, the second writes 0x80 and the new key number, so
                            // the final CV state holds the swapped key.
                            functionMapping.Ons.RemoveAt(0);
                            functionMapping.Ons.Add(functionKey2);
                        }
                        else if (functionMapping.Ons[0].Number == functionKey2.Number)
                        {
                            functionMapping.Ons.RemoveAt(0);
                            functionMapping.Ons.Add(functionKey1);
                        }
                    }
                }

                // CVs are written straight to the decoder only when direct writing is enabled; the
                // stored details are saved in either case.
                if (Datastore.IsWriteCvDirectEnabled)
                {
                    // After writing the changed CVs, automatic CV writing is switched on for the
                    // decoder.
                    await DecoderInternal.WriteChangedConfigurationVariables();
                    Decoder.AutomaticWriteConfigurationVariable = true;
                }

                await DecoderInternal.StoreDecoderDetails();
                }
                finally
                {
                    // Cancel runs even when a step throws, so the wait below always ends. The
                    // exception stays inside the task and is not rethrown to the caller.
                    cts.Cancel();
                }
            });

            // Blocks the calling thread until the background task cancels the token, which it
            // does whether or not the task completes normally.
            WaitHandle.WaitAll(new WaitHandle[] { cts.Token.WaitHandle });
        }
        #endregion

        #region Auto Off Effect Time

        /// <summary>
        /// The shared switch-off time is always offered and is backed by CV 55.
        /// </summary>
        public bool HasAutoOffEffectTime { get { return true; } }

        /// <summary>
        /// CV 55 counts in 0.5 s steps; the default of 4 gives 2 s and the maximum of 255 gives
        /// 127.5 s.
        /// </summary>
        public double AutoOffEffectTimeMultiplier { get { return 0.5; } }

        /// <summary>
        /// Returns a fresh single-entry wrapper around the CV 55 object.
        /// </summary>
        public ConfigurationVariable[] AutoOffEffectTimeCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(AutoOffEffectTimeConfigurationVariable, true) };
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable autoOffEffectTimeConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable AutoOffEffectTimeConfigurationVariable
        {
            get
            {
                if (autoOffEffectTimeConfigurationVariable == null)
                {
                    // A single switch-off time in CV 55 applies to every output whose timed
                    // switch-off bit in CV 54 is set.
                    autoOffEffectTimeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 55, eConfigurationVariableType.Byte8,
                        "Ausschaltzeit","(Zeitkonstante 0,5 Sekunden)", 4);
                }

                return autoOffEffectTimeConfigurationVariable;
            }
        }

        /// <summary>
        /// Falls back to the default of 4 (2 s) when unread. Values are written unchanged, and any
        /// byte from 0 to 255 is accepted.
        /// </summary>
        public byte AutoOffEffectTime { get { return AutoOffEffectTimeConfigurationVariable.Value ?? AutoOffEffectTimeConfigurationVariable.DefaultValue; } set { AutoOffEffectTimeConfigurationVariable.Value = value; } }

        public uint AutoOffEffectTimeMaximum { get { return 255; } }

        /// <summary>
        /// Restores the default of 4, that is 2 s.
        /// </summary>
        public virtual void AutoOffEffectTimeFactoryReset()
        {
            AutoOffEffectTimeConfigurationVariable.Value = AutoOffEffectTimeConfigurationVariable.DefaultValue;
        }
        #endregion

        #region Speed
        /// <summary>
        /// A speed condition for switching off is not offered. HasAutoOffEffectSpeed reads false,
        /// and its factory reset does nothing.
        /// </summary>
        public virtual bool HasAutoOffEffectSpeed { get; }

        public virtual byte AutoOffEffectSpeed { get{ return 0; } set { OnPropertyChanged();} }

        public virtual ConfigurationVariable[] AutoOffEffectSpeedCv { get; }

        public virtual void AutoOffEffectSpeedFactoryReset() {}
        #endregion

        #region Blink Generator 1
        /// <summary>
        /// The single blink generator is always available; which outputs follow it is set by the CV
        /// 56 bits on each Connector.
        /// </summary>
        public bool HasBlinkGenerator1 { get { return true; } }

        private BrilaTor.Models.Decoders.ConfigurationVariable blinkGenerator1OnTimeConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator1OnTimeConfigurationVariable
        {
            get
            {
                if (blinkGenerator1OnTimeConfigurationVariable == null)
                {
                    // CV 57 holds the blink on-time shared by every output whose blink bit in CV
                    // 56 is set; there is no separate off-time CV.
                    blinkGenerator1OnTimeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 57, eConfigurationVariableType.Byte8, "Blinkzeit: AN", 
                        "(Zeitkonstante 50 ms)", 10);
                }

                return blinkGenerator1OnTimeConfigurationVariable;
            }
        }

        /// <summary>
        /// Example: a value of 20 read from CV 57 is shown as 1.0 through the 0.05 multiplier.
        /// </summary>
        public byte BlinkGenerator1OnTime{ get { return BlinkGenerator1OnTimeConfigurationVariable.Value ?? BlinkGenerator1OnTimeConfigurationVariable.DefaultValue; } set { BlinkGenerator1OnTimeConfigurationVariable.Value = value; }}

        public ConfigurationVariable[] BlinkGenerator1OnTimeCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(BlinkGenerator1OnTimeConfigurationVariable, true)
                };
            }
        }

        /// <summary>
        /// CV 57 is scaled by 0.05, so the default of 10 is shown as 0.5 and 255 as 12.75.
        /// </summary>
        public double BlinkGenerator1OnTimeMultiplier { get { return 0.05; } }

        public uint BlinkGenerator1OnTimeMaximum { get { return 255; } }

        /// <summary>
        /// Restores the default of 10, shown as 0.5.
        /// </summary>
        public virtual void BlinkGenerator1OnTimeFactoryReset()
        {
            BlinkGenerator1OnTimeConfigurationVariable.Value = BlinkGenerator1OnTimeConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// No separate off-time exists. BlinkGenerator1OffTime reads 0, and the export writes that
        /// 0 as BlinkGeneratorOffTime.
        /// </summary>
        public bool HasBlinkGenerator1OffTime
        {
            get { return false; }
        }

        public byte BlinkGenerator1OffTime { get { return 0; } set { value = 0; } }

        public ConfigurationVariable[] BlinkGenerator1OffTimeCv { get { return null; } }

        public double BlinkGenerator1OffTimeMultiplier { get { return 1; } }

        public uint BlinkGenerator1OffTimeMaximum { get { return 1; } }

        public virtual void BlinkGenerator1OffTimeFactoryReset()
        {

        }

        #endregion

        /// <summary>
        /// Cache of connector wrappers, filled on the first GetConnectors call.
        /// </summary>
        private IConnector[] connectors = null;

        /// <summary>
        /// Connector wrappers are built once and cached; later changes to Decoder.Connectors are
        /// not picked up.
        /// </summary>
        public override IConnector[] GetConnectors()
        {
            if (connectors == null)
            {
                List<Connector> connectorList = new List<Connector>();

                // Every decoder connector is wrapped, not only AUX1 to AUX4; the Has flags and the
                // export filter out the others.
                foreach (var connector in Decoder.Connectors)
                {
                    connectorList.Add(new Connector(Decoder, connector));
                }

                connectors = connectorList.ToArray();
            }

            return connectors;
        }

        #region Function Mapping
        /// <summary>
        /// Function mapping is supported only in the simple fixed form: complex mapping is
        /// unsupported, always reads false and has no CVs.
        /// </summary>
        public override bool HasFunctionMapping
        {
            get { return true; }
        }

        public override bool IsComplexMappingSupported
        {
            get { return false; }
        }

        public override bool IsComplexMappingEnabled
        {
            get { return false; }
            set { value = false; }
        }

        public override ConfigurationVariable[] IsComplexMappingEnabledCv
        {
            get { return null; }
        }

        /// <summary>
        /// No mappings can be added, which matches AddFunctionMapping returning null.
        /// </summary>
        public override bool CanAddFunctionMapping
        {
            get { return false; }
        }

        /// <summary>
        /// Cache of the four fixed mappings. The mappings' Ons handlers and ToggleFunctionKey work
        /// on these same objects.
        /// </summary>
        private IFunctionMapping[] functionMapping = null;

        /// <summary>
        /// The four mappings are created once, one per AUX output; each constructor reads its key
        /// CVs at that point.
        /// </summary>
        public override IFunctionMapping[] GetFunctionMappings()
        {
            if (functionMapping == null)
            {
                // The order from AUX1 to AUX4 is also the order in which the export writes its
                // Mappings.
                functionMapping = new IFunctionMapping[]
                {
                    new FunctionDecoder46212FunctionMapping(this, eConnectorPhysical.AUX1),
                    new FunctionDecoder46212FunctionMapping(this, eConnectorPhysical.AUX2),
                    new FunctionDecoder46212FunctionMapping(this, eConnectorPhysical.AUX3),
                    new FunctionDecoder46212FunctionMapping(this, eConnectorPhysical.AUX4)
                };
            }

            return functionMapping;
        }

        /// <summary>
        /// The mapping set is fixed at four entries, so adding returns null and removing does
        /// nothing.
        /// </summary>
        public override IFunctionMapping AddFunctionMapping()
        {
            return null;
        }

        public override void RemoveFunctionMapping(IFunctionMapping functionMapping)
        {

        }
        #endregion

        #region Get Locomotive Programming File
        /// <summary>
        /// Builds the export file from the current settings; only AUX1 to AUX4 are written as
        /// connectors.
        /// </summary>
        protected override LocomotiveProgrammingFile GetLocomotiveProgrammingFile()
        {
            LocomotiveProgrammingFile locomotiveProgrammingFile = new LocomotiveProgrammingFile(eDecoderModel.Soldera56126);
            // The date string uses the current culture's default format.
            locomotiveProgrammingFile.Information.Date = DateTime.Now.ToString();
            // The project and serial fields stay empty or null, and Version is always 1.
            locomotiveProgrammingFile.Information.Project = string.Empty;
            locomotiveProgrammingFile.Information.Version = 1;
            locomotiveProgrammingFile.Information.Plug = Decoder.ConnectorPlug;
            locomotiveProgrammingFile.Information.DecoderSerial = null;
            locomotiveProgrammingFile.Information.Name = new Dictionary<string, string>();
            // Example: with a German UI culture, the project name is stored under the key "de".
            // This key comes from CurrentUICulture, while the connector names below use
            // Translation.Language.
            locomotiveProgrammingFile.Information.Name.Add(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower(), ProjectName);
            locomotiveProgrammingFile.Behavior.LocomotiveName = ProjectName;
            // The long DCC address is exported when one is set; otherwise the short address is
            // used.
            locomotiveProgrammingFile.Behavior.Address = (HasLongDccAddress ? LongDccAddress : ShortDccAddress);
            locomotiveProgrammingFile.Behavior.ConsistAddress = ConsistAddress;
            locomotiveProgrammingFile.Behavior.AreFrontRearLightsInterchanged = AreFrontRearLightsInterchanged;
            locomotiveProgrammingFile.Behavior.HasSpeedSteps28 = IsSpeedSteps28Enabled;
            locomotiveProgrammingFile.Behavior.IsDccEnabled = IsDccEnabled;
            // The Railcom flag is always exported as off.
            locomotiveProgrammingFile.Behavior.IsRailcomEnabled = false;
            locomotiveProgrammingFile.Behavior.IsMotorolaEnabled = IsMotorolaEnabled;
            locomotiveProgrammingFile.Behavior.IsDirectCurrentEnabled = IsDirectCurrentEnabled;
            locomotiveProgrammingFile.Behavior.IsAlternatingCurrentEnabled = IsAlternatingCurrentEnabled;
            locomotiveProgrammingFile.Behavior.IsDirectCurrentAutomaticSwitchEnabled = IsDirectCurrentAutomaticSwitchEnabled;
            locomotiveProgrammingFile.Behavior.IsConsistDirectionToggled = IsConsistDirectionToggled;
            // Raw CV values are exported, not the multiplied display values: for example, a blink
            // on-time of 10 and not 0.5.
            locomotiveProgrammingFile.Behavior.BlinkGeneratorOnTime = BlinkGenerator1OnTime;
            locomotiveProgrammingFile.Behavior.BlinkGeneratorOffTime = BlinkGenerator1OffTime;
            locomotiveProgrammingFile.Behavior.AutoOffTime = AutoOffEffectTime;

            // Only AUX1 to AUX4 pass the filter below; each either updates a matching entry in the
            // file's connector list or adds a new one.
            foreach (var connector in GetConnectors())
            {
                eConnectorName[] posibleConnectors = { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4 };
                if (Array.IndexOf(posibleConnectors, connector.Name) >= 0)
                {
                    bool add = false;

                    // An existing connector entry with the same physical name is updated in place
                    // instead of being added twice.
                    foreach (var con in locomotiveProgrammingFile.Connectors)
                    {
                        // Matching compares the wrapper's Name with each entry's NamePhysical;
                        // entries whose NamePhysical is null are skipped.
                        if (con.NamePhysical != null && connector.Name.Equals(con.NamePhysical))
                        {
                            add = true;
                            // The connector description is stored under the current translation
                            // language, replacing any earlier text for that language.
                            if (con.Name.ContainsKey(BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower()))
                                con.Name[BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower()] = connector.Description;
                            else
                                con.Name.Add(BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower(), connector.Description);

                            // For AUX8 only the name is carried over.
                            if (connector.Name == eConnectorPhysical.AUX8)
                                break;

                            // Dim1 is exported as the raw 0 to 63 value; Dim2 is left as it was on
                            // existing entries.
                            con.Dim1 = connector.Dim1;
                            con.TurnOnEffect = eConnectorTurnOnEffect.None;
                            con.Effect = connector.LightEffect;
                            
                            break;
                        }
                    }

                    // No matching entry exists, so a new connector is appended with its name,
                    // dimming and effect.
                    if (!add)
                    {
                        LocomotiveProgrammingFile.Connector con = new LocomotiveProgrammingFile.Connector();
                        con.NamePhysical = connector.Name;
                        // New entries start with only the description under the current
                        // translation language.
                        con.Name.Add(BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower(), connector.Description);
                        
                        if (connector.Name != eConnectorPhysical.AUX8)
                        {
                            con.Dim1 = connector.Dim1;
                            con.Dim2 = connector.Dim2;
                            con.TurnOnEffect = eConnectorTurnOnEffect.None;
                            con.Effect = connector.LightEffect;
                        }

                        locomotiveProgrammingFile.Connectors.Add(con);
                    }
                }
            }

            foreach (var functionKey in GetFunctionKeys())
            {
                // Each function key appears once in the Functions dictionary, keyed by its number.
                if (!locomotiveProgrammingFile.Functions.ContainsKey(functionKey.Number))
                    locomotiveProgrammingFile.Functions.Add(functionKey.Number, new LocomotiveProgrammingFile.Function(functionKey.Number));
                    
                // The key's Name goes into the translation slot of the entry's name, overwriting
                // any earlier text.
                locomotiveProgrammingFile.Functions[functionKey.Number].Name.Translation = functionKey.Name;

                // The analog state is exported only for keys that support it; the key type in this
                // class returns false, so IsAnalog is left unset.
                if (functionKey.CanEnabledAtDirectCurrent)
                    locomotiveProgrammingFile.Functions[functionKey.Number].IsAnalog = functionKey.EnabledAtDirectCurrent;
            }

            // One Mapping entry is written per AUX output, with its Index taken from the
            // connector's InternalValue.
            foreach (var mapping in GetFunctionMappings())
            {
                LocomotiveProgrammingFile.Mapping map = new LocomotiveProgrammingFile.Mapping();
                map.Index = mapping.Index;
                // Example: AUX2 holding key 4 exports Ons as {4}; an output with no key exports an
                // empty list.
                map.Ons.AddRange(mapping.Ons.GetList());
                if (mapping.HasDirection)
                {
                    // Backwards is exported as true and Forwards as false; without a direction
                    // restriction the field keeps its default.
                    if (mapping.Direction == eDirections.Backward)
                        map.Direction = true;
                    else if (mapping.Direction == eDirections.Forward)
                        map.Direction = false;
                }

                // Null output lists are skipped.
                if (mapping.OutsPhysical != null)
                    map.OutsPhysical.AddRange(mapping.OutsPhysical.GetList());
                if (mapping.OutsLogical != null)
                    map.OutsLogical.AddRange(mapping.OutsLogical.GetList());

                // The mapping's name is stored as a new translation dictionary holding the
                // connector's text form.
                map.Name = new TranslationDictionary();
                map.Name.Translation = mapping.Name;

                locomotiveProgrammingFile.Mappings.Add(map);
            }

            return locomotiveProgrammingFile;
        }
        #endregion

        #region IReset
        
        public bool CanResetBasicSettings { get { return true; } }

        /// <summary>
        /// The reset CV 59 is written twice, 250 ms apart, with the value 1.
        /// </summary>
        public async Task<bool> ResetBasicSettings()
        {
            // The reset CV is taken from the outer Decoder on every call and is not cached in a
            // field.
            BrilaTor.Models.Decoders.ConfigurationVariable resetCv = Decoder.GetConfigurationVariable(0, 0, 59, eConfigurationVariableType.Byte8, "Reset", "");
            resetCv.Value = 1;

            // The second write follows 250 ms after the first. An exception from Write propagates
            // to the caller through the returned task.
            await resetCv.Write();
            await Task.Delay(250);
            await resetCv.Write();
            
            // After the decoder reset, the local CV values are reset to factory defaults.
            Decoder.ResetToBasicCvsToFactory();

            // Cached CV objects are dropped so the next access fetches them again through
            // GetConfigurationVariable after the reset.
            areFrontRearLightsInterchangedConfigurationVariable = null;
            // Only these three decoder-level caches are cleared; the CV 49 protocol caches, the
            // connector wrappers and the function mappings keep their objects.
            blinkGenerator1OnTimeConfigurationVariable = null;
            autoOffEffectTimeConfigurationVariable = null;

            return true;
        }

        /// <summary>
        /// Advanced reset is not offered: no options are listed, and ResetAdvancedSettings returns
        /// false.
        /// </summary>
        public bool CanResetAdvancedSettings { get { return false; } }

        public string[] ResetAvailableAdvancedSettings
        {
            get
            {
                return new string[]
                {
                };
            }
        }

        public async Task<bool> ResetAdvancedSettings(string[] options)
        {
            return false;
        }

        /// <summary>
        /// A get-only auto-property without an initializer, so it reads false.
        /// CopyActiveSettingsToFactorySettings awaits a 1 ms delay and returns false.
        /// </summary>
        public bool CanCopyActiveSettingsToFactorySettings { get; }

        public async Task<bool> CopyActiveSettingsToFactorySettings()
        {
            await Task.Delay(1);
            return false;
        }

        #endregion

        /// <summary>
        /// This model name is also written as the Hardware field of the PDF document.
        /// </summary>
        public override string Model
        {
            get { return "SOLDERA Function Decoder Mini"; }
        }

        /// <summary>
        /// The product, serial and assembly date are not available and read as empty strings.
        /// </summary>
        public override string Product
        {
            get { return String.Empty; }
        }

        public override string Serial
        {
            get { return String.Empty; }
        }

        public override string AssembledDate
        {
            get { return String.Empty; }
        }

        internal override DecoderInformationDocument PreparePdfDocument()
        {
            // Starts from the base document, then overwrites Hardware with Model and Software with
            // Firmware.
            DecoderInformationDocument document = base.PreparePdfDocument();

            document.Hardware = Model;
            document.Software = Firmware;

            return document;
        }
    }
}
