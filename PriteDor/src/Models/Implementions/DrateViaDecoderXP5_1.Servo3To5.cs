/*
 * Exposes servo settings 3 to 5 of this decoder model as bindable properties. Each property is
 * backed by a decoder configuration variable that is fetched through
 * Decoder.GetConfigurationVariable on first use and then cached. Servo 4 CVs sit at offsets from a
 * base number (+0 analog channel, +1 consumption source, +2 speed, +3 position 1, +4 position 2,
 * +5 settings), and servo 5 uses +3 and +5 from its own base. The value-source modes share the low
 * two bits of a settings CV, so their getters and setters read and rewrite the same byte and
 * notify each other's bindings. Connector mapping is stored on the connectors themselves, by
 * writing the value 51 into a connector's effect A CV, and the matching Cv array is refreshed as a
 * side effect of reading or writing the mapping.
 */
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using System;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, PriteDor.Interfaces.Project.MotorControlTheory.IBaseControlTheory, PriteDor.Interfaces.Project.MotorControlTheory.IControlTheoryXP5_1, PriteDor.Interfaces.Project.Protocol.IRailcom, PriteDor.Interfaces.Project.Protocol.IDccCommandStationImprovments, PriteDor.Interfaces.Project.Protocol.IMfx, PriteDor.Interfaces.Project.Protocol.ISelectrix, PriteDor.Interfaces.Project.Protocol.IMM, PriteDor.Interfaces.Project.Protocol.IRadio, PriteDor.Interfaces.Project.Protocol.ISusi, PriteDor.Interfaces.Project.IExtendedBlinkGenerators, PriteDor.Interfaces.Project.Sound.ISoundDucking, System.ComponentModel.INotifyPropertyChanged, PriteDor.Interfaces.Project.Sound.ISoundNoiseGate, PriteDor.Interfaces.Project.IFirmware, PriteDor.Interfaces.Project.IReset, PriteDor.Interfaces.Project.BrakeControl.IDC, PriteDor.Interfaces.Project.BrakeControl.IABC, PriteDor.Interfaces.Project.BrakeControl.IHLU, PriteDor.Interfaces.Project.BrakeControl.IConstantBrakingDistance, PriteDor.Interfaces.Project.IEngineSpeedRate2, PriteDor.Interfaces.Project.IEngineSpeedRate3, PriteDor.Interfaces.Project.Effects.ICoupling, PriteDor.Interfaces.Project.Effects.IEnergySavingLamp, PriteDor.Interfaces.Project.Effects.INeonLight, PriteDor.Interfaces.Project.Effects.IFade, PriteDor.Interfaces.Project.Effects.IServo1, PriteDor.Interfaces.Project.Effects.IServo2, PriteDor.Interfaces.Project.Effects.IServo3, PriteDor.Interfaces.Project.Effects.IServo4, PriteDor.Interfaces.Project.Effects.IServo5, PriteDor.Interfaces.Project.Effects.IServo6, PriteDor.Interfaces.Project.Effects.IBlinkGenerator1, PriteDor.Interfaces.Project.Effects.IBlinkGenerator2, PriteDor.Interfaces.Project.Effects.IBlinkGenerator3, PriteDor.Interfaces.Project.Effects.IBlinkGenerator4, PriteDor.Interfaces.Project.Effects.IAutoOff, PriteDor.Interfaces.Project.BrakeControl.IShuntingTango, PriteDor.Interfaces.Project.IWatchdog, PriteDor.Interfaces.Project.IPowerManagement, PriteDor.Interfaces.Project.ISounds, PriteDor.Interfaces.Project.Sound.ISoundVolumeControl, PriteDor.Interfaces.Project.Sound.ILoadControl, PriteDor.Interfaces.Project.IEngineDirectCurrent, PriteDor.Interfaces.Project.Sound.ISoundSpeedStep, PriteDor.Interfaces.Project.Sound.ISoundStageAlternativeProcessing, PriteDor.Interfaces.Project.IErrorLog, PriteDor.Interfaces.Project.IFunctionKeyEventTrigger1, PriteDor.Interfaces.Project.IEquipments
    {
        // Reading scans GetConnectors in order, skips any connector that is not a
        // DrateViaDecoderXP5_1Connector, and returns the name of the first one whose effect A CV
        // value is exactly 51. With no match it returns eConnectorPhysical.None. Only the stored
        // Value is compared, so a connector whose Value is null counts as unmapped whatever its
        // default.
        public virtual eConnectorName Servo3MappedToConnector
        {
            get
            {
                // Cleared before the scan so that, when no connector matches, the Cv array is left
                // null instead of still pointing at a connector found on an earlier read.
                Servo3MappedToConnectorCv = null;
                foreach (IConnector iConnector in GetConnectors())
                {
                    if (iConnector is DrateViaDecoderXP5_1.DrateViaDecoderXP5_1Connector decoderConnector)
                    {
                        if (decoderConnector.EffectAConfigurationVariable.Value == 51)
                        {
                            // Records the matching connector's CV for the Cv property. Because
                            // this happens inside the getter, Servo3MappedToConnectorCv is only
                            // current after the mapping has been read or written.
                            Servo3MappedToConnectorCv = new ConfigurationVariable[1] { new ConfigurationVariable(decoderConnector.EffectAConfigurationVariable, true) };
                            return decoderConnector.Name;
                        }
                    }
                }
                return BrilaTor.Enums.eConnectorPhysical.None;
            }
            set
            {
                // Comparing through the getter also resets and refreshes
                // Servo3MappedToConnectorCv. When the value is unchanged nothing is written, and
                // in no case does this setter raise a change notification.
                if (Servo3MappedToConnector != value)
                {
                    IConnector[] iConnectors = GetConnectors();
                    Servo3MappedToConnectorCv = null;
                    // One pass writes 51 into the connector with the assigned name and resets any
                    // other connector holding 51 to 0, so at most one decoder connector carries
                    // the marker afterwards. Example: AUX1 holds 51 and AUX3 is assigned; AUX1
                    // becomes 0, AUX3 becomes 51, and the Cv array wraps AUX3's CV. If no
                    // connector carries the assigned name, the pass only clears every 51 and the
                    // Cv array stays null.
                    for (int i = 0; i < iConnectors.Length; i++)
                    {
                        if (iConnectors[i] is DrateViaDecoderXP5_1.DrateViaDecoderXP5_1Connector decoderConnector)
                        {
                            if (decoderConnector.Name == value)
                            {
                                decoderConnector.EffectAConfigurationVariable.Value = 51;
                                Servo3MappedToConnectorCv = new ConfigurationVariable[1] { new ConfigurationVariable(decoderConnector.EffectAConfigurationVariable, true) };
                            }
                            else if (decoderConnector.EffectAConfigurationVariable.Value == 51)
                                decoderConnector.EffectAConfigurationVariable.Value = 0;
                        }
                    }
                }
            }
        }
        // Written only by the getter and setter of Servo3MappedToConnector; null means no
        // connector was found on the last read or write.
        public virtual ConfigurationVariable[] Servo3MappedToConnectorCv { get; private set; }

        // Builds a fresh 12-entry array on each call: None first, then the front and rear AUX0
        // outputs, then AUX1 to AUX9. These are the choices offered for the mapping above.
        public virtual BrilaTor.Enums.eConnectorName[] Servo3PossibleMappedToConnector => new eConnectorName[] {
                        BrilaTor.Enums.eConnectorPhysical.None,
                        BrilaTor.Enums.eConnectorPhysical.AUX0_FRONT,
                        BrilaTor.Enums.eConnectorPhysical.AUX0_REAR,
                        BrilaTor.Enums.eConnectorPhysical.AUX1,
                        BrilaTor.Enums.eConnectorPhysical.AUX2,
                        BrilaTor.Enums.eConnectorPhysical.AUX3,
                        BrilaTor.Enums.eConnectorPhysical.AUX4,
                        BrilaTor.Enums.eConnectorPhysical.AUX5,
                        BrilaTor.Enums.eConnectorPhysical.AUX6,
                        BrilaTor.Enums.eConnectorPhysical.AUX7,
                        BrilaTor.Enums.eConnectorPhysical.AUX8,
                        BrilaTor.Enums.eConnectorPhysical.AUX9
                    };

        public virtual bool HasServo3MappedToFunctionKey { get; }

        public virtual IFunctionKey Servo3MappedToFunctionKey
        {
            // The getter always returns null, and the setter ignores the assigned key and only
            // raises the change notification, so a function key assignment for servo 3 is not kept
            // here.
            get => null;
            set => OnPropertyChanged("Servo3MappedToFunctionKey");
        }

        public virtual ConfigurationVariable[] Servo3MappedToFunctionKeyCv { get; }


        // Lazily fetches the position 1 CV at servo4CvBase + 3 as an 8-bit value and caches it in
        // the backing field, so later reads return the same instance. Its description text ties it
        // to the function key being off.
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4PositionAConfigurationVariable
        {
            get
            {
                if (servo4PositionAConfigurationVariable == null)
                    servo4PositionAConfigurationVariable = Decoder.GetConfigurationVariable(
                        0,
                        0,
                        (ushort)(servo4CvBase + 3),
                        BrilaTor.Enums.eConfigurationVariableType.Byte8,
                        "Servosteuerung, Servo 4 Stellung 1",
                        "Funktionstaste aus",
                        5);
                return servo4PositionAConfigurationVariable;
            }
        }
        public byte Servo4PositionA
        {
            // Falls back to the CV's DefaultValue when Value is null. Values span the full byte,
            // matching Servo4PositionAMaximum of 255.
            get => Servo4PositionAConfigurationVariable.Value ?? Servo4PositionAConfigurationVariable.DefaultValue;
            // Writes straight to the CV without raising a change notification.
            set => Servo4PositionAConfigurationVariable.Value = value;
        }
        // A new wrapper array and a new ConfigurationVariable are built on every access, so two
        // reads never return the same instance.
        public ConfigurationVariable[] Servo4PositionACv => new ConfigurationVariable[1] { new ConfigurationVariable(Servo4PositionAConfigurationVariable, true) };
        public uint Servo4PositionAMaximum => 255u;

        // Settings CV at servo4CvBase + 5. Its low two bits select where the servo 4 value comes
        // from, and the mode setters below keep the bits above them unchanged.
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4SettingsConfigurationVariable
        {
            get
            {
                if (servo4SettingsConfigurationVariable == null)
                    servo4SettingsConfigurationVariable = Decoder.GetConfigurationVariable(
                        0,
                        0,
                        (ushort)(servo4CvBase + 5),
                        BrilaTor.Enums.eConfigurationVariableType.Byte8,
                        "Servosteuerung, Servo 4 Konfiguration",
                        "",
                        0);
                return servo4SettingsConfigurationVariable;
            }
        }
        public virtual bool HasServo4ValueByConnectorState { get; }
        // Bits 1..0 equal to 00 selects connector-state mode. Example: settings 0b0000_0110 gives
        // 6 & 3 = 2, so this reads false, RailCom (bit 0) reads false and DCC analog (bit 1) reads
        // true.
        public virtual bool IsServo4ValueByConnectorStateEnabled
        {
            get => ((Servo4SettingsConfigurationVariable.Value ?? Servo4SettingsConfigurationVariable.DefaultValue) & 0x03) == 0b00;
            // Only true writes: the low two bits are cleared and the rest kept, so 0b1010_0111
            // becomes 0b1010_0100. Assigning false leaves the CV as it is and only raises the
            // notifications; another mode is chosen by assigning true to its own flag. All three
            // mode flags are notified because they derive from the same bits.
            set
            {
                if (value)
                    Servo4SettingsConfigurationVariable.Value = (byte)((Servo4SettingsConfigurationVariable.Value ?? Servo4SettingsConfigurationVariable.DefaultValue) & 0b11111100);
                OnPropertyChanged("IsServo4ValueByConnectorStateEnabled");
                OnPropertyChanged("IsServo4ValueByRailComConsumptionEnabled");
                OnPropertyChanged("IsServo4ValueByDccAnalogChannelEnabled");
            }
        }
        public virtual ConfigurationVariable[] IsServo4ValueByConnectorStateEnabledCv { get; }
        public virtual bool HasServo4ValueByRailComConsumption { get; }

        public virtual bool IsServo4ValueByRailComConsumptionEnabled
        {
            // True whenever bit 0 is set. With both low bits set (value 3), this flag and
            // IsServo4ValueByDccAnalogChannelEnabled both read true, while connector-state mode
            // reads false.
            get => ((Servo4SettingsConfigurationVariable.Value ?? Servo4SettingsConfigurationVariable.DefaultValue) & 0b00_0000_01) > 0;
            set
            {
                // Clears the low two bits, then sets bit 0, so 6 (0b110) becomes (6 & 0xFC) | 1 =
                // 5. As with the connector-state flag, false leaves the CV untouched.
                // Servo4ValueByRailComConsumption is also notified because its binding depends on
                // this mode.
                if (value)
                    Servo4SettingsConfigurationVariable.Value = (byte)(((Servo4SettingsConfigurationVariable.Value ?? Servo4SettingsConfigurationVariable.DefaultValue) & 0b11111100) | 0b00_0000_01);
                OnPropertyChanged("IsServo4ValueByConnectorStateEnabled");
                OnPropertyChanged("IsServo4ValueByRailComConsumptionEnabled");
                OnPropertyChanged("IsServo4ValueByDccAnalogChannelEnabled");
                OnPropertyChanged("Servo4ValueByRailComConsumption");
            }
        }
        public virtual ConfigurationVariable[] IsServo4ValueByRailComConsumptionEnabledCv { get; }
        // Source CV at servo4CvBase + 1, holding the raw code that Servo4ValueByRailComConsumption
        // translates to and from a consumption output.
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4ValueByRailComConsumptionConfigurationVariable
        {
            get
            {
                if (servo4ValueByRailComConsumptionConfigurationVariable == null)
                    servo4ValueByRailComConsumptionConfigurationVariable = Decoder.GetConfigurationVariable(
                        0,
                        0,
                        (ushort)(servo4CvBase + 1),
                        BrilaTor.Enums.eConfigurationVariableType.Byte8,
                        "Servosteuerung, Servo 4 DV für absolute Position",
                        "",
                        0);
                return servo4ValueByRailComConsumptionConfigurationVariable;
            }
        }
        public virtual eConnectorLogical Servo4ValueByRailComConsumption
        {
            // Raw codes 8 to 19 map in order to Consumption1 to Consumption12, so 10 gives
            // Consumption3. Any other raw value, including a DefaultValue fallback outside that
            // range, reads as null.
            get => (Servo4ValueByRailComConsumptionConfigurationVariable.Value ?? Servo4ValueByRailComConsumptionConfigurationVariable.DefaultValue) switch
            {
                8 => BrilaTor.Enums.eConnectorLogical.Consumption1,
                9 => BrilaTor.Enums.eConnectorLogical.Consumption2,
                10 => BrilaTor.Enums.eConnectorLogical.Consumption3,
                11 => BrilaTor.Enums.eConnectorLogical.Consumption4,
                12 => BrilaTor.Enums.eConnectorLogical.Consumption5,
                13 => BrilaTor.Enums.eConnectorLogical.Consumption6,
                14 => BrilaTor.Enums.eConnectorLogical.Consumption7,
                15 => BrilaTor.Enums.eConnectorLogical.Consumption8,
                16 => BrilaTor.Enums.eConnectorLogical.Consumption9,
                17 => BrilaTor.Enums.eConnectorLogical.Consumption10,
                18 => BrilaTor.Enums.eConnectorLogical.Consumption11,
                19 => BrilaTor.Enums.eConnectorLogical.Consumption12,
                _ => null
            };
            set
            {
                // Switches the settings bits to RailCom mode before the source is written. Even an
                // unrecognised value therefore first passes through this mode and raises its
                // notifications.
                IsServo4ValueByRailComConsumptionEnabled = true;
                // Each recognised consumption is tested with Equals in turn and stored as its raw
                // code, the reverse of the getter's table; for example, Consumption12 is written
                // as 19.
                if (eConnectorLogical.Consumption1.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 8;
                else if (eConnectorLogical.Consumption2.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 9;
                else if (eConnectorLogical.Consumption3.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 10;
                else if (eConnectorLogical.Consumption4.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 11;
                else if (eConnectorLogical.Consumption5.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 12;
                else if (eConnectorLogical.Consumption6.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 13;
                else if (eConnectorLogical.Consumption7.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 14;
                else if (eConnectorLogical.Consumption8.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 15;
                else if (eConnectorLogical.Consumption9.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 16;
                else if (eConnectorLogical.Consumption10.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 17;
                else if (eConnectorLogical.Consumption11.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 18;
                else if (eConnectorLogical.Consumption12.Equals(value))
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 19;
                else
                {
                    // Assigning false here only raises notifications, so the settings bits keep
                    // what the first line of this setter wrote. The source code is then reset to
                    // 0, which the getter reads back as null.
                    IsServo4ValueByRailComConsumptionEnabled = false;
                    Servo4ValueByRailComConsumptionConfigurationVariable.Value = 0;
                }
                OnPropertyChanged("Servo4ValueByRailComConsumption");
            }
        }
        public virtual ConfigurationVariable[] Servo4ValueByRailComConsumptionCv => new ConfigurationVariable[1] { new ConfigurationVariable(Servo4ValueByRailComConsumptionConfigurationVariable, true) };
        public virtual bool HasServo4ValueByDccAnalogChannel { get; }
        public virtual bool IsServo4ValueByDccAnalogChannelEnabled
        {
            // True whenever bit 1 of the settings CV is set, independent of bit 0.
            get => ((Servo4SettingsConfigurationVariable.Value ?? Servo4SettingsConfigurationVariable.DefaultValue) & 0b00_0000_10) > 0;
            set
            {
                // Clears the low two bits, then sets bit 1, so 5 (0b101) becomes (5 & 0xFC) | 2 =
                // 6. Assigning false writes nothing and only notifies.
                if (value)
                    Servo4SettingsConfigurationVariable.Value = (byte)(((Servo4SettingsConfigurationVariable.Value ?? Servo4SettingsConfigurationVariable.DefaultValue) & 0b11111100) | 0b00_0000_10);
                OnPropertyChanged("IsServo4ValueByConnectorStateEnabled");
                OnPropertyChanged("IsServo4ValueByRailComConsumptionEnabled");
                OnPropertyChanged("IsServo4ValueByDccAnalogChannelEnabled");
                OnPropertyChanged("Servo4ValueByDccAnalogChannel");
            }
        }
        // The analog channel CV sits at servo4CvBase itself, offset 0, and is read and written as
        // a plain byte with no translation.
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4ValueByDccAnalogChannelConfigurationVariable
        {
            get
            {
                if (servo4ValueByDccAnalogChannelConfigurationVariable == null)
                    servo4ValueByDccAnalogChannelConfigurationVariable = Decoder.GetConfigurationVariable(
                        0,
                        0,
                        servo4CvBase,
                        BrilaTor.Enums.eConfigurationVariableType.Byte8,
                        "Servosteuerung, Servo 4 Analogkanal DCC-Direktsteuerungn",
                        "",
                        0);
                return servo4ValueByDccAnalogChannelConfigurationVariable;
            }
        }
        public virtual ConfigurationVariable[] IsServo4ValueByDccAnalogChannelEnabledCv { get; }
        public virtual byte Servo4ValueByDccAnalogChannel
        {
            get => Servo4ValueByDccAnalogChannelConfigurationVariable.Value ?? Servo4ValueByDccAnalogChannelConfigurationVariable.DefaultValue;
            // Stores the byte as given and notifies. Unlike the RailCom source setter, it does not
            // switch the settings bits to DCC analog mode.
            set
            {
                Servo4ValueByDccAnalogChannelConfigurationVariable.Value = value;
                OnPropertyChanged("Servo4ValueByDccAnalogChannel");
            }
        }
        public virtual ConfigurationVariable[] Servo4ValueByDccAnalogChannelCv => new ConfigurationVariable[1] { new ConfigurationVariable(Servo4ValueByDccAnalogChannelConfigurationVariable, true) };

        // Position 2 CV at servo4CvBase + 4, the counterpart of position 1; its description ties
        // it to the function key being on.
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4PositionBConfigurationVariable
        {
            get
            {
                if (servo4PositionBConfigurationVariable == null)
                    servo4PositionBConfigurationVariable = Decoder.GetConfigurationVariable(
                        0,
                        0,
                        (ushort)(servo4CvBase + 4),
                        BrilaTor.Enums.eConfigurationVariableType.Byte8,
                        "Servosteuerung, Servo 4 Stellung 2",
                        "Funktionstaste ein",
                        5);
                return servo4PositionBConfigurationVariable;
            }
        }
        public byte Servo4PositionB
        {
            // When Value is null this getter returns the literal 5, not the CV's DefaultValue.
            get => Servo4PositionBConfigurationVariable.Value ?? 5;
            set => Servo4PositionBConfigurationVariable.Value = value;
        }
        public ConfigurationVariable[] Servo4PositionBCv => new ConfigurationVariable[1] { new ConfigurationVariable(Servo4PositionBConfigurationVariable, true) };
        public uint Servo4PositionBMaximum => 255u;

        // Speed CV at servo4CvBase + 2; its description gives the unit as 100 ms steps.
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4SpeedConfigurationVariable
        {
            get
            {
                if (servo4SpeedConfigurationVariable == null)
                    servo4SpeedConfigurationVariable = Decoder.GetConfigurationVariable(
                        0,
                        0,
                        (ushort)(servo4CvBase + 2),
                        BrilaTor.Enums.eConfigurationVariableType.Byte8,
                        "Servosteuerung, Servo 4 Umlaufzeit",
                        "In 100ms Schritten",
                        5);
                return servo4SpeedConfigurationVariable;
            }
        }
        public byte Servo4Speed
        {
            // When Value is null the literal 5 is returned. With Servo4SpeedMultiplier of 0.1, a
            // raw 5 scales to 0.5 and the maximum 255 to 25.5, which in 100 ms steps is 0.5 s and
            // 25.5 s.
            get => Servo4SpeedConfigurationVariable.Value ?? 5;
            set => Servo4SpeedConfigurationVariable.Value = value;
        }
        public ConfigurationVariable[] Servo4SpeedCv => new ConfigurationVariable[1] { new ConfigurationVariable(Servo4SpeedConfigurationVariable, true) };
        public uint Servo4SpeedMaximum => 255u;
        public double Servo4SpeedMultiplier => 0.1;
        
        // Unlike the other servo 4 CVs, this one is at the fixed address 0xdf rather than an
        // offset from servo4CvBase, and it is typed BinaryArray.
        public BrilaTor.Models.Decoders.ConfigurationVariable IsServo4PositionsSwappedConfigurationVariable
        {
            get
            {
                if (isServo4PositionsSwappedConfigurationVariable == null)
                    isServo4PositionsSwappedConfigurationVariable = Decoder.GetConfigurationVariable(
                        0,
                        0,
                        0xdf,
                        BrilaTor.Enums.eConfigurationVariableType.BinaryArray,
                        "Servo4 Konfiguration",
                        "Servorichtung ",
                        0);
                return isServo4PositionsSwappedConfigurationVariable;
            }
        }
        public virtual bool IsServo4PositionsSwapped
        {
            // Compares the whole CV value, so only exactly 1 reads as swapped; 2 or 3 read as
            // false.
            get => (IsServo4PositionsSwappedConfigurationVariable.Value ?? IsServo4PositionsSwappedConfigurationVariable.DefaultValue) == 1;
            // Writes the whole byte as 1 or 0, replacing anything else stored in it, and raises no
            // change notification.
            set => IsServo4PositionsSwappedConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }
        public virtual ConfigurationVariable[] IsServo4PositionsSwappedCv => new ConfigurationVariable[1] { new ConfigurationVariable(IsServo4PositionsSwappedConfigurationVariable, true) };

        // Same lookup and exchange as Servo3MappedToConnector: a connector is marked with the
        // value 51 in its effect A CV, and Servo4MappedToConnectorCv is refreshed on each read or
        // write.
        public virtual eConnectorName Servo4MappedToConnector
        {
            get
            {
                Servo4MappedToConnectorCv = null;
                foreach (IConnector iConnector in GetConnectors())
                {
                    if (iConnector is DrateViaDecoderXP5_1.DrateViaDecoderXP5_1Connector decoderConnector)
                    {
                        if (decoderConnector.EffectAConfigurationVariable.Value == 51)
                        {
                            Servo4MappedToConnectorCv = new ConfigurationVariable[1] { new ConfigurationVariable(decoderConnector.EffectAConfigurationVariable, true) };
                            return decoderConnector.Name;
                        }
                    }
                }
                return BrilaTor.Enums.eConnectorPhysical.None;
            }
            set
            {
                if (Servo4MappedToConnector != value)
                {
                    IConnector[] iConnectors = GetConnectors();
                    Servo4MappedToConnectorCv = null;
                    for (int i = 0; i < iConnectors.Length; i++)
                    {
                        if (iConnectors[i] is DrateViaDecoderXP5_1.DrateViaDecoderXP5_1Connector decoderConnector)
                        {
                            if (decoderConnector.Name == value)
                            {
                                decoderConnector.EffectAConfigurationVariable.Value = 51;
                                Servo4MappedToConnectorCv = new ConfigurationVariable[1] { new ConfigurationVariable(decoderConnector.EffectAConfigurationVariable, true) };
                            }
                            else if (decoderConnector.EffectAConfigurationVariable.Value == 51)
                                decoderConnector.EffectAConfigurationVariable.Value = 0;
                        }
                    }
                }
            }
        }
        public virtual ConfigurationVariable[] Servo4MappedToConnectorCv { get; private set; }

        // Same 12 choices as for servo 3, rebuilt on every call.
        public virtual BrilaTor.Enums.eConnectorName[] Servo4PossibleMappedToConnector => new eConnectorName[] {
                        BrilaTor.Enums.eConnectorPhysical.None,
                        BrilaTor.Enums.eConnectorPhysical.AUX0_FRONT,
                        BrilaTor.Enums.eConnectorPhysical.AUX0_REAR,
                        BrilaTor.Enums.eConnectorPhysical.AUX1,
                        BrilaTor.Enums.eConnectorPhysical.AUX2,
                        BrilaTor.Enums.eConnectorPhysical.AUX3,
                        BrilaTor.Enums.eConnectorPhysical.AUX4,
                        BrilaTor.Enums.eConnectorPhysical.AUX5,
                        BrilaTor.Enums.eConnectorPhysical.AUX6,
                        BrilaTor.Enums.eConnectorPhysical.AUX7,
                        BrilaTor.Enums.eConnectorPhysical.AUX8,
                        BrilaTor.Enums.eConnectorPhysical.AUX9
                    };

        public virtual bool HasServo4MappedToFunctionKey { get; }
        public virtual IFunctionKey Servo4MappedToFunctionKey
        {
            // As for servo 3, the key is not kept: reads return null and assignments only notify.
            get => null;
            set => OnPropertyChanged("Servo4MappedToFunctionKey");
        }
        public virtual ConfigurationVariable[] Servo4MappedToFunctionKeyCv { get; }
        
        // Servo 5 position 1 CV at servo5CvBase + 3. Its getter falls back to DefaultValue, as
        // servo 4 position 1 does.
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo5PositionAConfigurationVariable
        {
            get
            {
                if (servo5PositionAConfigurationVariable == null)
                    servo5PositionAConfigurationVariable = Decoder.GetConfigurationVariable(
                        0,
                        0,
                        (ushort)(servo5CvBase + 3),
                        BrilaTor.Enums.eConfigurationVariableType.Byte8,
                        "Servosteuerung, Servo 5a Stellung 1",
                        "Funktionstaste aus",
                        5);
                return servo5PositionAConfigurationVariable;
            }
        }
        public byte Servo5PositionA
        {
            get => Servo5PositionAConfigurationVariable.Value ?? Servo5PositionAConfigurationVariable.DefaultValue;
            set => Servo5PositionAConfigurationVariable.Value = value;
        }
        public ConfigurationVariable[] Servo5PositionACv => new ConfigurationVariable[1] { new ConfigurationVariable(Servo5PositionAConfigurationVariable, true) };
        public uint Servo5PositionAMaximum => 255u;

        // Servo 5 settings CV at servo5CvBase + 5, with the same low-two-bit mode encoding as
        // servo 4.
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo5SettingsConfigurationVariable
        {
            get
            {
                if (servo5SettingsConfigurationVariable == null)
                    servo5SettingsConfigurationVariable = Decoder.GetConfigurationVariable(
                        0,
                        0,
                        (ushort)(servo5CvBase + 5),
                        BrilaTor.Enums.eConfigurationVariableType.Byte8,
                        "Servosteuerung, Servo 5a Konfiguration",
                        "",
                        0);
                return servo5SettingsConfigurationVariable;
            }
        }
        public virtual bool HasServo5ValueByConnectorState { get; }
        // Same rules as the servo 4 connector-state flag: 00 in bits 1..0 reads true, and
        // assigning true clears those bits while keeping the others. Assigning false only notifies
        // the three servo 5 mode flags.
        public virtual bool IsServo5ValueByConnectorStateEnabled
        {
            get => ((Servo5SettingsConfigurationVariable.Value ?? Servo5SettingsConfigurationVariable.DefaultValue) & 0x03) == 0b00;
            set
            {
                if (value)
                    Servo5SettingsConfigurationVariable.Value = (byte)((Servo5SettingsConfigurationVariable.Value ?? Servo5SettingsConfigurationVariable.DefaultValue) & 0b11111100);
                OnPropertyChanged("IsServo5ValueByConnectorStateEnabled");
                OnPropertyChanged("IsServo5ValueByRailComConsumptionEnabled");
                OnPropertyChanged("IsServo5ValueByDccAnalogChannelEnabled");
            }
        }
        public virtual ConfigurationVariable[] IsServo5ValueByConnectorStateEnabledCv { get; }
        public virtual bool HasServo5ValueByRailComConsumption { get; }
    }
}
