/*
 * A decoder connector exposes its output type, its two dimming levels and its automatic switch-off
 * options as bindable properties backed by configuration variables. Each variable is fetched from
 * the decoder on first access and cached, so every later read and write goes to the same object.
 * The type getters are worked out from effect A and from one bit in a coupling variable. The type
 * setters write those variables and then raise change notifications for all the type flags,
 * because switching to one type changes what the others report. The auto-off properties read and
 * write separate bit fields inside flags A.
 */
using System;
using System.Collections.Generic;
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder,
        IControlTheoryXP5_1,
        IRailcom,
        IDccCommandStationImprovments,
        IMfx,
        ISelectrix,
        IMM,
        IRadio,
        ISusi,
        IExtendedBlinkGenerators,
        ISoundDucking,
        ISoundNoiseGate,
        IFirmware,
        IReset,
        IDC,
        IABC,
        IHLU,
        IConstantBrakingDistance,
        IEngineSpeedRate2,
        IEngineSpeedRate3,
        ICoupling,
        IEnergySavingLamp,
        INeonLight,
        IFade,
        IServo1,
        IServo2,
        IServo3,
        IServo4,
        IServo5,
        IServo6,
        IBlinkGenerator1,
        IBlinkGenerator2,
        IBlinkGenerator3,
        IBlinkGenerator4,
        IAutoOff,
        IShuntingTango,
        IWatchdog,
        IPowerManagement,
        ISounds,
        ISoundVolumeControl,
        ILoadControl,
        IEngineDirectCurrent,
        ISoundSpeedStep,
        ISoundStageAlternativeProcessing,
        IErrorLog,
        IFunctionKeyEventTrigger1,
        IEquipments
    {
        #region Connector

        public partial class DrateViaDecoderXP5_1Connector : BaseDecoderConnector
        {
            /// <summary>
            /// Per-connector variables take the high byte of ConfigurationVariableOffset as the
            /// second argument and add its low byte to a fixed base address. For example, an offset
            /// of 0x0110 gives 1 and 261 + 16 = 277. The B-channel properties below use bases 262
            /// to 266, so the highest address reachable is 266 + 255 = 521.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable Param2AConfigurationVariable => this.param2AConfigurationVariable ?? (this.param2AConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(18, (byte)(this.ConfigurationVariableOffset >> 8), (ushort)(261 + (this.ConfigurationVariableOffset & 255)), eConfigurationVariableType.Byte8, this.Name.ToString(), "A Parameter 2", 0));

            public BrilaTor.Models.Decoders.ConfigurationVariable EffectBConfigurationVariable => this.effectBConfigurationVariable ?? (this.effectBConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(18, (byte)(this.ConfigurationVariableOffset >> 8), (ushort)(262 + (this.ConfigurationVariableOffset & 255)), eConfigurationVariableType.Byte8, this.Name.ToString(), "B Effect", 0));

            public BrilaTor.Models.Decoders.ConfigurationVariable PwmBConfigurationVariable => this.pwmBConfigurationVariable ?? (this.pwmBConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(18, (byte)(this.ConfigurationVariableOffset >> 8), (ushort)(263 + (this.ConfigurationVariableOffset & 255)), eConfigurationVariableType.Byte8, this.Name.ToString(), "B PWM", 0));

            public BrilaTor.Models.Decoders.ConfigurationVariable FlagsBConfigurationVariable => this.flagsBConfigurationVariable ?? (this.flagsBConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(18, (byte)(this.ConfigurationVariableOffset >> 8), (ushort)(264 + (this.ConfigurationVariableOffset & 255)), eConfigurationVariableType.Byte8, this.Name.ToString(), "B Flags", 0));

            public BrilaTor.Models.Decoders.ConfigurationVariable Param1BConfigurationVariable => this.param1BConfigurationVariable ?? (this.param1BConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(18, (byte)(this.ConfigurationVariableOffset >> 8), (ushort)(265 + (this.ConfigurationVariableOffset & 255)), eConfigurationVariableType.Byte8, this.Name.ToString(), "B Parameter 1", 0));

            public BrilaTor.Models.Decoders.ConfigurationVariable Param2BConfigurationVariable => this.param2BConfigurationVariable ?? (this.param2BConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(18, (byte)(this.ConfigurationVariableOffset >> 8), (ushort)(266 + (this.ConfigurationVariableOffset & 255)), eConfigurationVariableType.Byte8, this.Name.ToString(), "B Parameter 2", 0));

            /// <summary>
            /// Unlike the per-connector variables, this one ignores ConfigurationVariableOffset and
            /// always asks for address 47. Each connector keeps one bit in it: 4 for AUX4 and 8 for
            /// AUX5.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable CouplingConfigurationVariable => this.couplingConfigurationVariable ?? (this.couplingConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(0, 0, 47, eConfigurationVariableType.Byte8, "Coupling", "Parameters", 0));

            /// <summary>
            /// These Has* flags control which types a connector may offer. Coupling is limited to
            /// AUX4 and AUX5, which matches the two bits that IsConnectorTypeCoupling reads.
            /// </summary>
            public override bool HasConnectorTypeCoupling => this.Name.Equals(eConnectorPhysical.AUX4) || this.Name.Equals(eConnectorPhysical.AUX5);

            public override bool HasConnectorTypeLight => true;

            public override bool HasConnectorTypeLogic => false;

            /// <summary>
            /// The motor type is available on the virtual command station, or when the decoder
            /// reports firmware strictly newer than 1.6.6.0.
            /// </summary>
            public override bool HasConnectorTypeMotor => Decoder.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.VirtualCommandStation || ((DrateViaDecoderXP5_1)this.Decoder).FirmwareVersionXP5_1 > new Version(1, 6, 6, 0);

            public override bool HasConnectorTypeOff => true;

            /// <summary>
            /// Servo is offered on AUX8, AUX9 and the two extended IO connectors. Steam is offered
            /// on AUX1 to AUX7.
            /// </summary>
            public override bool HasConnectorTypeServo => this.Name.Equals(eConnectorPhysical.AUX8) || this.Name.Equals(eConnectorPhysical.AUX9) || this.Name.Equals(eConnectorPhysical.ExtendedIO1) || this.Name.Equals(eConnectorPhysical.ExtendedIO2);

            public override bool HasConnectorTypeSteam => this.Name.Equals(eConnectorPhysical.AUX1) || this.Name.Equals(eConnectorPhysical.AUX2) || this.Name.Equals(eConnectorPhysical.AUX3) || this.Name.Equals(eConnectorPhysical.AUX4) || this.Name.Equals(eConnectorPhysical.AUX5) || this.Name.Equals(eConnectorPhysical.AUX6) || this.Name.Equals(eConnectorPhysical.AUX7);

            public override bool HasConnectorTypeSusi => false;

            public override bool IsConnectorTypeCoupling
            {
                // AUX4 tests bit 4 and AUX5 tests bit 8 of the coupling variable, using its
                // default when no value has been read. Every other connector reports false.
                get => this.Name.Equals(eConnectorPhysical.AUX4) ? ((this.CouplingConfigurationVariable.Value ?? this.CouplingConfigurationVariable.DefaultValue) & 4) > 0 : this.Name.Equals(eConnectorPhysical.AUX5) && ((this.CouplingConfigurationVariable.Value ?? this.CouplingConfigurationVariable.DefaultValue) & 8) > 0;
                set
                {
                    // Only a true value writes anything. Clearing the coupling bit happens when
                    // another type's setter calls SetConnectorTypeCouplingOff, so assigning false
                    // only re-raises the notifications.
                    if (value)
                    {
                        if (this.Name.Equals(eConnectorPhysical.AUX4))
                        {
                            // Effects A and B are reset to 0 so that none of the effect-based
                            // types still matches. The OR then sets this connector's bit and
                            // leaves the other connector's bit unchanged.
                            EffectAConfigurationVariable.Value = 0;
                            EffectBConfigurationVariable.Value = 0;
                            CouplingConfigurationVariable.Value = (byte)((this.CouplingConfigurationVariable.Value ?? this.CouplingConfigurationVariable.DefaultValue) | 4);
                        }
                        else if (this.Name.Equals(eConnectorPhysical.AUX5))
                        {
                            EffectAConfigurationVariable.Value = 0;
                            EffectBConfigurationVariable.Value = 0;
                            CouplingConfigurationVariable.Value = (byte)((this.CouplingConfigurationVariable.Value ?? this.CouplingConfigurationVariable.DefaultValue) | 8);
                        }
                    }
                    // The types are exclusive and all derived from the same variables, so every
                    // IsConnectorType* flag is notified and bound controls re-read the whole set.
                    this.OnPropertyChanged("IsConnectorTypeOff");
                    this.OnPropertyChanged("IsConnectorTypeLogic");
                    this.OnPropertyChanged("IsConnectorTypeSusi");
                    this.OnPropertyChanged("IsConnectorTypeCoupling");
                    this.OnPropertyChanged("IsConnectorTypeLight");
                    this.OnPropertyChanged("IsConnectorTypeMotor");
                    this.OnPropertyChanged("IsConnectorTypeServo");
                    this.OnPropertyChanged("IsConnectorTypeSteam");
                }
            }

            /// <summary>
            /// This clears only this connector's bit: 251 masks off 4 and 247 masks off 8. On
            /// connectors other than AUX4 and AUX5 the method does nothing, which lets every type
            /// setter call it without checking the connector first.
            /// </summary>
            private void SetConnectorTypeCouplingOff()
            {
                if (this.Name.Equals(eConnectorPhysical.AUX4))
                {
                    CouplingConfigurationVariable.Value = (byte)((this.CouplingConfigurationVariable.Value ?? this.CouplingConfigurationVariable.DefaultValue) & 251);
                    return;
                }
                if (this.Name.Equals(eConnectorPhysical.AUX5))
                    CouplingConfigurationVariable.Value = (byte)((this.CouplingConfigurationVariable.Value ?? this.CouplingConfigurationVariable.DefaultValue) & 247);
            }

            public override bool IsConnectorTypeLight
            {
                // Light has no variable value of its own. It is whatever remains when none of off,
                // coupling, servo, steam or motor matches.
                get => !this.IsConnectorTypeOff && !this.IsConnectorTypeCoupling && !this.IsConnectorTypeServo && !this.IsConnectorTypeSteam && !this.IsConnectorTypeMotor;
                set
                {
                    // This acts only on a change from another type to light. Clearing the coupling
                    // bit and setting both effects to 0 makes the getter return true, because 0 is
                    // not 255, not 80, not in 50–55 and not in 40–42.
                    if (!this.IsConnectorTypeLight & value)
                    {
                        this.SetConnectorTypeCouplingOff();
                        EffectAConfigurationVariable.Value = 0;
                        EffectBConfigurationVariable.Value = 0;
                    }
                    this.OnPropertyChanged("IsConnectorTypeOff");
                    this.OnPropertyChanged("IsConnectorTypeLogic");
                    this.OnPropertyChanged("IsConnectorTypeSusi");
                    this.OnPropertyChanged("IsConnectorTypeCoupling");
                    this.OnPropertyChanged("IsConnectorTypeLight");
                    this.OnPropertyChanged("IsConnectorTypeMotor");
                    this.OnPropertyChanged("IsConnectorTypeServo");
                    this.OnPropertyChanged("IsConnectorTypeSteam");
                }
            }

            public override bool IsConnectorTypeLogic
            {
                // Logic and SUSI are never reported for this connector. Their setters write
                // nothing and only notify, so bound controls fall back to false.
                get => false;
                set => this.OnPropertyChanged("IsConnectorTypeLogic");
            }

            public override bool IsConnectorTypeSusi
            {
                get => false;
                set => this.OnPropertyChanged("IsConnectorTypeSusi");
            }

            public override bool IsConnectorTypeMotor
            {
                // GetValueOrDefault is used here instead of DefaultValue, so an unread effect A
                // counts as 0 and reads as not motor, whatever its default is.
                get => this.EffectAConfigurationVariable.Value.GetValueOrDefault() == 80;
                set
                {
                    // Both effect channels are set to 80. The getter checks only effect A.
                    if (!this.IsConnectorTypeMotor && value)
                    {
                        this.SetConnectorTypeCouplingOff();
                        this.EffectAConfigurationVariable.Value = 80;
                        this.EffectBConfigurationVariable.Value = 80;
                    }
                    this.OnPropertyChanged("IsConnectorTypeOff");
                    this.OnPropertyChanged("IsConnectorTypeLogic");
                    this.OnPropertyChanged("IsConnectorTypeSusi");
                    this.OnPropertyChanged("IsConnectorTypeCoupling");
                    this.OnPropertyChanged("IsConnectorTypeLight");
                    this.OnPropertyChanged("IsConnectorTypeMotor");
                    this.OnPropertyChanged("IsConnectorTypeServo");
                    this.OnPropertyChanged("IsConnectorTypeSteam");
                }
            }

            public override bool IsConnectorTypeOff
            {
                // Effect A equal to 255 marks the connector as off. When no value has been read,
                // the default value is compared instead.
                get => (this.EffectAConfigurationVariable.Value ?? this.EffectAConfigurationVariable.DefaultValue) == byte.MaxValue;
                set
                {
                    // Turning off writes only effect A. Effect B keeps its previous value.
                    // Assigning false changes nothing, because another type has to be chosen to
                    // leave the off state.
                    if (value)
                    {
                        this.SetConnectorTypeCouplingOff();
                        this.EffectAConfigurationVariable.Value = byte.MaxValue;
                    }
                    this.OnPropertyChanged("IsConnectorTypeOff");
                    this.OnPropertyChanged("IsConnectorTypeLogic");
                    this.OnPropertyChanged("IsConnectorTypeSusi");
                    this.OnPropertyChanged("IsConnectorTypeCoupling");
                    this.OnPropertyChanged("IsConnectorTypeLight");
                    this.OnPropertyChanged("IsConnectorTypeMotor");
                    this.OnPropertyChanged("IsConnectorTypeServo");
                    this.OnPropertyChanged("IsConnectorTypeSteam");
                }
            }

            public override bool IsConnectorTypeServo
            {
                // Effect A values 50 to 55 count as servo. An unread value becomes 0 and therefore
                // does not match.
                get => Array.IndexOf(new byte[6]{50, 51, 52, 53, 54, 55}, this.EffectAConfigurationVariable.Value.GetValueOrDefault()) > -1;
                set
                {
                    // Turning servo on writes no variable. It only shows an alert on the main
                    // thread, and the texts are looked up through the translation keys. The getter
                    // keeps returning false until effect A is set to 50–55 some other way.
                    if (!this.IsConnectorTypeServo & value)
                        Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.enableServoForConnectorViaGeneralTitle", false), Translation.GetTranslation("dialog.enableServoForConnectorViaGeneralMessage", false), Translation.GetTranslation("dialog.ok", false)));
                    // Only the servo flag is notified, so a bound switch re-reads the unchanged
                    // getter and drops back.
                    this.OnPropertyChanged("IsConnectorTypeServo");
                }
            }

            public override bool IsConnectorTypeSteam
            {
                // Steam matches effect A values 40, 41 and 42, falling back to the default value
                // when nothing has been read.
                get => Array.IndexOf(new byte[3]{40, 41, 42}, this.EffectAConfigurationVariable.Value ?? this.EffectAConfigurationVariable.DefaultValue) > -1;
                set
                {
                    if (value && !this.IsConnectorTypeSteam)
                    {
                        this.SetConnectorTypeCouplingOff();
                        // When switching to steam, effect A is set to 41, one of the three values
                        // the getter accepts. A connector that is already steam keeps its current
                        // 40, 41 or 42.
                        this.EffectAConfigurationVariable.Value = 41;
                    }
                    this.OnPropertyChanged("IsConnectorTypeOff");
                    this.OnPropertyChanged("IsConnectorTypeLogic");
                    this.OnPropertyChanged("IsConnectorTypeSusi");
                    this.OnPropertyChanged("IsConnectorTypeCoupling");
                    this.OnPropertyChanged("IsConnectorTypeLight");
                    this.OnPropertyChanged("IsConnectorTypeMotor");
                    this.OnPropertyChanged("IsConnectorTypeServo");
                    this.OnPropertyChanged("IsConnectorTypeSteam");
                    // Steam also notifies IsSteamActivityRegulated, which the other type setters
                    // do not.
                    this.OnPropertyChanged("IsSteamActivityRegulated");
                }
            }

            /// <summary>
            /// A one-element wrapper around the effect A variable. The *Cv properties that return
            /// null have no variable list attached to their type.
            /// </summary>
            public override ConfigurationVariable[] IsConnectorTypeOffCv => new ConfigurationVariable[1]
            {
            new ConfigurationVariable(this.EffectAConfigurationVariable, true)
            };

            public override ConfigurationVariable[] IsConnectorTypeLogicCv => null;

            public override ConfigurationVariable[] IsConnectorTypeSusiCv => null;

            public override ConfigurationVariable[] IsConnectorTypeLightCv => null;

            public override ConfigurationVariable[] IsConnectorTypeCouplingCv => new ConfigurationVariable[1]
            {
            new ConfigurationVariable(this.CouplingConfigurationVariable, true)
            };

            public override ConfigurationVariable[] IsConnectorTypeSteamCv => null;

            public override ConfigurationVariable[] IsConnectorTypeServoCv => null;

            public override ConfigurationVariable[] IsConnectorTypeMotorCv => null;

            public override bool HasDim1 => true;

            public override byte Dim1
            {
                // The first dimming level is the raw effect A PWM byte, with the default used when
                // nothing has been read.
                get => this.PwmAConfigurationVariable.Value ?? this.PwmAConfigurationVariable.DefaultValue;
                set
                {
                    this.PwmAConfigurationVariable.Value = value;
                    this.OnPropertyChanged(nameof(Dim1));
                }
            }

            public override ConfigurationVariable[] Dim1Cv => new ConfigurationVariable[1]
            {
            new ConfigurationVariable(this.PwmAConfigurationVariable, true)
            };

            /// <summary>
            /// The maximum of 64 times the multiplier 1.5625 gives 100, so the raw range 0–64
            /// scales to 0–100. For example, a raw value of 32 shows as 50.
            /// </summary>
            public override uint Dim1Maximum => 64;

            public override double Dim1Multiplier => 1.5625;

            public override bool HasDim2 => true;

            public override byte Dim2
            {
                // The second dimming level is the effect B PWM byte, with the same 0–64 range and
                // scaling as Dim1.
                get => this.PwmBConfigurationVariable.Value ?? this.PwmBConfigurationVariable.DefaultValue;
                set
                {
                    this.PwmBConfigurationVariable.Value = value;
                    this.OnPropertyChanged(nameof(Dim2));
                }
            }

            public override uint Dim2Maximum => 64;

            public override double Dim2Multiplier => 1.5625;

            public override ConfigurationVariable[] Dim2Cv => new ConfigurationVariable[1]
            {
            new ConfigurationVariable(this.PwmBConfigurationVariable, true)
            };

            public override bool HasAutoOff => true;

            public override bool IsAutoOffTimeEnabled
            {
                // Bits 1 and 2 (value 3) hold direction, and bits 4, 8 and 16 (value 28) hold the
                // speed states stop, slow and fast. Auto-off counts as enabled when any of these
                // five bits is set, so a flags value of 0x20 reads as disabled.
                get => ((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 3) > 0 || ((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 28) > 0;
                set
                {
                    // Enabling ORs in 31, turning on both directions and all three speed states.
                    // Disabling ANDs with 192, keeping only the top two bits. That also clears bit
                    // 32, so 37 becomes 0. Nothing is written when the value does not change.
                    if (value != this.IsAutoOffTimeEnabled)
                        if (value)
                            this.FlagsAConfigurationVariable.Value = (byte)((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) | 31);
                        else
                            this.FlagsAConfigurationVariable.Value = (byte)((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 192);
                    // Enabling or disabling rewrites every sub-option, so the direction and speed
                    // properties are notified as well.
                    this.OnPropertyChanged("IsAutoOffTimeEnabled");
                    this.OnPropertyChanged("AutoOffTimeDirectional");
                    this.OnPropertyChanged("AutoOffTimeSpeedDependentStopEnabled");
                    this.OnPropertyChanged("AutoOffTimeSpeedDependentSlowEnabled");
                    this.OnPropertyChanged("AutoOffTimeSpeedDependentFastEnabled");
                    this.OnPropertyChanged("AutoOffTimeReOn");
                }
            }

            public override ConfigurationVariable[] IsAutoOffTimeEnabledCv => new ConfigurationVariable[1]
            {
            new ConfigurationVariable(this.FlagsAConfigurationVariable, true)
            };

            public override eDirections? AutoOffTimeDirectional
            {
                get
                {
                    // The low two bits encode direction: 1 means backward and 2 means forward.
                    // Both 0 and 3 read as null, so "both directions" and "neither" cannot be told
                    // apart here.
                    switch ((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 3)
                    {
                        case 1:
                            return eDirections.Backward;
                        case 2:
                            return eDirections.Forward;
                        default:
                            return new eDirections?();
                    }
                }
                set
                {
                    // Null sets both direction bits. Forward and backward first clear the low two
                    // bits with 252 and then add 2 or 1. For example, flags 31 set to forward
                    // becomes 28 + 2 = 30, which reads back as forward.
                    if (!value.HasValue)
                        this.FlagsAConfigurationVariable.Value = (byte)((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) | 3);
                    else if (value.GetValueOrDefault() == eDirections.Forward && value.HasValue)
                        this.FlagsAConfigurationVariable.Value = (byte)(((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 252) + 2);
                    else if (value.GetValueOrDefault() == eDirections.Backward && value.HasValue)
                        this.FlagsAConfigurationVariable.Value = (byte)(((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 252) + 1);
                    // IsAutoOffTimeEnabled is notified because writing a direction can turn
                    // auto-off on when all five bits were clear.
                    this.OnPropertyChanged("AutoOffTimeDirectional");
                    this.OnPropertyChanged("IsAutoOffTimeEnabled");
                }
            }

            public override ConfigurationVariable[] AutoOffTimeDirectionalCv { get; }

            public override bool AutoOffTimeSpeedDependentStopEnabled
            {
                // The stop state is bit 4 of flags A.
                get => ((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 4) > 0;
                set
                {
                    // Stop is cleared only if slow or fast (mask 24) is still set, so at least one
                    // speed state always remains. With flags 7, clearing stop does nothing. With
                    // flags 15 it gives 11.
                    if (value)
                        this.FlagsAConfigurationVariable.Value = (byte)((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) | 4);
                    else if (((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 24) > 0)
                        this.FlagsAConfigurationVariable.Value = (byte)((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 251);
                    this.OnPropertyChanged("AutoOffTimeSpeedDependentStopEnabled");
                    this.OnPropertyChanged("IsAutoOffTimeEnabled");
                }
            }

            public override bool AutoOffTimeSpeedDependentSlowEnabled
            {
                // The slow state is bit 8. Clearing it is guarded by the stop or fast bits (mask
                // 20) and uses mask 247.
                get => ((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 8) > 0;
                set
                {
                    if (value)
                        this.FlagsAConfigurationVariable.Value = (byte)((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) | 8);
                    else if (((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 20) > 0)
                        this.FlagsAConfigurationVariable.Value = (byte)((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 247);
                    this.OnPropertyChanged("AutoOffTimeSpeedDependentSlowEnabled");
                    this.OnPropertyChanged("IsAutoOffTimeEnabled");
                }
            }

            public override bool AutoOffTimeSpeedDependentFastEnabled
            {
                // The fast state is bit 16. Clearing it is guarded by the stop or slow bits (mask
                // 12) and uses mask 239.
                get => ((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 16) > 0;
                set
                {
                    if (value)
                        this.FlagsAConfigurationVariable.Value = (byte)((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) | 16);
                    else if (((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 12) > 0)
                        this.FlagsAConfigurationVariable.Value = (byte)((this.FlagsAConfigurationVariable.Value ?? this.FlagsAConfigurationVariable.DefaultValue) & 239);
                    // Only this flag and IsAutoOffTimeEnabled are notified. The other two speed
                    // properties cannot change here, because each setter changes only its own bit.
                    this.OnPropertyChanged("AutoOffTimeSpeedDependentFastEnabled");
                    this.OnPropertyChanged("IsAutoOffTimeEnabled");
                }
            }

            public override ConfigurationVariable[] AutoOffTimeSpeedDependentCv { get; }
        }

        #endregion
    }
}
