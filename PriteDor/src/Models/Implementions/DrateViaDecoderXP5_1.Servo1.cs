/*
 * Translates servo 1 and servo 2 settings between typed properties and the raw bytes of decoder
 * configuration variables (CVs). Each CV property creates its CV once through
 * Decoder.GetConfigurationVariable, caches it in a backing field, and returns that instance on
 * every later read. Value properties read Value, falling back to DefaultValue or a literal when it
 * is null, and write Value directly. Bits 0 and 1 of a servo's settings CV choose where its
 * position comes from, so each enable setter clears both bits before setting its own and then
 * notifies every sibling flag. Connector mapping works by writing 50 into a connector's EffectA
 * CV.
 */
using System;
using System.ComponentModel;
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

using PriteDor.ViewModels;

using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder,
        IBaseControlTheory, IControlTheoryXP5_1,
        IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi,
        IExtendedBlinkGenerators, ISoundDucking, INotifyPropertyChanged, ISoundNoiseGate,
        IFirmware, IReset,
        IDC, IABC, IHLU, IConstantBrakingDistance,
        IEngineSpeedRate2, IEngineSpeedRate3,
        ICoupling, IEnergySavingLamp, INeonLight, IFade,
        IServo1, IServo2, IServo3, IServo4, IServo5, IServo6,
        IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4,
        IAutoOff, IShuntingTango, IWatchdog, IPowerManagement,
        ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing,
        IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
                        #region Properties


        /// <summary>
        /// Maps the servo 1 consumption CV to a logical consumption connector. The setter goes
        /// through the enable flag first, so the settings CV selects this source before the code
        /// byte is written.
        /// </summary>
        public virtual eConnectorLogical Servo1ValueByRailComConsumption
        {
            get
            {
                // Codes 0x08 to 0x13 map in order to Consumption1 to Consumption12, so code = 0x08
                // + n − 1; for example 0x0C gives Consumption5. Any other byte, including the 0
                // the setter writes for "none", reads back as null.
                switch (Servo1ValueByRailComConsumptionConfigurationVariable.Value ?? Servo1ValueByRailComConsumptionConfigurationVariable.DefaultValue)
                {
                    case 0x08: return eConnectorLogical.Consumption1;
                    case 0x09: return eConnectorLogical.Consumption2;
                    case 0x0A: return eConnectorLogical.Consumption3;
                    case 0x0B: return eConnectorLogical.Consumption4;
                    case 0x0C: return eConnectorLogical.Consumption5;
                    case 0x0D: return eConnectorLogical.Consumption6;
                    case 0x0E: return eConnectorLogical.Consumption7;
                    case 0x0F: return eConnectorLogical.Consumption8;
                    case 0x10: return eConnectorLogical.Consumption9;
                    case 0x11: return eConnectorLogical.Consumption10;
                    case 0x12: return eConnectorLogical.Consumption11;
                    case 0x13: return eConnectorLogical.Consumption12;
                    default: return null;
                }
            }
            set
            {
                // Switching the source comes before the code byte is written. The null and
                // unmatched branches below then assign false again.
                IsServo1ValueByRailComConsumptionEnabled = true;

                // A null value means no consumption channel is chosen. Writing 0 keeps the getter
                // returning null, because 0 is outside 0x08 to 0x13.
                if (value is null)
                {
                    IsServo1ValueByRailComConsumptionEnabled = false;
                    // Value not used
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x0;
                }
                else if (value.Equals(eConnectorLogical.Consumption1))
                {
                    // Consumption1 is stored as 0x08, and each following channel adds one.
                    // Consumption12 therefore becomes 0x13, which matches the getter's table
                    // exactly.
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x08;
                }
                else if (value.Equals(eConnectorLogical.Consumption2))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x09;
                }
                else if (value.Equals(eConnectorLogical.Consumption3))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x0A;
                }
                else if (value.Equals(eConnectorLogical.Consumption4))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x0B;
                }
                else if (value.Equals(eConnectorLogical.Consumption5))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x0C;
                }
                else if (value.Equals(eConnectorLogical.Consumption6))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x0D;
                }
                else if (value.Equals(eConnectorLogical.Consumption7))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x0E;
                }
                else if (value.Equals(eConnectorLogical.Consumption8))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x0F;
                }
                else if (value.Equals(eConnectorLogical.Consumption9))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x10;
                }
                else if (value.Equals(eConnectorLogical.Consumption10))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x11;
                }
                else if (value.Equals(eConnectorLogical.Consumption11))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x12;
                }
                else if (value.Equals(eConnectorLogical.Consumption12))
                {
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x13;
                }
                else
                {
                    // The comparison uses Equals, so any eConnectorLogical instance other than the
                    // twelve consumption values ends up here. It is stored as 0, the same as null.
                    IsServo1ValueByRailComConsumptionEnabled = false;
                    // Value not used
                    Servo1ValueByRailComConsumptionConfigurationVariable.Value = 0x0;
                }


                OnPropertyChanged(nameof(Servo1ValueByRailComConsumption));
            }
        }


        /// <summary>
        /// A new one-element array is built on every read. The CV it wraps is the cached instance
        /// from the CV property.
        /// </summary>
        public virtual ConfigurationVariable[] Servo1ValueByRailComConsumptionCv
        {
            get
            {
                
                return new ConfigurationVariable[] { new ConfigurationVariable(Servo1ValueByRailComConsumptionConfigurationVariable, true) };
            }
        }


        /// <summary>
        /// Returns true if this equipment has the ValueByDccAnalogChannel feature
        /// </summary>
        public virtual bool HasServo1ValueByDccAnalogChannel
        {
            get { return true; }
        }


        public virtual bool IsServo1ValueByDccAnalogChannelEnabled


        {
            get
            {
                // Tests bit 1 of the settings CV. For example, 0x06 & 0x02 = 2, which reads as
                // enabled, and 0x05 & 0x02 = 0, which does not.
                return ((Servo1SettingsConfigurationVariable.Value ?? Servo1SettingsConfigurationVariable.DefaultValue) & 0x02) > 0;
            }
            set
            {
                // Passing false leaves the CV untouched. The source only changes when another
                // source is enabled.
                if (value)
                {
                    // Clears bits 0 and 1, keeps the upper bits, then sets bit 1; for example 0x07
                    // becomes 0x06 (0x07 & 0xFC = 0x04, then | 0x02 = 0x06). Because both bits are
                    // cleared first, this also turns off the consumption source.
                    Servo1SettingsConfigurationVariable.Value = (byte)((Servo1SettingsConfigurationVariable.Value ?? Servo1SettingsConfigurationVariable.DefaultValue) & 0xFC | 0x02);
                }

                // All three source flags read the same two bits, so each of them may have changed
                // and bound views must re-read them.
                OnPropertyChanged(nameof(IsServo1ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo1ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo1ValueByDccAnalogChannelEnabled));
                // The channel value is notified along with the flags, so a view showing it next to
                // the flag refreshes as well.
                OnPropertyChanged(nameof(Servo1ValueByDccAnalogChannel));
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo1ValueByDccAnalogChannelConfigurationVariable
        {
            get
            {
                if (servo1ValueByDccAnalogChannelConfigurationVariable is null)
                {
                    // Created on first access for CV 200 and kept in the backing field. Every
                    // later read returns the same instance instead of asking the decoder again.
                    servo1ValueByDccAnalogChannelConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 200, eConfigurationVariableType.Byte8, "Servosteuerung, Servo 1 Analogkanal DCC-Direktsteuerungn", "", 0);
                }
                return servo1ValueByDccAnalogChannelConfigurationVariable;
            }
        }


        /// <summary>
        /// Returns the configuration variable(s) of this feature
        /// </summary>
        public virtual ConfigurationVariable[] IsServo1ValueByDccAnalogChannelEnabledCv
        {
            get;
        }


        /// <summary>
        /// Return the value of the feature
        /// </summary>
        public virtual byte Servo1ValueByDccAnalogChannel
        {
            get
            {
                // Uses DefaultValue while Value is null, so callers always get a byte.
                return Servo1ValueByDccAnalogChannelConfigurationVariable.Value ?? Servo1ValueByDccAnalogChannelConfigurationVariable.DefaultValue;
            }
            set
            {
                // The raw byte is stored as given. No clamping to a channel range takes place
                // here.
                Servo1ValueByDccAnalogChannelConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(Servo1ValueByDccAnalogChannel));
            }
        }


        /// <summary>
        /// Return the configuration variable(s) of the value
        /// </summary>
        public virtual ConfigurationVariable[] Servo1ValueByDccAnalogChannelCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(Servo1ValueByDccAnalogChannelConfigurationVariable, true) };
            }
        }


        public BrilaTor.Models.Decoders.ConfigurationVariable Servo1PositionBConfigurationVariable
        {
            get
            {
                if (servo1PositionBConfigurationVariable is null)
                {
                    // Created once for CV 204, then reused.
                    servo1PositionBConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 204, eConfigurationVariableType.Byte8, "Servosteuerung, Servo 1 Stellung 2", "Funktionstaste ein", 5);
                }
                return servo1PositionBConfigurationVariable;
            }
        }


        public byte Servo1PositionB
        {
            get
            {
                // Falls back to the literal 5 rather than to the CV's DefaultValue.
                return Servo1PositionBConfigurationVariable.Value ?? 5;
            }
            set
            {
                Servo1PositionBConfigurationVariable.Value = value;
            }
        }


        public ConfigurationVariable[] Servo1PositionBCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(Servo1PositionBConfigurationVariable, true) };
            }

        }

        /// <summary>
        /// Position B is stored in a single byte, so 255 is the full range.
        /// </summary>
        public uint Servo1PositionBMaximum
        {
            get
            {
                return 255;
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo1SpeedConfigurationVariable
        {
            get
            {
                if (servo1SpeedConfigurationVariable is null)
                {
                    // Created once for CV 202. The description gives the unit as steps of 100 ms.
                    servo1SpeedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 202, eConfigurationVariableType.Byte8, "Servosteuerung, Servo 1 Umlaufzeit", "In 100ms Schritten", 5);
                }
                return servo1SpeedConfigurationVariable;
            }
        }

        public byte Servo1Speed
        {
            get
            {
                // Falls back to the literal 5 when Value is null.
                return Servo1SpeedConfigurationVariable.Value ?? 5;
            }
            set
            {
                Servo1SpeedConfigurationVariable.Value = value;
            }
        }

        public ConfigurationVariable[] Servo1SpeedCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(Servo1SpeedConfigurationVariable, true) };
            }

        }

        public uint Servo1SpeedMaximum
        {
            get
            {
                return 255;
            }
        }

        /// <summary>
        /// Converts the raw step count into a display value: raw 5 × 0.1 = 0.5 and raw 25 × 0.1 =
        /// 2.5. Following the CV's 100 ms step description, these read as seconds.
        /// </summary>
        public double Servo1SpeedMultiplier
        {
            get
            {
                return 0.1;
            }
        }


        public BrilaTor.Models.Decoders.ConfigurationVariable IsServo1PositionsSwappedConfigurationVariable
        {
            get
            {
                if (isServo1PositionsSwappedConfigurationVariable is null)
                {
                    // Created once for CV 205 as a Bool-typed CV.
                    isServo1PositionsSwappedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 205, eConfigurationVariableType.Bool, "Servo1 Konfiguration", "Servorichtung ", 0);
                }
                return isServo1PositionsSwappedConfigurationVariable;
            }
        }

        public virtual bool IsServo1PositionsSwapped
        {
            get
            {
                // Only a stored value of exactly 1 counts as swapped. Any other byte, such as 2,
                // reads as false.
                return (IsServo1PositionsSwappedConfigurationVariable.Value ?? IsServo1PositionsSwappedConfigurationVariable.DefaultValue) == 1;
            }
            set
            {
                // Writes 1 or 0, the only two values the getter distinguishes.
                IsServo1PositionsSwappedConfigurationVariable.Value = (byte)(value ? 1 : 0);
            }
        }


        public virtual ConfigurationVariable[] IsServo1PositionsSwappedCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(IsServo1PositionsSwappedConfigurationVariable, true) };
            }
        }


        public virtual eConnectorName Servo1MappedToConnector
        {
            get
            {
                // Reading this getter also refreshes Servo1MappedToConnectorCv as a side effect.
                // The CV list is cleared first so it stays null unless a mapped connector is
                // found.
                Servo1MappedToConnectorCv = null;

                // In SUSI mode the servo always reports SUSICLK, and the connector scan is
                // skipped.
                if (UseSusiConnectorsAsServos)
                {
                    return eConnectorPhysical.SUSICLK;
                }

                // The first connector whose EffectA CV holds 50 wins. Connectors of other types
                // are skipped by the pattern match.
                foreach (IConnector connector in GetConnectors())
                {
                    if (connector is DrateViaDecoderXP5_1Connector decoderConnector
                        && decoderConnector.EffectAConfigurationVariable.Value == 50)
                    {
                        // Records which connector's EffectA CV holds the mapping, so callers can
                        // reach that exact CV.
                        Servo1MappedToConnectorCv = new ConfigurationVariable[] { new ConfigurationVariable(decoderConnector.EffectAConfigurationVariable, true) };
                        return decoderConnector.Name;
                    }
                }

                // No connector holds 50, so the servo is reported as unmapped.
                return eConnectorPhysical.None;
            }
            set
            {
                // Reading the current mapping here also refreshes the CV list. The comparison is
                // by reference, so value must be the same connector-name instance the connectors
                // expose, or the loop runs even when nothing changed.
                if (!ReferenceEquals(Servo1MappedToConnector, value))
                {
                    // The connectors are fetched once and walked in a single pass that both sets
                    // the new mapping and clears old ones.
                    IConnector[] connectors = GetConnectors();
                    Servo1MappedToConnectorCv = null;

                    foreach (IConnector connector in connectors)
                    {
                        if (connector is DrateViaDecoderXP5_1Connector decoderConnector
                            && ReferenceEquals(decoderConnector.Name, value))
                        {
                            // Writing 50 into EffectA is what marks this connector as driving
                            // servo 1, and it is the same value the getter looks for.
                            decoderConnector.EffectAConfigurationVariable.Value = 50;
                            Servo1MappedToConnectorCv = new ConfigurationVariable[] { new ConfigurationVariable(decoderConnector.EffectAConfigurationVariable, true) };
                        }
                        else if (connector is DrateViaDecoderXP5_1Connector otherConnector
                            && otherConnector.EffectAConfigurationVariable.Value == 50)
                        {
                            // Any other connector still holding 50 goes back to its default, so
                            // the getter's first-match scan finds only the new connector. Passing
                            // None resets such connectors unless a connector carries that name.
                            otherConnector.EffectAConfigurationVariable.Value = otherConnector.EffectAConfigurationVariable.DefaultValue;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Only the mapping getter and setter assign this list. Read Servo1MappedToConnector first
        /// to get a current value.
        /// </summary>
        public virtual ConfigurationVariable[] Servo1MappedToConnectorCv
        {
            get;
            private set;
        }


        public virtual eConnectorName[] Servo1PossibleMappedToConnector
        {
            get
            {
                // In SUSI mode the single offered choice matches what the getter reports.
                if (UseSusiConnectorsAsServos)
                {
                    return new eConnectorName[] { eConnectorPhysical.SUSICLK };
                }

                // Offers 12 choices, and the first, None, lets the user unmap the servo. The rest
                // are the AUX connectors the setter can find by name.
                return new eConnectorName[]
                {
                    eConnectorPhysical.None,
                    eConnectorPhysical.AUX0_FRONT,
                    eConnectorPhysical.AUX0_REAR,
                    eConnectorPhysical.AUX1,
                    eConnectorPhysical.AUX2,
                    eConnectorPhysical.AUX3,
                    eConnectorPhysical.AUX4,
                    eConnectorPhysical.AUX5,
                    eConnectorPhysical.AUX6,
                    eConnectorPhysical.AUX7,
                    eConnectorPhysical.AUX8,
                    eConnectorPhysical.AUX9
                };
            }
        }


        public virtual bool HasServo1MappedToFunctionKey
        {
            get;
        }


        public virtual IFunctionKey Servo1MappedToFunctionKey
        {
            get
            {
                return null;
            }
            set
            {
                OnPropertyChanged(nameof(Servo1MappedToFunctionKey));
            }
        }


        public virtual ConfigurationVariable[] Servo1MappedToFunctionKeyCv
        {
            get;
        }


        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2PositionAConfigurationVariable
        {
            get
            {
                if (servo2PositionAConfigurationVariable is null)
                {
                    // The servo 2 CVs sit at offsets from servo2CvBase: +1 for the consumption
                    // value, +3 for position A and +5 for settings. Each is created once and
                    // cached.
                    servo2PositionAConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo2CvBase + 3), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 Stellung 1", "Funktionstaste aus", 5);
                }
                return servo2PositionAConfigurationVariable;
            }
        }

        public byte Servo2PositionA
        {
            get
            {
                // Unlike Servo1PositionB, this falls back to the CV's DefaultValue rather than to
                // a literal.
                return Servo2PositionAConfigurationVariable.Value ?? Servo2PositionAConfigurationVariable.DefaultValue;


            }
            set
            {
                Servo2PositionAConfigurationVariable.Value = value;
            }
        }

        public ConfigurationVariable[] Servo2PositionACv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(Servo2PositionAConfigurationVariable, true) };
            }

        }

        /// <summary>
        /// Position A is stored in a single byte, so 255 is the full range.
        /// </summary>
        public uint Servo2PositionAMaximum
        {
            get
            {
                return 255;
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2SettingsConfigurationVariable
        {
            get
            {
                if (servo2SettingsConfigurationVariable is null)
                {
                    // This settings CV holds the two source-selection bits that the flags below
                    // read and write.
                    servo2SettingsConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo2CvBase + 5), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 Konfiguration", string.Empty, 0);
                }
                return servo2SettingsConfigurationVariable;
            }
        }


        public virtual bool HasServo2ValueByConnectorState
        {
            get { return true; }
        }

        public virtual bool IsServo2ValueByConnectorStateEnabled
        {
            get
            {
                // Both low bits clear means the position follows connector state. For example,
                // 0x04 & 0x03 = 0 reads as true, and 0x05 reads as false.
                return ((Servo2SettingsConfigurationVariable.Value ?? Servo2SettingsConfigurationVariable.DefaultValue) & 0x03) == 0;
            }
            set
            {
                if (value)
                {
                    // Value not used
                    Servo2SettingsConfigurationVariable.Value = (byte)((Servo2SettingsConfigurationVariable.Value ?? Servo2SettingsConfigurationVariable.DefaultValue) & 0xFC);
                }

                // All three flags come from the same two bits, so all three are notified.
                OnPropertyChanged(nameof(IsServo2ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo2ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo2ValueByDccAnalogChannelEnabled));
            }
        }


        public virtual ConfigurationVariable[] IsServo2ValueByConnectorStateEnabledCv
        {
            get;
        }



        /// <summary>
        /// Returns true if this equipment has the ValueByRailComConsumption feature
        /// </summary>
        public virtual bool HasServo2ValueByRailComConsumption
        {
            get { return true; }
        }


        public virtual bool IsServo2ValueByRailComConsumptionEnabled
        {
            get
            {
                // Bit 0 selects consumption. For example, 0x05 & 0x01 = 1 reads as enabled.
                return ((Servo2SettingsConfigurationVariable.Value ?? Servo2SettingsConfigurationVariable.DefaultValue) & 0x01) > 0;
            }
            set
            {
                if (value)
                {
                    // Clears both source bits, then sets bit 0; for example 0x06 becomes 0x05.
                    // Because bit 1 is cleared, this also turns off the analog-channel source.
                    Servo2SettingsConfigurationVariable.Value = (byte)((Servo2SettingsConfigurationVariable.Value ?? Servo2SettingsConfigurationVariable.DefaultValue) & 0xFC | 0x01);
                }

                OnPropertyChanged(nameof(IsServo2ValueByConnectorStateEnabled));
                OnPropertyChanged(nameof(IsServo2ValueByRailComConsumptionEnabled));
                OnPropertyChanged(nameof(IsServo2ValueByDccAnalogChannelEnabled));
                // The value is notified too, because its meaning depends on this source being
                // active.
                OnPropertyChanged(nameof(Servo2ValueByRailComConsumption));
            }
        }


        public virtual ConfigurationVariable[] IsServo2ValueByRailComConsumptionEnabledCv
        {
            get;
        }


        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2ValueByRailComConsumptionConfigurationVariable
        {
            get
            {
                if (servo2ValueByRailComConsumptionConfigurationVariable is null)
                {
                    // Created once at servo2CvBase + 1.
                    servo2ValueByRailComConsumptionConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, (ushort)(servo2CvBase + 1), eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 DV für absolute Position", "", 0);
                }
                return servo2ValueByRailComConsumptionConfigurationVariable;
            }
        }

        public virtual eConnectorLogical Servo2ValueByRailComConsumption
        {
            get
            {
                // Uses the same table as servo 1: 0x08 + n − 1 is Consumption n, so 0x13 gives
                // Consumption12. Anything else, including 0, gives null.
                switch (Servo2ValueByRailComConsumptionConfigurationVariable.Value ?? Servo2ValueByRailComConsumptionConfigurationVariable.DefaultValue)
                {
                    case 0x08: return eConnectorLogical.Consumption1;
                    case 0x09: return eConnectorLogical.Consumption2;
                    case 0x0A: return eConnectorLogical.Consumption3;
                    case 0x0B: return eConnectorLogical.Consumption4;
                    case 0x0C: return eConnectorLogical.Consumption5;
                    case 0x0D: return eConnectorLogical.Consumption6;
                    case 0x0E: return eConnectorLogical.Consumption7;
                    case 0x0F: return eConnectorLogical.Consumption8;
                    case 0x10: return eConnectorLogical.Consumption9;
                    case 0x11: return eConnectorLogical.Consumption10;
                    case 0x12: return eConnectorLogical.Consumption11;
                    case 0x13: return eConnectorLogical.Consumption12;
                    default: return null;
                }
            }
            set
            {
                // Bits 0 and 1 of the settings CV become 01 before the code byte is written. The
                // null and unmatched branches then assign false, and that setter writes nothing
                // when it is given false.
                IsServo2ValueByRailComConsumptionEnabled = true;

                if (value is null)
                {
                    // Null stores 0, which the getter maps back to null.
                    IsServo2ValueByRailComConsumptionEnabled = false;
                    // Value not used
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x0;
                }
                else if (value.Equals(eConnectorLogical.Consumption1))
                {
                    // Consumption1 is stored as 0x08, and each following channel adds one, up to
                    // 0x13.
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x08;
                }
                else if (value.Equals(eConnectorLogical.Consumption2))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x09;
                }
                else if (value.Equals(eConnectorLogical.Consumption3))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x0A;
                }
                else if (value.Equals(eConnectorLogical.Consumption4))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x0B;
                }
                else if (value.Equals(eConnectorLogical.Consumption5))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x0C;
                }
                else if (value.Equals(eConnectorLogical.Consumption6))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x0D;
                }
                else if (value.Equals(eConnectorLogical.Consumption7))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x0E;
                }
                else if (value.Equals(eConnectorLogical.Consumption8))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x0F;
                }
                else if (value.Equals(eConnectorLogical.Consumption9))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x10;
                }
                else if (value.Equals(eConnectorLogical.Consumption10))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x11;
                }
                else if (value.Equals(eConnectorLogical.Consumption11))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x12;
                }
                else if (value.Equals(eConnectorLogical.Consumption12))
                {
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x13;
                }
                else
                {
                    // Any eConnectorLogical other than the twelve consumption values is handled
                    // like null.
                    IsServo2ValueByRailComConsumptionEnabled = false;

                    // Value not used
                    Servo2ValueByRailComConsumptionConfigurationVariable.Value = 0x0;
                }


                // Raised again after the code byte is stored, because the enable setter already
                // raised this notification before the byte was written.
                OnPropertyChanged(nameof(Servo2ValueByRailComConsumption));
            }
        }


        public virtual ConfigurationVariable[] Servo2ValueByRailComConsumptionCv
        {
            get
            {
                // A new one-element array is built on each read around the cached consumption CV.
                return new ConfigurationVariable[] { new ConfigurationVariable(Servo2ValueByRailComConsumptionConfigurationVariable, true) };
            }
        }


        /// <summary>
        /// Returns true if this equipment has the ValueByDccAnalogChannel feature
        /// </summary>
        public virtual bool HasServo2ValueByDccAnalogChannel
        {
            // Always true, so the analog-channel option is offered for servo 2 without checking
            // any CV.
            get { return true; }
        }
  

        #endregion Properties

    }

}
