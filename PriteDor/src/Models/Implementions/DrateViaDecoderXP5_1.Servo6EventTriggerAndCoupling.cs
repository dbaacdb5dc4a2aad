using System;
using System.Threading;
using System.Threading.Tasks;
using PriteDor.Interfaces.Project.Sound;
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1
    {
        #region Servo 6 (the members IServo6 asks for, laid out as servo 5's at servo6CvBase)

        public virtual eConnectorLogical Servo6ValueByRailComConsumption
        {
            get
            {
                // The stored CV value maps to a consumption index by offset 8, so 8 gives
                // Consumption1 and 19 gives Consumption12; any value outside 8..19, including the
                // default 0, reads as null.
                switch (Servo6ValueByRailComConsumptionConfigurationVariable.Value ?? Servo6ValueByRailComConsumptionConfigurationVariable.DefaultValue)
                {
                    case 8:
                        return eConnectorLogical.Consumption1;
                    case 9:
                        return eConnectorLogical.Consumption2;
                    case 10:
                        return eConnectorLogical.Consumption3;
                    case 11:
                        return eConnectorLogical.Consumption4;
                    case 12:
                        return eConnectorLogical.Consumption5;
                    case 13:
                        return eConnectorLogical.Consumption6;
                    case 14:
                        return eConnectorLogical.Consumption7;
                    case 15:
                        return eConnectorLogical.Consumption8;
                    case 16:
                        return eConnectorLogical.Consumption9;
                    case 17:
                        return eConnectorLogical.Consumption10;
                    case 18:
                        return eConnectorLogical.Consumption11;
                    case 19:
                        return eConnectorLogical.Consumption12;
                    default:
                        return null;
                }
            }
            set
            {
                IsServo6ValueByRailComConsumptionEnabled = true;

                // Each comparison uses eConnectorName equality, so a logical consumption
                // value is matched by connector-name equality rather than by enum ordinal.
                if (value is null) { IsServo6ValueByRailComConsumptionEnabled = false; Servo6ValueByRailComConsumptionConfigurationVariable.Value = 0; }
                else if (value.Equals(eConnectorLogical.Consumption1)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 8;
                else if (value.Equals(eConnectorLogical.Consumption2)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 9;
                else if (value.Equals(eConnectorLogical.Consumption3)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 10;
                else if (value.Equals(eConnectorLogical.Consumption4)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 11;
                else if (value.Equals(eConnectorLogical.Consumption5)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 12;
                else if (value.Equals(eConnectorLogical.Consumption6)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 13;
                else if (value.Equals(eConnectorLogical.Consumption7)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 14;
                else if (value.Equals(eConnectorLogical.Consumption8)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 15;
                else if (value.Equals(eConnectorLogical.Consumption9)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 16;
                else if (value.Equals(eConnectorLogical.Consumption10)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 17;
                else if (value.Equals(eConnectorLogical.Consumption11)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 18;
                else if (value.Equals(eConnectorLogical.Consumption12)) Servo6ValueByRailComConsumptionConfigurationVariable.Value = 19;
                else
                {
                    // Clearing the flag only raises notifications: the setter writes the settings
                    // CV only when given true, so the mode bits stay on RailCom and just the
                    // channel CV is reset to 0.
                    IsServo6ValueByRailComConsumptionEnabled = false;
                    Servo6ValueByRailComConsumptionConfigurationVariable.Value = 0;
                }
                OnPropertyChanged(nameof(Servo6ValueByRailComConsumption));
            }
        }
        public virtual ConfigurationVariable[] Servo6ValueByRailComConsumptionCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(Servo6ValueByRailComConsumptionConfigurationVariable, true),
                };
            }
        }


        #region DCC-Analog
        public virtual bool HasServo6ValueByDccAnalogChannel { get; }
        public virtual bool IsServo6ValueByDccAnalogChannelEnabled
        {
            get
            {
                // Tests bit 1 only. With the masking setters only one of bits 0 and 1 is ever set
                // at a time, so this flag and the RailCom flag exclude each other.
                return (((Servo6SettingsConfigurationVariable.Value ?? Servo6SettingsConfigurationVariable.DefaultValue) & 0b00000010) > 0);
            }
            set
            {
                // Same masking as the RailCom setter, but it sets bit 1; for example 0b00000001
                // becomes 0b00000010, while upper bits such as 0b11000000 are kept.
                if (value) Servo6SettingsConfigurationVariable.Value = (byte)(((Servo6SettingsConfigurationVariable.Value ?? Servo6SettingsConfigurationVariable.DefaultValue) & 0b11111100) + 0b00000010);
                OnPropertyChanged(nameof(IsServo6ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo6ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo6ValueByDccAnalogChannelEnabled));
                OnPropertyChanged(nameof(Servo6ValueByDccAnalogChannel));
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo6ValueByDccAnalogChannelConfigurationVariable
        {
            get
            {
                if (servo6ValueByDccAnalogChannelConfigurationVariable == null)
                {
                    // The analog-channel CV is at the base address itself, offset 0.
                    servo6ValueByDccAnalogChannelConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, servo6CvBase, eConfigurationVariableType.Byte8, "Servosteuerung, Servo 6 Analogkanal DCC-Direktsteuerungn", "", 0);
                }
                return servo6ValueByDccAnalogChannelConfigurationVariable;
            }
        }
        public virtual ConfigurationVariable[] IsServo6ValueByDccAnalogChannelEnabledCv
        {
            get;
        }

        public virtual byte Servo6ValueByDccAnalogChannel
        {
            get
            {
                return Servo6ValueByDccAnalogChannelConfigurationVariable.Value ?? Servo6ValueByDccAnalogChannelConfigurationVariable.DefaultValue;
            }
            set
            {
                Servo6ValueByDccAnalogChannelConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(Servo6ValueByDccAnalogChannel));
            }
        }
        public virtual ConfigurationVariable[] Servo6ValueByDccAnalogChannelCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(Servo6ValueByDccAnalogChannelConfigurationVariable, true),
                };
            }
        }
        #endregion

        #region Servo position B
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo6PositionBConfigurationVariable
        {
            get
            {
                if (servo6PositionBConfigurationVariable == null)
                {
                    // Position B is at base + 4, default 5. Position A is not defined here; for
                    // servo 6 it sits at base + 3.
                    servo6PositionBConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo6CvBase + 4), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 6 Stellung 2", "Funktionstaste ein", 5);
                }
                return servo6PositionBConfigurationVariable;
            }
        }
        public byte Servo6PositionB
        {
            get
            {
                // Falls back to a literal 5 and not to DefaultValue; that literal matches the
                // default given when the CV was created.
                return Servo6PositionBConfigurationVariable.Value ?? 5;
            }
            set
            {
                Servo6PositionBConfigurationVariable.Value = value;
            }
        }
        public ConfigurationVariable[] Servo6PositionBCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(Servo6PositionBConfigurationVariable, true),
                };
            }
        }

        public uint Servo6PositionBMaximum
        {
            get
            {
                return 255;
            }
        }
        #endregion

        #region Servo speed
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo6SpeedConfigurationVariable
        {
            get
            {
                if (servo6SpeedConfigurationVariable == null)
                {
                    // Travel time is stored in 100 ms steps at base + 2, so the default 5 is 0.5 s
                    // and the maximum 255 is 25.5 s; Servo6SpeedMultiplier (0.1) turns the raw
                    // value into seconds.
                    servo6SpeedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo6CvBase + 2), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 6 Umlaufzeit", "In 100ms Schritten", 5);
                }
                return servo6SpeedConfigurationVariable;
            }
        }
        public byte Servo6Speed
        {
            get
            {
                return Servo6SpeedConfigurationVariable.Value ?? 5;
            }
            set
            {
                Servo6SpeedConfigurationVariable.Value = value;
            }
        }
        public ConfigurationVariable[] Servo6SpeedCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(Servo6SpeedConfigurationVariable, true),
                };
            }
        }
        public uint Servo6SpeedMaximum
        {
            get
            {
                return 255;
            }
        }
        /// <summary>
        /// Raw value × 0.1 gives seconds; for example 12 gives 1.2 s.
        /// </summary>
        public double Servo6SpeedMultiplier { get => 0.1; }

        #endregion

        public BrilaTor.Models.Decoders.ConfigurationVariable IsServo6PositionsSwappedConfigurationVariable
        {
            get
            {
                if (isServo6PositionsSwappedConfigurationVariable == null)
                {
                    // The direction-swap flag is at the settings CV at servo6CvBase + 5.
                    isServo6PositionsSwappedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo6CvBase + 5), eConfigurationVariableType.Boolean, "Servo6 Konfiguration", "Servorichtung ", 0);
                }
                return isServo6PositionsSwappedConfigurationVariable;
            }
        }
        public virtual bool IsServo6PositionsSwapped 
        { 
            get
            {
                // Only the exact value 1 counts as swapped, so any other stored value reads as not
                // swapped.
                return ((IsServo6PositionsSwappedConfigurationVariable.Value ?? IsServo6PositionsSwappedConfigurationVariable.DefaultValue) == 1);
            }
            set
            {
                IsServo6PositionsSwappedConfigurationVariable.Value = (byte)(value ? 0x01 : 0x00);
            }
        }
        public virtual ConfigurationVariable[] IsServo6PositionsSwappedCv 
        { 
            get
            {
                return new ConfigurationVariable[]
                {
                     new ConfigurationVariable(IsServo6PositionsSwappedConfigurationVariable, true),
                };
            }
        }

        public virtual eConnectorName Servo6MappedToConnector
        {
            get
            {
                // Reading the getter also rebuilds Servo6MappedToConnectorCv as a side effect: it
                // is cleared here and set again only when a mapped connector is found.
                Servo6MappedToConnectorCv = null;
                foreach (IConnector connector in GetConnectors())
                {
                    if (connector is DrateViaDecoderXP5_1Connector)
                    {
                        DrateViaDecoderXP5_1Connector drateViaDecoderXP5_1Connector = connector as DrateViaDecoderXP5_1Connector;
                        // An EffectA value of 51 marks the connector that drives servo 6. The
                        // first match wins, so if several connectors hold 51, the earlier ones in
                        // GetConnectors() decide.
                        if (drateViaDecoderXP5_1Connector.EffectAConfigurationVariable.Value == 51)
                        {
                            Servo6MappedToConnectorCv = new ConfigurationVariable[]
                            {
                                new ConfigurationVariable(drateViaDecoderXP5_1Connector.EffectAConfigurationVariable, true),
                            };
                            return drateViaDecoderXP5_1Connector.Name;
                        }
                    }
                }
                // Returns None when no connector has EffectA 51, and in that case
                // Servo6MappedToConnectorCv stays null.
                return eConnectorPhysical.None;
            }
            set
            {
                // This goes through the getter, so the CV array is refreshed even before the
                // comparison. Writing the same connector again does nothing.
                if (Servo6MappedToConnector != value)
                {
                    IConnector[] iconnectors = GetConnectors();
                    Servo6MappedToConnectorCv = null;
                    for (var i = 0; i < iconnectors.Length; i++)
                    {
                        var connector = iconnectors[i];
                        if (connector is DrateViaDecoderXP5_1Connector)
                        {
                            DrateViaDecoderXP5_1Connector drateViaDecoderXP5_1Connector = connector as DrateViaDecoderXP5_1Connector;
                            if (drateViaDecoderXP5_1Connector.Name == value)
                            {
                                // Only the target connector gets 51; any other connector that held
                                // it is reset to its default effect, so choosing None removes the
                                // mapping.
                                drateViaDecoderXP5_1Connector.EffectAConfigurationVariable.Value = 51;
                                Servo6MappedToConnectorCv = new ConfigurationVariable[] { new ConfigurationVariable(drateViaDecoderXP5_1Connector.EffectAConfigurationVariable, true) };
                            }
                            else if (drateViaDecoderXP5_1Connector.EffectAConfigurationVariable.Value == 51)
                            {
                                drateViaDecoderXP5_1Connector.EffectAConfigurationVariable.Value = drateViaDecoderXP5_1Connector.EffectAConfigurationVariable.DefaultValue;
                            }
                        }
                    }
                }
            }
        }
        public virtual ConfigurationVariable[] Servo6MappedToConnectorCv
        {
            get; private set;
        }
        /// <summary>
        /// The list of choices the UI offers, with None first to allow removing the mapping.
        /// </summary>
        public virtual eConnectorName[] Servo6PossibleMappedToConnector
        {
            get
            {
                return new eConnectorName[] 
                {
                    eConnectorPhysical.None, eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5,
                    eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8, eConnectorPhysical.AUX9,
                };
            }
        }


        public virtual bool HasServo6MappedToFunctionKey { get; }
        public virtual IFunctionKey Servo6MappedToFunctionKey
        {
            get
            {
                // Servo 6 cannot be bound to a function key here; the getter always returns null,
                // and the setter only raises a notification.
                return null;
            }
            set
            {
                OnPropertyChanged(nameof(Servo6MappedToFunctionKey));
            }
        }
        public virtual ConfigurationVariable[] Servo6MappedToFunctionKeyCv
        {
            get;
        }
        #endregion

        #region Function Key Event Trigger 1

        /// <summary>
        /// The trigger works through the decoder's own input IN1 (GetInputConnector1, socket 65822
        /// only), with the same A effect/flags values as DrateViaDecoderXP5_1G uses for its IN1.
        /// Without that input the trigger is absent.
        /// </summary>
        private DrateViaDecoderXP5_1Connector TriggerConnector1 => GetInputConnector1() as DrateViaDecoderXP5_1Connector;

        public virtual bool HasFunctionKeyEventTrigger1 => TriggerConnector1 != null;

        public virtual bool CanFunctionKeyEventTrigger1Enabled => TriggerConnector1 != null;

        public virtual bool IsFunctionKeyEventTrigger1Enabled
        {
            get => TriggerConnector1 != null
                && (TriggerConnector1.EffectAConfigurationVariable.Value ?? TriggerConnector1.EffectAConfigurationVariable.DefaultValue) == 71
                && (TriggerConnector1.FlagsAConfigurationVariable.Value ?? TriggerConnector1.FlagsAConfigurationVariable.DefaultValue) == 64;
            set
            {
                if (TriggerConnector1 != null)
                {
                    TriggerConnector1.EffectAConfigurationVariable.Value = (byte)(value ? 71 : 255);
                    TriggerConnector1.FlagsAConfigurationVariable.Value = (byte)(value ? 64 : 0);
                }
                OnPropertyChanged(nameof(IsFunctionKeyEventTrigger1Enabled));
            }
        }

        public virtual ConfigurationVariable[] IsFunctionKeyEventTrigger1EnabledCv => TriggerConnector1 == null ? null : new ConfigurationVariable[]
        {
            new ConfigurationVariable(TriggerConnector1.EffectAConfigurationVariable, true),
            new ConfigurationVariable(TriggerConnector1.FlagsAConfigurationVariable, true),
        };

        public virtual IFunctionKey[] GetFunctionKeyEventTrigger1PossibleFunctionKeys() => GetFunctionKeys();

        public virtual IFunctionKey FunctionKeyEventTrigger1FunctionKey
        {
            get => TriggerConnector1 == null ? null : GetFunctionKey(TriggerConnector1.Param1AConfigurationVariable.Value ?? TriggerConnector1.Param1AConfigurationVariable.DefaultValue);
            set
            {
                if (TriggerConnector1 != null)
                    TriggerConnector1.Param1AConfigurationVariable.Value = value == null ? (byte)255 : value.Number;
                OnPropertyChanged(nameof(FunctionKeyEventTrigger1FunctionKey));
            }
        }

        public virtual ConfigurationVariable[] FunctionKeyEventTrigger1FunctionKeyCv => new ConfigurationVariable[]
        {
            TriggerConnector1 == null ? null : new ConfigurationVariable(TriggerConnector1.Param1AConfigurationVariable, true)
        };

        #endregion

        /// <summary>
        /// Milliseconds since the Unix epoch; the load-control test measures its durations with it.
        /// </summary>
        private static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>
        /// Writes one CV of this decoder through its car's command station (used by
        /// CopyActiveSettingsToFactorySettings while the programmer is on the programming track).
        /// </summary>
        private System.Threading.Tasks.Task<bool> DccWrite(BrilaTor.Models.Decoders.ConfigurationVariable cv)
        {
            return Decoder.Car.CommandStation.WriteCV(Decoder.Car, cv);
        }

        public partial class DrateViaDecoderXP5_1Connector
        {
            // The A block of an output: effect, PWM, flags and parameter 1 sit at 257 to 260, just
            // before parameter 2 (261) and the B block (262 to 266) built in the other pieces.
            private BrilaTor.Models.Decoders.ConfigurationVariable effectAConfigurationVariable = null;
            private BrilaTor.Models.Decoders.ConfigurationVariable pwmAConfigurationVariable = null;
            private BrilaTor.Models.Decoders.ConfigurationVariable flagsAConfigurationVariable = null;
            private BrilaTor.Models.Decoders.ConfigurationVariable param1AConfigurationVariable = null;

            /// <summary>
            /// Each output owns ten CVs on index 18 (A block 257 to 261, B block 262 to 266, plus
            /// the offset): AUX0 front and rear first, then AUX1 to AUX9, then the inputs IN1 and
            /// IN2 (IN1's A effect is CV 367, as the volume potentiometer setting writes it), then
            /// the extended outputs of the G variant. The high byte (bank) stays 0.
            /// </summary>
            public ushort ConfigurationVariableOffset
            {
                get
                {
                    int physical = DecoderConnector.NamePhysical.InternalValue;
                    int slot;
                    if (physical == eConnectorPhysical.AUX0_FRONT.InternalValue) slot = 0;
                    else if (physical == eConnectorPhysical.AUX0_REAR.InternalValue) slot = 1;
                    else if (physical >= eConnectorPhysical.AUX1.InternalValue && physical <= eConnectorPhysical.AUX9.InternalValue) slot = physical - eConnectorPhysical.AUX1.InternalValue + 2;
                    else if (physical == eConnectorPhysical.IN1.InternalValue) slot = 11;
                    else if (physical == eConnectorPhysical.IN2.InternalValue) slot = 12;
                    else slot = physical - eConnectorPhysical.ExtendedAUX1.InternalValue + 13;
                    return (ushort)(slot * 10);
                }
            }

            /// <summary>
            /// Wraps one of the library model's connectors, as GetConnectors and
            /// GetInputConnector1 create them.
            /// </summary>
            public DrateViaDecoderXP5_1Connector(DrateViaDecoderXP5_1 decoder, BrilaTor.Models.Decoders.Connector connector) : base(decoder, connector)
            {
            }

            public BrilaTor.Models.Decoders.ConfigurationVariable EffectAConfigurationVariable => this.effectAConfigurationVariable ?? (this.effectAConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(18, (byte)(this.ConfigurationVariableOffset >> 8), (ushort)(257 + (this.ConfigurationVariableOffset & 255)), eConfigurationVariableType.Byte8, this.Name.ToString(), "A Effect", 0));

            public BrilaTor.Models.Decoders.ConfigurationVariable PwmAConfigurationVariable => this.pwmAConfigurationVariable ?? (this.pwmAConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(18, (byte)(this.ConfigurationVariableOffset >> 8), (ushort)(258 + (this.ConfigurationVariableOffset & 255)), eConfigurationVariableType.Byte8, this.Name.ToString(), "A PWM", 0));

            public BrilaTor.Models.Decoders.ConfigurationVariable FlagsAConfigurationVariable => this.flagsAConfigurationVariable ?? (this.flagsAConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(18, (byte)(this.ConfigurationVariableOffset >> 8), (ushort)(259 + (this.ConfigurationVariableOffset & 255)), eConfigurationVariableType.Byte8, this.Name.ToString(), "A Flags", 0));

            public BrilaTor.Models.Decoders.ConfigurationVariable Param1AConfigurationVariable => this.param1AConfigurationVariable ?? (this.param1AConfigurationVariable = this.Decoder.Decoder.GetConfigurationVariable(18, (byte)(this.ConfigurationVariableOffset >> 8), (ushort)(260 + (this.ConfigurationVariableOffset & 255)), eConfigurationVariableType.Byte8, this.Name.ToString(), "A Parameter 1", 0));
        }

        public partial class SmartDecoderXP5_1Soundslot
        {
            /// <summary>
            /// As the 4.1 sound decoder's slots: the app does not play a slot itself, and the
            /// slot has no parts or redirect keys to list or remove here.
            /// </summary>
            public Task<bool> Play(CancellationToken cancellationToken)
            {
                return Task.FromResult(false);
            }

            public void RemoveSoundslotParts(ISoundslotPart soundslotPart)
            {
            }

            public ISoundslotRedirectConditionActionKey[] GetConditionActionKeys()
            {
                return new ISoundslotRedirectConditionActionKey[0];
            }

            public ISoundslotRedirectConditionLineKey[] GetConditionLineKeys()
            {
                return new ISoundslotRedirectConditionLineKey[0];
            }
        }

        #region Coupling and extended blink generator settings without a CV in this decoder

        // No piece of this class names the CVs of the decoder-wide coupling values (the coupling
        // outputs are set per connector, AUX4/AUX5 in CV 47) or of the extended blink generators, so
        // these read 0 and keep no write, and the extended blink generators report absent.
        public virtual bool HasCouplingRepeat => false;
        public virtual byte CouplingRepeat { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] CouplingRepeatCv => null;
        public virtual byte CouplingTimeActivating { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] CouplingTimeActivatingCv => null;
        public virtual bool HasCouplingTimeHolding => false;
        public virtual byte CouplingTimeHolding { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] CouplingTimeHoldingCv => null;
        public virtual byte CouplingCurrentHolding { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] CouplingCurrentHoldingCv => null;
        public virtual bool HasCouplingTimeBreak => false;
        public virtual byte CouplingTimeBreak { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] CouplingTimeBreakCv => null;
        public virtual bool HasCouplingPwmHolding => false;
        public virtual byte CouplingPwmHolding { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] CouplingPwmHoldingCv => null;
        public virtual bool HasCouplingPwmActivating => false;
        public virtual byte CouplingPwmActivating { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] CouplingPwmActivatingCv => null;
        public virtual bool IsCouplingInterchanged { get => false; set => OnPropertyChanged(); }
        // IsCouplingInterchangedCv wraps this; with no CV named it stays null (an empty CV entry).
        public BrilaTor.Models.Decoders.ConfigurationVariable IsCouplingInterchangedConfigurationVariable => isCouplingInterchangedConfigurationVariable;
        public virtual bool HasExtendedBlinkGenerators => false;
        public virtual bool HasBlinkGeneratorSpeed => false;
        public virtual byte BlinkGeneratorSpeed { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] BlinkGeneratorSpeedCv => null;
        public virtual void BlinkGeneratorSpeedFactoryReset() { }
        public virtual PriteDor.Interfaces.Project.Effects.IExtendedBlinkGenerator[] GetBlinkGenerators() => new PriteDor.Interfaces.Project.Effects.IExtendedBlinkGenerator[0];

        #endregion
    }
}
