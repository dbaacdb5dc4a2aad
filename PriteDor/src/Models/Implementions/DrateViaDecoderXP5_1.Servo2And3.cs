/*
 * Exposes the servo 2 and servo 3 settings of this decoder model as bindable properties, each
 * backed by a configuration variable (CV). Each CV is fetched through
 * Decoder.GetConfigurationVariable on first access and cached in a field. Servo 3's CVs sit at
 * fixed offsets from servo3CvBase: 0 analog channel, 1 RailCom value, 2 speed, 3 position A, 4
 * position B and 5 settings. Servo 2's analog channel, speed and position B CVs use offsets 0, 2
 * and 4 from servo2CvBase. The low two bits of a settings CV choose how the servo value is driven,
 * and each mode setter rewrites only those bits and notifies all sibling mode properties. Servo
 * 2's connector mapping has no CV of its own; it is the value 51 in some connector's effect A CV,
 * which the mapping getter searches for and the setter writes and clears.
 */
using System;
using BrilaTor.Enums;
using BrilaTor.Interfaces;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking,  ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        /// <summary>
        /// True when bit 1 of servo 2's settings CV is set, whatever bit 0 holds.
        /// </summary>
        public virtual bool IsServo2ValueByDccAnalogChannelEnabled
        {
            get => ((Servo2SettingsConfigurationVariable.Value ?? Servo2SettingsConfigurationVariable.DefaultValue) & 2) > 0;
            set
            {
                // Only true writes anything: mask 252 clears bits 0 and 1 and bit 1 is then set,
                // so 5 becomes (5 & 252) | 2 = 6 while bits 2 to 7 stay as they were. Passing
                // false leaves the CV unchanged and only raises the notifications below.
                if (value)
                {
                    Servo2SettingsConfigurationVariable.Value = (byte)(((Servo2SettingsConfigurationVariable.Value ?? Servo2SettingsConfigurationVariable.DefaultValue) & 252) | 2);
                }
                // All three mode flags are notified because they all read the same settings CV, so
                // changing one can change what the others report; the channel value is notified
                // too because it only matters in this mode.
                OnPropertyChanged(nameof(IsServo2ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo2ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo2ValueByDccAnalogChannelEnabled));
                OnPropertyChanged(nameof(Servo2ValueByDccAnalogChannel));
            }
        }

        /// <summary>
        /// Created at servo2CvBase + 0 on first access and stored in its field; every later read
        /// returns that same instance.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2ValueByDccAnalogChannelConfigurationVariable
        {
            get
            {
                return servo2ValueByDccAnalogChannelConfigurationVariable ?? (servo2ValueByDccAnalogChannelConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, servo2CvBase, eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 Analogkanal DCC-Direktsteuerungn", description: "", defaultValue: 0));
            }
        }

        public virtual ConfigurationVariable[] IsServo2ValueByDccAnalogChannelEnabledCv { get; }

        public virtual byte Servo2ValueByDccAnalogChannel
        {
            // Falls back to the CV default of 0 while the CV holds no value.
            get => Servo2ValueByDccAnalogChannelConfigurationVariable.Value ?? Servo2ValueByDccAnalogChannelConfigurationVariable.DefaultValue;
            set
            {
                Servo2ValueByDccAnalogChannelConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(Servo2ValueByDccAnalogChannel));
            }
        }

        /// <summary>
        /// Builds a new single-element array around the CV on every read.
        /// </summary>
        public virtual ConfigurationVariable[] Servo2ValueByDccAnalogChannelCv => new[] { new ConfigurationVariable(Servo2ValueByDccAnalogChannelConfigurationVariable, true) };

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2PositionBConfigurationVariable
        {
            get
            {
                // Position B lives at servo2CvBase + 4 with default 5.
                return servo2PositionBConfigurationVariable ?? (servo2PositionBConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo2CvBase + 4), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 Stellung 2", "Funktionstaste ein", 5));
            }
        }

        public byte Servo2PositionB
        {
            // Falls back to the literal 5 rather than DefaultValue; both are 5 as created above.
            // No change notification is raised by this setter.
            get => Servo2PositionBConfigurationVariable.Value ?? 5;
            set => Servo2PositionBConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo2PositionBCv => new[] { new ConfigurationVariable(Servo2PositionBConfigurationVariable, true) };

        /// <summary>
        /// Allows the full byte range 0 to 255.
        /// </summary>
        public uint Servo2PositionBMaximum => 255;

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2SpeedConfigurationVariable
        {
            get
            {
                // Run time lives at servo2CvBase + 2; the CV description gives its unit as steps
                // of 100 ms.
                return servo2SpeedConfigurationVariable ?? (servo2SpeedConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo2CvBase + 2), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 Umlaufzeit", "In 100ms Schritten", 5));
            }
        }

        public byte Servo2Speed
        {
            get => Servo2SpeedConfigurationVariable.Value ?? 5;
            set => Servo2SpeedConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo2SpeedCv => new[] { new ConfigurationVariable(Servo2SpeedConfigurationVariable, true) };

        public uint Servo2SpeedMaximum => 255;

        /// <summary>
        /// Scales the raw CV for display: the default 5 shows as 0.5, i.e. 500 ms in the 100 ms
        /// steps named by the CV description.
        /// </summary>
        public double Servo2SpeedMultiplier => 0.1;

        public BrilaTor.Models.Decoders.ConfigurationVariable IsServo2PositionsSwappedConfigurationVariable
        {
            get
            {
                // Uses the fixed address 211 rather than an offset from servo2CvBase, and is typed
                // as Bool.
                return isServo2PositionsSwappedConfigurationVariable ?? (isServo2PositionsSwappedConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, 211, eConfigurationVariableType.Bool, "Servo2 Konfiguration", "Servorichtung ", 0));
            }
        }

        public virtual bool IsServo2PositionsSwapped
        {
            // Only a stored value of exactly 1 reads as swapped; 0 or any other value reads as not
            // swapped. The setter writes only 0 or 1.
            get => (IsServo2PositionsSwappedConfigurationVariable.Value ?? IsServo2PositionsSwappedConfigurationVariable.DefaultValue) == 1;
            set => IsServo2PositionsSwappedConfigurationVariable.Value = value ? (byte)1 : (byte)0;
        }

        public virtual ConfigurationVariable[] IsServo2PositionsSwappedCv => new[] { new ConfigurationVariable(IsServo2PositionsSwappedConfigurationVariable, true) };

        public virtual eConnectorName Servo2MappedToConnector
        {
            get
            {
                // Every read first clears the companion Cv property and sets it again only when a
                // mapped connector is found, so Servo2MappedToConnectorCv reflects the most recent
                // read of this property.
                Servo2MappedToConnectorCv = null;
                // In SUSI mode the servo is reported on SUSIDATA without scanning connectors, and
                // the Cv property stays null.
                if (UseSusiConnectorsAsServos == true)
                {
                    return eConnectorPhysical.SUSIDATA;
                }
                foreach (IConnector connector in GetConnectors())
                {
                    // Takes the first connector of this decoder's connector type whose effect A CV
                    // holds 51; a connector whose CV has no value never matches.
                    if (connector is DrateViaDecoderXP5_1Connector decoderConnector && decoderConnector.EffectAConfigurationVariable.Value == 51)
                    {
                        Servo2MappedToConnectorCv = new[] { new ConfigurationVariable(decoderConnector.EffectAConfigurationVariable, true) };
                        return decoderConnector.Name;
                    }
                }
                // Returned when no connector holds 51.
                return eConnectorPhysical.None;
            }
            set
            {
                // The comparison runs the getter, which itself clears and may reassign
                // Servo2MappedToConnectorCv before this block clears it again.
                if (Servo2MappedToConnector != value)
                {
                    IConnector[] connectors = GetConnectors();
                    Servo2MappedToConnectorCv = null;
                    // A single pass claims the target and frees all others. If value names no
                    // connector, for example None, every connector holding 51 is reset and the Cv
                    // property stays null.
                    for (int i = 0; i < connectors.Length; i++)
                    {
                        if (connectors[i] is DrateViaDecoderXP5_1Connector decoderConnector && decoderConnector.Name == value)
                        {
                            // Writing 51 claims the connector for servo 2. Any other connector
                            // still holding 51 is reset to its default effect.
                            decoderConnector.EffectAConfigurationVariable.Value = 51;
                            Servo2MappedToConnectorCv = new[] { new ConfigurationVariable(decoderConnector.EffectAConfigurationVariable, true) };
                        }
                        else if (connectors[i] is DrateViaDecoderXP5_1Connector otherConnector && otherConnector.EffectAConfigurationVariable.Value == 51)
                        {
                            // After the loop, at most one connector, the requested one, holds 51
                            // among connectors of this type.
                            otherConnector.EffectAConfigurationVariable.Value = otherConnector.EffectAConfigurationVariable.DefaultValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Written only by the mapping getter and setter above.
        /// </summary>
        public virtual ConfigurationVariable[] Servo2MappedToConnectorCv { get; private set; }

        /// <summary>
        /// Lists the choices offered for the mapping: SUSIDATA alone in SUSI mode, otherwise None
        /// plus the eleven AUX outputs AUX0_FRONT, AUX0_REAR and AUX1 to AUX9.
        /// </summary>
        public virtual eConnectorName[] Servo2PossibleMappedToConnector
        {
            get
            {
                if (UseSusiConnectorsAsServos == true)
                {
                    return new[] { eConnectorPhysical.SUSIDATA };
                }
                return new[] { eConnectorPhysical.None, eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3,
                eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8, eConnectorPhysical.AUX9};
            }
        }

        public virtual bool HasServo2MappedToFunctionKey { get; }

        /// <summary>
        /// Always reads null; the setter ignores the given key and only raises a change
        /// notification.
        /// </summary>
        public virtual IFunctionKey Servo2MappedToFunctionKey
        {
            get => null;
            set => OnPropertyChanged(nameof(Servo2MappedToFunctionKey));
        }

        public virtual ConfigurationVariable[] Servo2MappedToFunctionKeyCv { get; }

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3PositionAConfigurationVariable
        {
            get
            {
                // Position A lives at servo3CvBase + 3 with default 5.
                return servo3PositionAConfigurationVariable ?? (servo3PositionAConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo3CvBase + 3), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 Stellung 1", "Funktionstaste aus", 5));
            }
        }

        public byte Servo3PositionA
        {
            get => Servo3PositionAConfigurationVariable.Value ?? Servo3PositionAConfigurationVariable.DefaultValue;
            set => Servo3PositionAConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo3PositionACv => new[] { new ConfigurationVariable(Servo3PositionAConfigurationVariable, true) };

        public uint Servo3PositionAMaximum => 255;

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3SettingsConfigurationVariable
        {
            get
            {
                // Settings CV at servo3CvBase + 5; its low two bits select the mode read by the
                // three mode flags below.
                return servo3SettingsConfigurationVariable ?? (servo3SettingsConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo3CvBase + 5), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 Konfiguration", description: "", defaultValue: 0));
            }
        }

        public virtual bool HasServo3ValueByConnectorState { get; }

        public virtual bool IsServo3ValueByConnectorStateEnabled
        {
            // Connector-state mode means both low bits are clear: 4 & 3 = 0 reads true, while 5 &
            // 3 = 1 reads false.
            get => ((Servo3SettingsConfigurationVariable.Value ?? Servo3SettingsConfigurationVariable.DefaultValue) & 3) == 0;
            set
            {
                // Only true writes: mask 252 clears bits 0 and 1 and keeps bits 2 to 7. Passing
                // false leaves the CV unchanged and only raises the notifications.
                if (value)
                {
                    Servo3SettingsConfigurationVariable.Value = (byte)((Servo3SettingsConfigurationVariable.Value ?? Servo3SettingsConfigurationVariable.DefaultValue) & 252);
                }
                OnPropertyChanged(nameof(IsServo3ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo3ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo3ValueByDccAnalogChannelEnabled));
            }
        }

        public virtual ConfigurationVariable[] IsServo3ValueByConnectorStateEnabledCv { get; }

        public virtual bool HasServo3ValueByRailComConsumption { get; }

        public virtual bool IsServo3ValueByRailComConsumptionEnabled
        {
            // True when bit 0 is set. A stored 3 reads true both here and for the DCC analog
            // channel mode.
            get => ((Servo3SettingsConfigurationVariable.Value ?? Servo3SettingsConfigurationVariable.DefaultValue) & 1) > 0;
            set
            {
                if (value)
                {
                    // Clears the mode bits, then sets bit 0, e.g. 6 becomes (6 & 252) | 1 = 5.
                    Servo3SettingsConfigurationVariable.Value = (byte)(((Servo3SettingsConfigurationVariable.Value ?? Servo3SettingsConfigurationVariable.DefaultValue) & 252) | 1);
                }
                OnPropertyChanged(nameof(IsServo3ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo3ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo3ValueByDccAnalogChannelEnabled));
                // The consumption value is notified as well, since it is only used in this mode.
                OnPropertyChanged(nameof(Servo3ValueByRailComConsumption));
            }
        }

        public virtual ConfigurationVariable[] IsServo3ValueByRailComConsumptionEnabledCv { get; }

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3ValueByRailComConsumptionConfigurationVariable
        {
            get
            {
                // Lives at servo3CvBase + 1 with default 0 and holds one of the consumption codes
                // decoded below.
                return servo3ValueByRailComConsumptionConfigurationVariable ?? (servo3ValueByRailComConsumptionConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo3CvBase + 1), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 DV für absolute Position", description: "", defaultValue: 0));
            }
        }

        public virtual eConnectorLogical Servo3ValueByRailComConsumption
        {
            get
            {
                // Codes 8 to 19 map in order to Consumption1 to Consumption12, so 12 gives
                // Consumption5. A value of 0 or any other code reads as null.
                switch (Servo3ValueByRailComConsumptionConfigurationVariable.Value ?? Servo3ValueByRailComConsumptionConfigurationVariable.DefaultValue)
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
                // Any assignment first switches the settings CV to RailCom mode, before the value
                // is checked.
                IsServo3ValueByRailComConsumptionEnabled = true;
                if (value is null)
                {
                    // The setter of this flag writes nothing for false, so this only raises
                    // notifications. The value CV is set to 0, which the getter reads back as
                    // null.
                    IsServo3ValueByRailComConsumptionEnabled = false;
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 0;
                }
                else if (value.Equals(eConnectorLogical.Consumption1))
                {
                    // The chain below inverts the getter's switch: ConsumptionN is stored as N +
                    // 7.
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 8;
                }
                else if (value.Equals(eConnectorLogical.Consumption2))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 9;
                }
                else if (value.Equals(eConnectorLogical.Consumption3))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 10;
                }
                else if (value.Equals(eConnectorLogical.Consumption4))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 11;
                }
                else if (value.Equals(eConnectorLogical.Consumption5))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 12;
                }
                else if (value.Equals(eConnectorLogical.Consumption6))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 13;
                }
                else if (value.Equals(eConnectorLogical.Consumption7))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 14;
                }
                else if (value.Equals(eConnectorLogical.Consumption8))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 15;
                }
                else if (value.Equals(eConnectorLogical.Consumption9))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 16;
                }
                else if (value.Equals(eConnectorLogical.Consumption10))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 17;
                }
                else if (value.Equals(eConnectorLogical.Consumption11))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 18;
                }
                else if (value.Equals(eConnectorLogical.Consumption12))
                {
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 19;
                }
                else
                {
                    // Any other eConnectorLogical is handled the same way as null.
                    IsServo3ValueByRailComConsumptionEnabled = false;
                    Servo3ValueByRailComConsumptionConfigurationVariable.Value = 0;
                }
                // Raised once at the end, whichever branch ran.
                OnPropertyChanged(nameof(Servo3ValueByRailComConsumption));
            }
        }

        public virtual ConfigurationVariable[] Servo3ValueByRailComConsumptionCv => new[] { new ConfigurationVariable(Servo3ValueByRailComConsumptionConfigurationVariable, true) };

        public virtual bool HasServo3ValueByDccAnalogChannel { get; }

        public virtual bool IsServo3ValueByDccAnalogChannelEnabled
        {
            // True when bit 1 of servo 3's settings CV is set, whatever bit 0 holds.
            get => ((Servo3SettingsConfigurationVariable.Value ?? Servo3SettingsConfigurationVariable.DefaultValue) & 2) > 0;
            set
            {
                if (value)
                {
                    // Clears the mode bits, then sets bit 1, e.g. 1 becomes (1 & 252) | 2 = 2.
                    // Passing false leaves the CV unchanged.
                    Servo3SettingsConfigurationVariable.Value = (byte)(((Servo3SettingsConfigurationVariable.Value ?? Servo3SettingsConfigurationVariable.DefaultValue) & 252) | 2);
                }
                OnPropertyChanged(nameof(IsServo3ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo3ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo3ValueByDccAnalogChannelEnabled));
                // Besides the three mode flags, the channel value is notified because it is only
                // used in this mode.
                OnPropertyChanged(nameof(Servo3ValueByDccAnalogChannel));
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3ValueByDccAnalogChannelConfigurationVariable
        {
            get
            {
                // The analog channel CV lives at servo3CvBase + 0 with default 0.
                return servo3ValueByDccAnalogChannelConfigurationVariable ?? (servo3ValueByDccAnalogChannelConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, servo3CvBase, eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 Analogkanal DCC-Direktsteuerungn", description: "", defaultValue: 0));
            }
        }

        public virtual ConfigurationVariable[] IsServo3ValueByDccAnalogChannelEnabledCv { get; }

        public virtual byte Servo3ValueByDccAnalogChannel
        {
            // Falls back to the CV default of 0 while the CV holds no value.
            get => Servo3ValueByDccAnalogChannelConfigurationVariable.Value ?? Servo3ValueByDccAnalogChannelConfigurationVariable.DefaultValue;
            set
            {
                Servo3ValueByDccAnalogChannelConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(Servo3ValueByDccAnalogChannel));
            }
        }

        /// <summary>
        /// Builds a new single-element array around the CV on every read.
        /// </summary>
        public virtual ConfigurationVariable[] Servo3ValueByDccAnalogChannelCv => new[] { new ConfigurationVariable(Servo3ValueByDccAnalogChannelConfigurationVariable, true) };

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3PositionBConfigurationVariable
        {
            get
            {
                // Position B lives at servo3CvBase + 4 with default 5.
                return servo3PositionBConfigurationVariable ?? (servo3PositionBConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo3CvBase + 4), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 Stellung 2", "Funktionstaste ein", 5));
            }
        }

        public byte Servo3PositionB
        {
            // Falls back to the literal 5 rather than DefaultValue; both are 5 as created above.
            // No change notification is raised by this setter.
            get => Servo3PositionBConfigurationVariable.Value ?? 5;
            set => Servo3PositionBConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo3PositionBCv => new[] { new ConfigurationVariable(Servo3PositionBConfigurationVariable, true) };

        public uint Servo3PositionBMaximum => 255;

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3SpeedConfigurationVariable
        {
            get
            {
                // Run time lives at servo3CvBase + 2 with default 5; the CV description gives its
                // unit as steps of 100 ms.
                return servo3SpeedConfigurationVariable ?? (servo3SpeedConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo3CvBase + 2), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 Umlaufzeit", "In 100ms Schritten", 5));
            }
        }

        public byte Servo3Speed
        {
            get => Servo3SpeedConfigurationVariable.Value ?? 5;
            set => Servo3SpeedConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo3SpeedCv => new[] { new ConfigurationVariable(Servo3SpeedConfigurationVariable, true) };

        public uint Servo3SpeedMaximum => 255;

        /// <summary>
        /// Scales the raw CV for display, so a stored 12 shows as 1.2, i.e. 1200 ms.
        /// </summary>
        public double Servo3SpeedMultiplier => 0.1;

        public BrilaTor.Models.Decoders.ConfigurationVariable IsServo3PositionsSwappedConfigurationVariable
        {
            get
            {
                // Uses the fixed address 217 rather than an offset from servo3CvBase, and is typed
                // as Bool.
                return isServo3PositionsSwappedConfigurationVariable ?? (isServo3PositionsSwappedConfigurationVariable
                    = Decoder.GetConfigurationVariable(0, 0, 217, eConfigurationVariableType.Bool, "Servo3 Konfiguration", "Servorichtung ", 0));
            }
        }

        public virtual bool IsServo3PositionsSwapped
        {
            // Only a stored value of exactly 1 reads as swapped. The setter writes only 0 or 1.
            get => (IsServo3PositionsSwappedConfigurationVariable.Value ?? IsServo3PositionsSwappedConfigurationVariable.DefaultValue) == 1;
            set => IsServo3PositionsSwappedConfigurationVariable.Value = value ? (byte)1 : (byte)0;
        }

        public virtual ConfigurationVariable[] IsServo3PositionsSwappedCv => new[] { new ConfigurationVariable(IsServo3PositionsSwappedConfigurationVariable, true) };
    }
}
