/*
 * Exposes a decoder's two servo outputs and its firebox flicker effect as typed properties backed
 * by configuration variables (CVs). Both servo connector properties read and write one shared
 * connector CV whose byte holds both assignments at once: 0x40 puts servo 1 on AUX6, 0x80 puts
 * servo 2 on AUX7, and bit 0 puts any servo without its AUX bit on its SUSI pin. Because of this,
 * each connector setter rewrites the whole byte and tries to keep the other servo's current
 * assignment. Servo 2's two positions and its speed come from CVs 163 to 165, each fetched once
 * and cached. Flicker rhythm, brightness and the always-bright switch are bit fields packed into
 * CV 182. The other servo sources (connector state, RailCom, DCC analog channel, function key)
 * report fixed values: false, null or zero.
 */
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.MotorControlTheory;
using System.ComponentModel;
using Xamarin.Forms;
using BrilaTor.Models.Decoders;
using BrilaTor.Enums;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder,
                                          IDirectCurrent,  IRailcom, IMfx, ISelectrix, IMM,
                                          IFunctionKeys, IFunctionKeyManipulation, IIntellimatic, 
                                          IABC, IDC, IConstantBrakingDistance, IShuntingTango, 
                                          IConnectors, IAdvancedConnectorSettings, 
                                          IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling, 
                                          ISmokeUnit, IServo1, IServo2, 
                                          IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, 
                                          IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, PriteDor.Interfaces.CommandStation.IDecoderDetail,
                                          IPowerManagement, INotifyPropertyChanged, ISimulation, IReset,
                                          IEngineSpeedRate2, IEngineSpeedRate3
    {
        /// <summary>
        /// Servo 1's connector is decoded from the shared connector byte, which also carries servo
        /// 2's connector, so this property and Servo2MappedToConnector must stay in step with the
        /// same encoding.
        /// </summary>
        public virtual BrilaTor.Enums.eConnectorName Servo1MappedToConnector
        {
            get
            {
                // A null CV value becomes 0xFF, which matches no case and so reads as None.
                // Decoding: 0x01 and 0x81 give SUSICLK; 0x40, 0x41 and 0xC0 give AUX6; 0x00, 0x80
                // and any other byte give None.
                switch (ServoConnectorConfigurationVariable.Value ?? 0xFF)
                {
                    case 0x01:
                    case 0x81:
                        {
                            return BrilaTor.Enums.eConnectorPhysical.SUSICLK;
                        }

                    case 0x40:
                    case 0x41:
                    case 0xC0:
                        {
                            return BrilaTor.Enums.eConnectorPhysical.AUX6;
                        }

                    default:
                        {
                            return BrilaTor.Enums.eConnectorPhysical.None;
                        }
                }
            }

            set
            {
                // From 0x80 (servo 2 on AUX7 only) this gives 0x81, so servo 2 stays on AUX7. Any
                // other start gives 0x01, which the servo 2 getter reads as SUSIDATA. For example,
                // 0xC0 becomes 0x01, which moves servo 2 from AUX7 to SUSIDATA.
                if (value == BrilaTor.Enums.eConnectorPhysical.SUSICLK)
                {
                    switch (ServoConnectorConfigurationVariable.Value ?? 0xFF)
                    {
                        case 0x80:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x81;
                                break;
                            }

                        default:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x01; // nur SUSICLK
                                break;
                            }
                    }
                }
                else if (value == BrilaTor.Enums.eConnectorPhysical.AUX6)
                {
                    // From 0x01 this gives 0x41, so servo 2 keeps SUSIDATA. From 0x80 it gives
                    // 0xC0, so servo 2 keeps AUX7. Any other start gives 0x40, where servo 2 reads
                    // as None. For example, 0x81 becomes 0x40, and servo 2 drops off AUX7.
                    switch (ServoConnectorConfigurationVariable.Value ?? 0xFF)
                    {
                        case 0x01:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x41;
                                break;
                            }

                        case 0x80:
                            {
                                ServoConnectorConfigurationVariable.Value = 0xC0; // 0x80 | 0x40
                                break;
                            }

                        default:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x40; // nur AUX6
                                break;
                            }
                    }
                }
                else
                {
                    // 0xC0 and 0x81 keep servo 2 (on AUX7, as 0x80). Every other value, including
                    // 0x01 and 0x41, is written as 0x00, so servo 2 ends up unassigned as
                    // well.
                    switch (ServoConnectorConfigurationVariable.Value ?? 0xFF)
                    {
                        case 0x81:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x80;
                                break;
                            }

                        case 0x40:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x00; // kein Servo
                                break;
                            }

                        case 0xC0:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x80;
                                break;
                            }

                        default:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x00; // kein Servo
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Points at the same shared CV as Servo2MappedToConnectorCv, so writing this CV changes
        /// both servos' connectors. A new array and wrapper are built on each read.
        /// </summary>
        public virtual ConfigurationVariable[] Servo1MappedToConnectorCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(ServoConnectorConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// These are exactly the three values the getter can return, so every choice offered here
        /// round-trips through the setter.
        /// </summary>
        public virtual BrilaTor.Enums.eConnectorName[] Servo1PossibleMappedToConnector
        {
            get
            {
                return new BrilaTor.Enums.eConnectorName[] 
                { 
                    BrilaTor.Enums.eConnectorPhysical.None, 
                    BrilaTor.Enums.eConnectorPhysical.SUSICLK, 
                    BrilaTor.Enums.eConnectorPhysical.AUX6 
                };
            }
        }

        /// <summary>
        /// No function key mapping exists for servo 1: the key and its CV list both read as null.
        /// </summary>
        public virtual bool HasServo1MappedToFunctionKey
        {
            get
            {
                return false;
            }
        }

        public virtual PriteDor.Interfaces.Project.IFunctionKey Servo1MappedToFunctionKey
        {
            get
            {
                return null;
            }

            set
            {
                value = null;
            }
        }

        public virtual ConfigurationVariable[] Servo1MappedToFunctionKeyCv
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Get-only auto-property with no initializer in this file. Its value is whatever the type
        /// default or a constructor assignment leaves.
        /// </summary>
        public virtual bool HasServo1ValueByConnectorState
        {
            get;
        }

        /// <summary>
        /// The setter stores nothing. It only raises the change notification, and the getter stays
        /// false whatever value was assigned.
        /// </summary>
        public virtual bool IsServo1ValueByConnectorStateEnabled
        {
            get
            {
                return false;
            }

            set
            {
                OnPropertyChanged("IsServo1ValueByConnectorStateEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo1ValueByConnectorStateEnabledCv
        {
            get;
        }

        public virtual bool HasServo1ValueByRailComConsumption
        {
            get;
        }

        /// <summary>
        /// Same pattern as the connector-state switch: any assignment only raises the notification,
        /// and the getter stays false.
        /// </summary>
        public virtual bool IsServo1ValueByRailComConsumptionEnabled
        {
            get
            {
                return false;
            }

            set
            {
                OnPropertyChanged("IsServo1ValueByRailComConsumptionEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo1ValueByRailComConsumptionEnabledCv
        {
            get;
        }

        /// <summary>
        /// Always reads as null. Assigning a value only raises the notification.
        /// </summary>
        public virtual BrilaTor.Enums.eConnectorLogical Servo1ValueByRailComConsumption
        {
            get
            {
                return null;
            }

            set
            {
                OnPropertyChanged("Servo1ValueByRailComConsumption");
            }
        }

        public virtual ConfigurationVariable[] Servo1ValueByRailComConsumptionCv
        {
            get;
        }

        public virtual bool HasServo1ValueByDccAnalogChannel
        {
            get;
        }

        /// <summary>
        /// Reads as false whatever is assigned. The setter only notifies listeners.
        /// </summary>
        public virtual bool IsServo1ValueByDccAnalogChannelEnabled
        {
            get
            {
                return false;
            }

            set
            {
                OnPropertyChanged("IsServo1ValueByDccAnalogChannelEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo1ValueByDccAnalogChannelEnabledCv
        {
            get;
        }

        /// <summary>
        /// Always reads 0. The assigned channel is discarded after the change notification.
        /// </summary>
        public virtual byte Servo1ValueByDccAnalogChannel
        {
            get
            {
                return 0;
            }

            set
            {
                OnPropertyChanged("Servo1ValueByDccAnalogChannel");
            }
        }

        public virtual ConfigurationVariable[] Servo1ValueByDccAnalogChannelCv
        {
            get;
        }

        /// <summary>
        /// Servo 2 counts as present when the decoder model has either the AUX7 connector feature
        /// or SUSI-as-servo, which matches the two non-None choices in
        /// Servo2PossibleMappedToConnector.
        /// </summary>
        public virtual bool HasServo2
        {
            get
            {
                return (Decoder.Model.HasFeatureConnectorA7 || Decoder.Model.HasFeatureSusiAsServo);
            }
        }

        /// <summary>
        /// Fetches the CV for servo 2 position 1 (CV 163, full byte) on first access and caches it
        /// in the field. Every later read and write therefore goes through the same object.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2PositionAConfigurationVariable
        {
            get
            {
                if (servo2PositionAConfigurationVariable == null)
                {
                    servo2PositionAConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 163, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 Stellung 1", "Funktionstaste aus", 5);
                }

                return servo2PositionAConfigurationVariable;
            }
        }

        /// <summary>
        /// A CV without a value reads as 5, the same number passed as the last argument when the CV
        /// was fetched. A fresh, unread CV therefore shows 5 rather than 0.
        /// </summary>
        public byte Servo2PositionA
        {
            get
            {
                return Servo2PositionAConfigurationVariable.Value ?? 5;
            }

            set
            {
                Servo2PositionAConfigurationVariable.Value = value;
            }
        }

        /// <summary>
        /// Wraps the cached CV in a new ConfigurationVariable on each call, so callers get a fresh
        /// one-element array every time.
        /// </summary>
        public ConfigurationVariable[] Servo2PositionACv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(Servo2PositionAConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// 255 is the full range of the single byte CV 163, so no value of type byte can exceed it.
        /// </summary>
        public uint Servo2PositionAMaximum
        {
            get
            {
                return 255;
            }
        }

        /// <summary>
        /// Same lazy fetch-and-cache as position A, but for CV 163's neighbour CV 164, the position
        /// the CV text ties to the function key being on.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2PositionBConfigurationVariable
        {
            get
            {
                if (servo2PositionBConfigurationVariable == null)
                {
                    servo2PositionBConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 164, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 Stellung 2", "Funktionstaste ein", 5);
                }

                return servo2PositionBConfigurationVariable;
            }
        }

        /// <summary>
        /// Falls back to 5 when CV 164 has no value yet, as position A does for CV 163.
        /// </summary>
        public byte Servo2PositionB
        {
            get
            {
                return Servo2PositionBConfigurationVariable.Value ?? 5;
            }

            set
            {
                Servo2PositionBConfigurationVariable.Value = value;
            }
        }

        public ConfigurationVariable[] Servo2PositionBCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(Servo2PositionBConfigurationVariable, true) };
            }
        }

        public uint Servo2PositionBMaximum
        {
            get
            {
                return 255;
            }
        }

        /// <summary>
        /// Servo 2 travel time lives in CV 165 as a raw byte. It is cached after the first fetch,
        /// like the position CVs.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2SpeedConfigurationVariable
        {
            get
            {
                if (servo2SpeedConfigurationVariable == null)
                {
                    servo2SpeedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 165, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 Umlaufzeit", "In 100ms Schritten", 5);
                }

                return servo2SpeedConfigurationVariable;
            }
        }

        /// <summary>
        /// Returns the raw step count, not seconds. Use Servo2SpeedMultiplier to scale it for
        /// display.
        /// </summary>
        public byte Servo2Speed
        {
            get
            {
                return Servo2SpeedConfigurationVariable.Value ?? 5;
            }

            set
            {
                Servo2SpeedConfigurationVariable.Value = value;
            }
        }

        public ConfigurationVariable[] Servo2SpeedCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(Servo2SpeedConfigurationVariable, true) };
            }
        }

        public uint Servo2SpeedMaximum
        {
            get
            {
                return 255;
            }
        }

        /// <summary>
        /// Scales the raw speed byte for display. For example, the fallback 5 gives 5 × 0.1 = 0.5,
        /// and the maximum 255 gives 25.5.
        /// </summary>
        public double Servo2SpeedMultiplier
        {
            get
            {
                return 0.1;
            }
        }

        public virtual bool HasServo2PositionsSwapped
        {
            get;
        }

        /// <summary>
        /// Always reads false. The setter only raises the change notification, so a swap cannot be
        /// stored through this property.
        /// </summary>
        public virtual bool IsServo2PositionsSwapped
        {
            get
            {
                return false;
            }

            set
            {
                OnPropertyChanged("IsServo2PositionsSwapped");
            }
        }

        public virtual ConfigurationVariable[] IsServo2PositionsSwappedCv
        {
            get;
        }

        /// <summary>
        /// Always true here, so servo 2's connector can always be chosen, regardless of what
        /// HasServo2 reports.
        /// </summary>
        public virtual bool HasServo2MappedToConnector
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Decodes servo 2 from the same byte as servo 1. 0x01 and 0x41 give SUSIDATA; 0x80, 0x81
        /// and 0xC0 give AUX7; 0x00, 0x40, any other byte, and null (read as 0xFF) give None.
        /// </summary>
        public virtual BrilaTor.Enums.eConnectorName Servo2MappedToConnector
        {
            get
            {
                switch (ServoConnectorConfigurationVariable.Value ?? 0xFF)
                {
                    case 0x01:
                    case 0x41:
                        {
                            return BrilaTor.Enums.eConnectorPhysical.SUSIDATA;
                        }

                    case 0x80:
                    case 0x81:
                    case 0xC0:
                        {
                            return BrilaTor.Enums.eConnectorPhysical.AUX7;
                        }

                    default:
                        {
                            return BrilaTor.Enums.eConnectorPhysical.None;
                        }
                }
            }

            set
            {
                // From 0x40 this gives 0x41, so servo 1 stays on AUX6. Any other start gives 0x01,
                // which the servo 1 getter reads as SUSICLK. For example, 0x80 becomes 0x01, and
                // 0xC0 also becomes 0x01, moving servo 1 from AUX6 to SUSICLK.
                if (value == BrilaTor.Enums.eConnectorPhysical.SUSIDATA)
                {
                    switch (ServoConnectorConfigurationVariable.Value ?? 0xFF)
                    {
                        case 0x40:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x41;
                                break;
                            }

                        default:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x01; // nur SUSIDATA
                                break;
                            }
                    }
                }
                else if (value == BrilaTor.Enums.eConnectorPhysical.AUX7)
                {
                    // From 0x01 this gives 0x81, so servo 1 keeps SUSICLK. From 0x40 it gives
                    // 0xC0, so servo 1 keeps AUX6. Any other start gives 0x80, where servo 1 reads
                    // as None. For example, 0x41 becomes 0x80.
                    switch (ServoConnectorConfigurationVariable.Value ?? 0xFF)
                    {
                        case 0x01:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x81;
                                break;
                            }

                        case 0x40:
                            {
                                ServoConnectorConfigurationVariable.Value = 0xC0; // 0x40 | 0x80
                                break;
                            }

                        default:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x80; // nur AUX7
                                break;
                            }
                    }
                }
                else
                {
                    // 0xC0 and 0x41 keep servo 1 (on AUX6, as 0x40). Every other value, including
                    // 0x01 and 0x81, is written as 0x00, so servo 1 is cleared as well.
                    switch (ServoConnectorConfigurationVariable.Value ?? 0xFF)
                    {
                        case 0x41:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x40;
                                break;
                            }

                        case 0x80:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x00; // kein Servo
                                break;
                            }

                        case 0xC0:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x40;
                                break;
                            }

                        default:
                            {
                                ServoConnectorConfigurationVariable.Value = 0x00; // kein Servo
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// This is the same shared CV returned by Servo1MappedToConnectorCv, wrapped anew on each
        /// read.
        /// </summary>
        public virtual ConfigurationVariable[] Servo2MappedToConnectorCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(ServoConnectorConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// Matches the three values the servo 2 getter can return, so every offered choice
        /// round-trips.
        /// </summary>
        public virtual BrilaTor.Enums.eConnectorName[] Servo2PossibleMappedToConnector
        {
            get
            {
                return new BrilaTor.Enums.eConnectorName[] 
                { 
                    BrilaTor.Enums.eConnectorPhysical.None, 
                    BrilaTor.Enums.eConnectorPhysical.SUSIDATA, 
                    BrilaTor.Enums.eConnectorPhysical.AUX7 
                };
            }
        }

        /// <summary>
        /// As for servo 1, there is no function key mapping: the key and its CV list read as null.
        /// </summary>
        public virtual bool HasServo2MappedToFunctionKey
        {
            get
            {
                return false;
            }
        }

        public virtual PriteDor.Interfaces.Project.IFunctionKey Servo2MappedToFunctionKey
        {
            get
            {
                return null;
            }

            set
            {
                value = null;
            }
        }

        public virtual ConfigurationVariable[] Servo2MappedToFunctionKeyCv
        {
            get
            {
                return null;
            }
        }

        public virtual bool HasServo2ValueByConnectorState
        {
            get;
        }

        /// <summary>
        /// Always false. The setter only raises the notification.
        /// </summary>
        public virtual bool IsServo2ValueByConnectorStateEnabled
        {
            get
            {
                return false;
            }

            set
            {
                OnPropertyChanged("IsServo2ValueByConnectorStateEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo2ValueByConnectorStateEnabledCv
        {
            get;
        }

        public virtual bool HasServo2ValueByRailComConsumption
        {
            get;
        }

        /// <summary>
        /// Constant false. Assignments only notify listeners.
        /// </summary>
        public virtual bool IsServo2ValueByRailComConsumptionEnabled
        {
            get
            {
                return false;
            }

            set
            {
                OnPropertyChanged("IsServo2ValueByRailComConsumptionEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo2ValueByRailComConsumptionEnabledCv
        {
            get;
        }

        /// <summary>
        /// Always null. The assigned connector is not kept.
        /// </summary>
        public virtual BrilaTor.Enums.eConnectorLogical Servo2ValueByRailComConsumption
        {
            get
            {
                return null;
            }

            set
            {
                OnPropertyChanged("Servo2ValueByRailComConsumption");
            }
        }

        public virtual ConfigurationVariable[] Servo2ValueByRailComConsumptionCv
        {
            get;
        }

        public virtual bool HasServo2ValueByDccAnalogChannel
        {
            get;
        }

        /// <summary>
        /// Reads false regardless of assignment.
        /// </summary>
        public virtual bool IsServo2ValueByDccAnalogChannelEnabled
        {
            get
            {
                return false;
            }

            set
            {
                OnPropertyChanged("IsServo2ValueByDccAnalogChannelEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo2ValueByDccAnalogChannelEnabledCv
        {
            get;
        }

        /// <summary>
        /// Always 0. The assigned channel is discarded after the notification.
        /// </summary>
        public virtual byte Servo2ValueByDccAnalogChannel
        {
            get
            {
                return 0;
            }

            set
            {
                OnPropertyChanged("Servo2ValueByDccAnalogChannel");
            }
        }

        public virtual ConfigurationVariable[] Servo2ValueByDccAnalogChannelCv
        {
            get;
        }

        /// <summary>
        /// The flicker effect is always reported as available, so its rhythm and brightness fields
        /// below are always offered.
        /// </summary>
        public bool HasFireboxesFlicker
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The rhythm is bits 0–3 of CV 182, read as four separate one-bit CVs and reassembled with
        /// bit n shifted left by n. A bit with no value counts as 0. For example, bits 0 and 2 set
        /// and bits 1 and 3 clear give 1 | 4 = 5.
        /// </summary>
        public byte FireboxesFlickerRhythm
        {
            get
            {
                return (byte)(
                    0x00
                    | (Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit0, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 1").Value ?? 0)
                    | ((Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit1, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 2").Value ?? 0) << 1)
                    | ((Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit2, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 3").Value ?? 0) << 2)
                    | ((Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit3, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 4").Value ?? 0) << 3)
                );
            }

            // Splits the value back into four bits, writing bit n of the value to bit n of CV 182.
            // For example, 13 (binary 1101) writes 1, 0, 1, 1 to bits 0 to 3. Bits 4 and up of the
            // value are not written, so 20 stores as 4.
            set
            {
                Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit0, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 1").Value = (byte)(value & 0x01);
                Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit1, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 2").Value = (byte)((value >> 1) & 0x01);
                Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit2, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 3").Value = (byte)((value >> 2) & 0x01);
                Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit3, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 4").Value = (byte)((value >> 3) & 0x01);
            }
        }

        /// <summary>
        /// Lists the four bit CVs in bit order 0 to 3, the same CVs the getter and setter use.
        /// </summary>
        public ConfigurationVariable[] FireboxesFlickerRhythmCv
        {
            get
            {
                return new ConfigurationVariable[] 
                { 
                    new ConfigurationVariable(Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit0, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 1"), true),
                    new ConfigurationVariable(Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit1, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 2"), true),
                    new ConfigurationVariable(Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit2, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 3"), true),
                    new ConfigurationVariable(Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit3, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 4"), true)
                };
            }
        }

        /// <summary>
        /// Four bits allow 0 to 15, matching the largest value the getter can build.
        /// </summary>
        public uint FireboxesFlickerRhythmMaximum
        {
            get
            {
                return 15;
            }
        }

        /// <summary>
        /// Brightness is bits 4–6 of CV 182, shifted down so that bit 4 becomes bit 0. The result
        /// lies in 0–7. For example, bits 4 and 6 set give 1 | 4 = 5.
        /// </summary>
        public byte FireboxesFlickerBrightness
        {
            get
            {
                return (byte)(
                    0x00
                    | (Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit4, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 1").Value ?? 0)
                    | ((Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit5, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 2").Value ?? 0) << 1)
                    | ((Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit6, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 3").Value ?? 0) << 2)
                );
            }

            // Writes the low three bits of the value to bits 4, 5 and 6 of CV 182. Higher bits of
            // the value are dropped, so 9 stores as 1.
            set
            {
                Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit4, "Feuerbüchsenflackern, Flackereinstellungen", "Helligkeit 1").Value = (byte)(value & 0x01);
                Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit5, "Feuerbüchsenflackern, Flackereinstellungen", "Helligkeit 2").Value = (byte)((value >> 1) & 0x01);
                Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit6, "Feuerbüchsenflackern, Flackereinstellungen", "Helligkeit 3").Value = (byte)((value >> 2) & 0x01);
            }
        }

        /// <summary>
        /// Lists bits 4 to 6 of CV 182 in the same order the getter combines them.
        /// </summary>
        public ConfigurationVariable[] FireboxesFlickerBrightnessCv
        {
            get
            {
                return new ConfigurationVariable[] 
                { 
                    new ConfigurationVariable(Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit4, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 1"), true),
                    new ConfigurationVariable(Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit5, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 2"), true),
                    new ConfigurationVariable(Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit6, "Feuerbüchsenflackern, Flackereinstellungen", "Flackerrythmus 3"), true)
                };
            }
        }

        /// <summary>
        /// Three bits give at most 7, the value with bits 4 to 6 all set.
        /// </summary>
        public uint FireboxesFlickerBrightnessMaximum
        {
            get
            {
                return 7;
            }
        }

        /// <summary>
        /// Scales the 0–7 level so that the top level reaches about 100: 7 × 14.286 = 100.002, and
        /// 1 gives 14.286.
        /// </summary>
        public double FireboxesFlickerBrightnessMultiplier
        {
            get
            {
                return 14.286;
            }
        }

        /// <summary>
        /// The always-bright switch is bit 7 of CV 182, the one bit of that CV not used by rhythm
        /// or brightness. It is fetched once and cached in the field.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsFireboxesFlickerMaxBrightnessConfigurationVariable
        {
            get
            {
                if (isFireboxesFlickerMaxBrightnessConfigurationVariable == null)
                {
                    isFireboxesFlickerMaxBrightnessConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 182, BrilaTor.Enums.eConfigurationVariableType.Bit7, "Feuerbüchsenflackern", "Ausgang immer hell", 10);
                }

                return isFireboxesFlickerMaxBrightnessConfigurationVariable;
            }
        }

        /// <summary>
        /// Only a stored 1 reads as true. An unread CV (null) or any other value reads as false.
        /// </summary>
        public bool IsFireboxesFlickerMaxBrightness
        {
            get
            {
                return IsFireboxesFlickerMaxBrightnessConfigurationVariable.Value == 1;
            }

            set
            {
                // Writes 1 or 0 into bit 7 only, leaving rhythm and brightness in bits 0 to 6 to
                // their own properties.
                IsFireboxesFlickerMaxBrightnessConfigurationVariable.Value = (byte)(value ? 1 : 0);
            }
        }

        /// <summary>
        /// One-element array wrapping the cached bit 7 CV, built anew on each read.
        /// </summary>
        public ConfigurationVariable[] IsFireboxesFlickerMaxBrightnessCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(IsFireboxesFlickerMaxBrightnessConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// Reported as always available for this decoder, with no model check.
        /// </summary>
        public virtual bool HasEnergySavingLampEffect
        {
            get
            {
                return true;
            }
        }
    }
}
