/*
 * Exposes the servo 5 and servo 6 settings of the decoder as typed properties. Each is backed by a
 * configuration variable that is created on first access through Decoder.GetConfigurationVariable,
 * at an offset from servo5CvBase or servo6CvBase or at the fixed address 229. Getters read the
 * variable's Value and fall back to a default while it is null; setters write raw bytes, and the
 * mode setters raise PropertyChanged so bound views refresh. The two low bits of a servo's
 * settings variable pick its control source (00 connector state, 01 RailCom consumption, 10 DCC
 * analog channel), so the mode flags all read and write that same byte. Servo 5's connector
 * mapping is not kept in a servo variable but as effect code 51 in a connector's EffectA variable.
 */
using System;
using System.ComponentModel;
using System.Text;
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
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, INotifyPropertyChanged, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        #region Servo5
        #region Rail-Com-Konsumptionswert
        /// <summary>
        /// True when bit 0 of the servo 5 settings value is set, using DefaultValue while Value is
        /// null. Enabling clears the two low mode bits and adds 1 while keeping bits 2 to 7, so a
        /// stored 182 (0b10110110) becomes 180 + 1 = 181. Setting false writes nothing and only
        /// raises the notifications. All mode flags and the consumption value are notified because
        /// one write changes what each of them reports.
        /// </summary>
        public virtual bool IsServo5ValueByRailComConsumptionEnabled
        {
            get
            {
                return (((Servo5SettingsConfigurationVariable.Value ?? Servo5SettingsConfigurationVariable.DefaultValue) & 0b00000001) > 0);
            }
            set
            {
                if (value) Servo5SettingsConfigurationVariable.Value = (byte)(((Servo5SettingsConfigurationVariable.Value ?? Servo5SettingsConfigurationVariable.DefaultValue) & 0b11111100) + 0b00000001);
                OnPropertyChanged(nameof(IsServo5ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo5ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo5ValueByDccAnalogChannelEnabled));
                OnPropertyChanged(nameof(Servo5ValueByRailComConsumption));
            }
        }

        /// <summary>
        /// Get-only auto-property, so only a constructor can assign it; otherwise it reads null.
        /// </summary>
        public virtual ConfigurationVariable[] IsServo5ValueByRailComConsumptionEnabledCv
        {
            get;
        }
        
        /// <summary>
        /// Created on the first read and cached in the backing field, so later reads return the
        /// same object; it lives one address above servo5CvBase with default 0.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo5ValueByRailComConsumptionConfigurationVariable { 
            get
            {
                if (servo5ValueByRailComConsumptionConfigurationVariable == null)
                {
                    servo5ValueByRailComConsumptionConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo5CvBase + 1), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 5a DV für absolute Position", "", 0);
                }
                return servo5ValueByRailComConsumptionConfigurationVariable;
            } 
        }
        /// <summary>
        /// The getter maps raw values 8 through 19 to Consumption1 through Consumption12, the index
        /// being the raw value minus 7, so 10 gives Consumption3. Every other raw value, including
        /// the default 0, yields null, meaning no consumption source is chosen.
        /// </summary>
        public virtual eConnectorLogical Servo5ValueByRailComConsumption
        {
            get
            {
                switch (Servo5ValueByRailComConsumptionConfigurationVariable.Value ?? Servo5ValueByRailComConsumptionConfigurationVariable.DefaultValue)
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
                // RailCom mode is switched on before the value is examined, so any matched value
                // below is stored with mode 01 in the settings byte. Null and unmatched values
                // store 0, which the getter reads back as null.
                IsServo5ValueByRailComConsumptionEnabled = true;

                // Each comparison uses eConnectorName equality, so a logical consumption
                // value is matched by connector-name equality rather than by enum ordinal.
                if (value is null) { IsServo5ValueByRailComConsumptionEnabled = false; Servo5ValueByRailComConsumptionConfigurationVariable.Value = 0; }
                else if (value.Equals(eConnectorLogical.Consumption1)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 8;
                else if (value.Equals(eConnectorLogical.Consumption2)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 9;
                else if (value.Equals(eConnectorLogical.Consumption3)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 10;
                else if (value.Equals(eConnectorLogical.Consumption4)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 11;
                else if (value.Equals(eConnectorLogical.Consumption5)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 12;
                else if (value.Equals(eConnectorLogical.Consumption6)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 13;
                else if (value.Equals(eConnectorLogical.Consumption7)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 14;
                else if (value.Equals(eConnectorLogical.Consumption8)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 15;
                else if (value.Equals(eConnectorLogical.Consumption9)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 16;
                else if (value.Equals(eConnectorLogical.Consumption10)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 17;
                else if (value.Equals(eConnectorLogical.Consumption11)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 18;
                else if (value.Equals(eConnectorLogical.Consumption12)) Servo5ValueByRailComConsumptionConfigurationVariable.Value = 19;
                else
                {
                    IsServo5ValueByRailComConsumptionEnabled = false;
                    Servo5ValueByRailComConsumptionConfigurationVariable.Value = 0;
                }
                // Only this property is notified here; the mode flags were already notified by the
                // IsServo5ValueByRailComConsumptionEnabled setter.
                OnPropertyChanged(nameof(Servo5ValueByRailComConsumption));
            }
        }
        /// <summary>
        /// Each read builds a new one-element array that wraps the backing variable with the flag
        /// true, so callers can see which variable this setting writes.
        /// </summary>
        public virtual ConfigurationVariable[] Servo5ValueByRailComConsumptionCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(Servo5ValueByRailComConsumptionConfigurationVariable, true),
                };
            }
        }


        #endregion
        #region DCC-Analog
        /// <summary>
        /// Get-only with no initializer here, so it holds what a constructor assigns, else false.
        /// </summary>
        public virtual bool HasServo5ValueByDccAnalogChannel { get; }
        /// <summary>
        /// True when bit 1 of the settings value is set. Enabling clears the two low bits and adds
        /// 2, so 181 (0b10110101) becomes 180 + 2 = 182. Setting false writes nothing and only
        /// notifies.
        /// </summary>
        public virtual bool IsServo5ValueByDccAnalogChannelEnabled
        {
            get
            {
                return (((Servo5SettingsConfigurationVariable.Value ?? Servo5SettingsConfigurationVariable.DefaultValue) & 0b00000010) > 0);
            }
            set
            {
                if (value) Servo5SettingsConfigurationVariable.Value = (byte)(((Servo5SettingsConfigurationVariable.Value ?? Servo5SettingsConfigurationVariable.DefaultValue) & 0b11111100) + 0b00000010);
                OnPropertyChanged(nameof(IsServo5ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo5ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo5ValueByDccAnalogChannelEnabled));
                OnPropertyChanged(nameof(Servo5ValueByDccAnalogChannel));
            }
        }

        /// <summary>
        /// Created lazily at servo5CvBase itself, offset 0, with default 0.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo5ValueByDccAnalogChannelConfigurationVariable
        {
            get
            {
                if (servo5ValueByDccAnalogChannelConfigurationVariable == null)
                {
                    servo5ValueByDccAnalogChannelConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, servo5CvBase, eConfigurationVariableType.Byte8, "Servosteuerung, Servo 5a Analogkanal DCC-Direktsteuerungn", "", 0);
                }
                return servo5ValueByDccAnalogChannelConfigurationVariable;
            }
        }
        public virtual ConfigurationVariable[] IsServo5ValueByDccAnalogChannelEnabledCv
        {
            get;
        }

        /// <summary>
        /// Stored as a raw byte with no check beyond the byte range; reads fall back to
        /// DefaultValue while Value is null.
        /// </summary>
        public virtual byte Servo5ValueByDccAnalogChannel
        {
            get
            {
                return Servo5ValueByDccAnalogChannelConfigurationVariable.Value ?? Servo5ValueByDccAnalogChannelConfigurationVariable.DefaultValue;
            }
            set
            {
                Servo5ValueByDccAnalogChannelConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(Servo5ValueByDccAnalogChannel));
            }
        }
        public virtual ConfigurationVariable[] Servo5ValueByDccAnalogChannelCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(Servo5ValueByDccAnalogChannelConfigurationVariable, true),
                };
            }
        }
        #endregion

        #region Servo position B
        /// <summary>
        /// Offset 4 from servo5CvBase, created with default 5.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo5PositionBConfigurationVariable
        {
            get
            {
                if (servo5PositionBConfigurationVariable == null)
                {
                    servo5PositionBConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo5CvBase + 4), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 5a Stellung 2", "Funktionstaste ein", 5);
                }
                return servo5PositionBConfigurationVariable;
            }
        }
        /// <summary>
        /// Falls back to the literal 5 rather than DefaultValue; both are 5 because the variable is
        /// created with default 5.
        /// </summary>
        public byte Servo5PositionB
        {
            get
            {
                return Servo5PositionBConfigurationVariable.Value ?? 5;
            }
            set
            {
                Servo5PositionBConfigurationVariable.Value = value;
            }
        }
        public ConfigurationVariable[] Servo5PositionBCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(Servo5PositionBConfigurationVariable, true),
                };
            }
        }

        /// <summary>
        /// 255 is the largest value a Byte8 variable can hold, so the whole byte range is offered.
        /// </summary>
        public uint Servo5PositionBMaximum
        {
            get
            {
                return 255;
            }
        }
        #endregion

        #region Servo speed
        /// <summary>
        /// Offset 2 from servo5CvBase, default 5; its description text gives the unit as 100 ms
        /// steps.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo5SpeedConfigurationVariable
        {
            get
            {
                if (servo5SpeedConfigurationVariable == null)
                {
                    servo5SpeedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo5CvBase + 2), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 5a Umlaufzeit", "In 100ms Schritten", 5);
                }
                return servo5SpeedConfigurationVariable;
            }
        }
        /// <summary>
        /// Raw step count; a null Value reads as 5.
        /// </summary>
        public byte Servo5Speed
        {
            get
            {
                return Servo5SpeedConfigurationVariable.Value ?? 5;
            }
            set
            {
                Servo5SpeedConfigurationVariable.Value = value;
            }
        }
        public ConfigurationVariable[] Servo5SpeedCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(Servo5SpeedConfigurationVariable, true),
                };
            }
        }
        public uint Servo5SpeedMaximum
        {
            get
            {
                return 255;
            }
        }
        /// <summary>
        /// Scales the raw step count for display: a stored 5 times 0.1 gives 0.5, and the maximum
        /// of 255 gives 25.5.
        /// </summary>
        public double Servo5SpeedMultiplier { get => 0.1; }

        #endregion

        /// <summary>
        /// Unlike the other servo 5 variables, this one uses the fixed address 229 and the Boolean
        /// type instead of an offset from servo5CvBase.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsServo5PositionsSwappedConfigurationVariable
        {
            get
            {
                if (isServo5PositionsSwappedConfigurationVariable == null)
                {
                    isServo5PositionsSwappedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 229, eConfigurationVariableType.Boolean, "Servo5 Konfiguration", "Servorichtung ", 0);
                }
                return isServo5PositionsSwappedConfigurationVariable;
            }
        }
        /// <summary>
        /// Only a raw value of exactly 1 counts as swapped, so any other nonzero value reads false.
        /// The setter writes only 1 or 0.
        /// </summary>
        public virtual bool IsServo5PositionsSwapped 
        { 
            get
            {
                return ((IsServo5PositionsSwappedConfigurationVariable.Value ?? IsServo5PositionsSwappedConfigurationVariable.DefaultValue) == 1);
            }
            set
            {
                IsServo5PositionsSwappedConfigurationVariable.Value = (byte)(value ? 0x01 : 0x00);
            }
        }
        public virtual ConfigurationVariable[] IsServo5PositionsSwappedCv 
        { 
            get
            {
                return new ConfigurationVariable[]
                {
                     new ConfigurationVariable(IsServo5PositionsSwappedConfigurationVariable, true),
                };
            }
        }

        /// <summary>
        /// The getter walks GetConnectors in order, skips connectors of other types, and returns
        /// the Name of the first XP5_1 connector whose EffectA value is 51. It also rebuilds
        /// Servo5MappedToConnectorCv as a side effect: the property is cleared first, then set to
        /// that connector's EffectA variable. That property is therefore current only after this
        /// getter has run. With no match, the getter returns None.
        /// </summary>
        public virtual eConnectorName Servo5MappedToConnector
        {
            get
            {
                Servo5MappedToConnectorCv = null;
                foreach (IConnector connector in GetConnectors())
                {
                    if (connector is DrateViaDecoderXP5_1Connector)
                    {
                        DrateViaDecoderXP5_1Connector drateViaDecoderXP5_1Connector = connector as DrateViaDecoderXP5_1Connector;
                        // Only Value is compared, not DefaultValue, so a connector whose Value is
                        // null never counts as mapped.
                        if (drateViaDecoderXP5_1Connector.EffectAConfigurationVariable.Value == 51)
                        {
                            Servo5MappedToConnectorCv = new ConfigurationVariable[]
                            {
                                new ConfigurationVariable(drateViaDecoderXP5_1Connector.EffectAConfigurationVariable, true),
                            };
                            return drateViaDecoderXP5_1Connector.Name;
                        }
                    }
                }
                return eConnectorPhysical.None;
            }
            set
            {
                // The comparison reads the current mapping through the getter above, which also
                // refreshes Servo5MappedToConnectorCv. Assigning the connector that is already
                // mapped changes nothing.
                if (Servo5MappedToConnector != value)
                {
                    IConnector[] iconnectors = GetConnectors();
                    // Cleared before the loop so it ends up describing only the connector that
                    // receives 51. If no connector's Name equals the value, as when None is
                    // chosen, it stays null.
                    Servo5MappedToConnectorCv = null;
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
                                Servo5MappedToConnectorCv = new ConfigurationVariable[] { new ConfigurationVariable(drateViaDecoderXP5_1Connector.EffectAConfigurationVariable, true) };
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
        /// <summary>
        /// Private setter, so only the Servo5MappedToConnector getter and setter assign it.
        /// </summary>
        public virtual ConfigurationVariable[] Servo5MappedToConnectorCv
        {
            get; private set;
        }
        /// <summary>
        /// Each read returns a new array holding None, the front and rear AUX0 outputs and AUX1
        /// through AUX9, twelve choices in all.
        /// </summary>
        public virtual eConnectorName[] Servo5PossibleMappedToConnector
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


        /// <summary>
        /// Get-only with no initializer here.
        /// </summary>
        public virtual bool HasServo5MappedToFunctionKey { get; }
        /// <summary>
        /// No function-key mapping is stored for servo 5. The getter always returns null, and the
        /// setter discards the value and only raises the notification.
        /// </summary>
        public virtual IFunctionKey Servo5MappedToFunctionKey
        {
            get
            {
                return null;
            }
            set
            {
                OnPropertyChanged(nameof(Servo5MappedToFunctionKey));
            }
        }
        public virtual ConfigurationVariable[] Servo5MappedToFunctionKeyCv
        {
            get;
        }
        #endregion

        #region Servo6
        /// <summary>
        /// Servo 6 position A sits at servo6CvBase + 3 with default 5, and is created lazily and
        /// cached like the servo 5 variables.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo6PositionAConfigurationVariable
        {
            get
            {
                if (servo6PositionAConfigurationVariable == null)
                {
                    servo6PositionAConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo6CvBase + 3), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 6 Stellung 1", "Funktionstaste aus", 5);
                }
                return servo6PositionAConfigurationVariable;
            }
        }
        /// <summary>
        /// Falls back to the variable's DefaultValue, which is 5 from its creation.
        /// </summary>
        public byte Servo6PositionA
        {
            get
            {
                return Servo6PositionAConfigurationVariable.Value ?? Servo6PositionAConfigurationVariable.DefaultValue;
            }
            set
            {
                Servo6PositionAConfigurationVariable.Value = value;
            }
        }
        public ConfigurationVariable[] Servo6PositionACv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(Servo6PositionAConfigurationVariable, true),
                };
            }
        }


        public uint Servo6PositionAMaximum
        {
            get
            {
                return 255;
            }
        }

        /// <summary>
        /// Offset 5 from servo6CvBase. Its two low bits choose servo 6's control source with the
        /// same encoding as servo 5, and bits 2 to 7 are kept by the mode setters.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo6SettingsConfigurationVariable
        {
            get
            {
                if (servo6SettingsConfigurationVariable == null)
                {
                    servo6SettingsConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo6CvBase + 5), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 6 Konfiguration", "", 0);
                }
                return servo6SettingsConfigurationVariable;
            }
        }

        #region 0,4ms bis 1,5ms PWM-Signal für PowerState
        public virtual bool HasServo6ValueByConnectorState { get; }
        /// <summary>
        /// True only when both low bits are 0. Enabling clears them and adds 0, so 6 (0b00000110)
        /// becomes 4; setting false writes nothing. Unlike the other mode setters, it notifies no
        /// value property, since connector-state mode has none.
        /// </summary>
        public virtual bool IsServo6ValueByConnectorStateEnabled
        {
            get
            {
                return (((Servo6SettingsConfigurationVariable.Value ?? Servo6SettingsConfigurationVariable.DefaultValue) & 0b00000011) == 0);
            }
            set
            {
                if (value) Servo6SettingsConfigurationVariable.Value = (byte)(((Servo6SettingsConfigurationVariable.Value ?? Servo6SettingsConfigurationVariable.DefaultValue) & 0b11111100) + 0b00000000);
                OnPropertyChanged(nameof(IsServo6ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo6ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo6ValueByDccAnalogChannelEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsServo6ValueByConnectorStateEnabledCv
        {
            get;
        }
        #endregion
        #region Rail-Com-Konsumptionswert
        public virtual bool HasServo6ValueByRailComConsumption { get; }
        /// <summary>
        /// Uses the same bit 0 test and write as the servo 5 flag: 6 (0b110) becomes 4 + 1 = 5, and
        /// the consumption value is notified along with the three flags.
        /// </summary>
        public virtual bool IsServo6ValueByRailComConsumptionEnabled
        {
            get
            {
                return (((Servo6SettingsConfigurationVariable.Value ?? Servo6SettingsConfigurationVariable.DefaultValue) & 0b00000001) > 0);
            }
            set
            {
                if (value) Servo6SettingsConfigurationVariable.Value = (byte)(((Servo6SettingsConfigurationVariable.Value ?? Servo6SettingsConfigurationVariable.DefaultValue) & 0b11111100) + 0b00000001);
                OnPropertyChanged(nameof(IsServo6ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo6ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo6ValueByDccAnalogChannelEnabled));
                OnPropertyChanged(nameof(Servo6ValueByRailComConsumption));
            }
        }
        public virtual ConfigurationVariable[] IsServo6ValueByRailComConsumptionEnabledCv
        {
            get;
        }
        /// <summary>
        /// Sits at servo6CvBase + 1, the same offset servo 5 uses for its consumption value, with
        /// default 0, and is created lazily and cached.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo6ValueByRailComConsumptionConfigurationVariable
        {
            get
            {
                if (servo6ValueByRailComConsumptionConfigurationVariable == null)
                {
                    servo6ValueByRailComConsumptionConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo6CvBase + 1), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 6 DV für absolute Position", "", 0);
                }
                return servo6ValueByRailComConsumptionConfigurationVariable;
            }
        }
        #endregion

        #endregion
    }
}
