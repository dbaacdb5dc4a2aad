/*
 * Defines what a decoder exposes to the rest of the program: address and name, configuration
 * variables (CVs), functions and their mappings, speed, serial number and change events. Through
 * INotifyPropertyChanged, implementers can report property changes to bindings, and through
 * IHasDecoderConnector every decoder also carries connectors. CVs are reached in two ways. The
 * ConfigurationVariable accessors take page, bank and index. The storage methods take the
 * cv31/cv32 pair plus index and work with ConfigurationVariableValue or plain byte values.
 */
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;

namespace BrilaTor.Interfaces.Decoder
{
    public interface IDecoder:INotifyPropertyChanged,IHasDecoderConnector
    {
        ushort Address { get; set; }

        bool AutomaticReadConfigurationVariable { get; set; }

        bool AutomaticWriteConfigurationVariable { get; set; }

        ObservableCollection<ConfigurationVariable> ConfigurationVariables { get; }

        string Name { get; }

        byte[] Manufacturer { get; }

        byte[] FirmwareVersion { get; }

        DecoderModel Model { get; }

        iAccessory Accessory { get; }
        iCar Car { get; }

        uint NumberOfSupportedFunctions { get; }
        ObservableCollection<Function> Functions { get; }

        ObservableCollection<FunctionMapping> FunctionMappings { get; }

        Speed Speed { get; }
        Speed CurrentSpeed { get; }

        void InitFunctions();

        bool IsSupportingRailcom { get; }

        bool IsSupportingSusiOverPom { get; }

        Function GetFunction(byte number);

        /// <summary>
        /// The type defaults to Byte8, so a check for a wider variable must pass its type
        /// explicitly.
        /// </summary>
        bool HasConfigurationVariable(byte page, byte bank, ushort index, eConfigurationVariableType type = eConfigurationVariableType.Byte8);
        /// <summary>
        /// Callers that omit the last three arguments pass null, null and 0 for name, description
        /// and defaultValue.
        /// </summary>
        ConfigurationVariable GetConfigurationVariable(byte page, byte bank, ushort index, 
                                                        eConfigurationVariableType type = eConfigurationVariableType.Byte8,
                                                            string name = null,string description = null, byte defaultValue = 0);

        ConfigurationVariableValue GetConfigurationVariableStorage(byte cv31, byte cv32, ushort index);
        void LoadConfigurationVariableStorage(byte cv31, byte cv32, 
                                                ushort index, ConfigurationVariableValue value);

        /// <summary>
        /// The value is a nullable byte, so the signature lets a caller save an absent value.
        /// </summary>
        void SaveConfigurationVariableStorage(byte cv31, byte cv32, ushort index, byte? value);

        void SetConfigurationVariableStorage(byte cv31, byte cv32, 
                                                        ushort index, byte value,
                                                        byte? factoryDefault = null);

        void ResetChangedConfigurationVariablesState();

        void ResetToBasicCvsToFactory();

        /// <summary>
        /// Serial is nullable and has no setter here; SetSerial is this interface's only way to
        /// assign it.
        /// </summary>
        uint? Serial { get; }
        void SetSerial(uint value);

        /// <summary>
        /// Both function events carry DecoderFunctionStateChangedEventArgs, so handlers can be
        /// shared between them.
        /// </summary>
        event EventHandler<DecoderFunctionStateChangedEventArgs> FunctionStateChanged;
        event EventHandler<DecoderFunctionStateChangedEventArgs> SetFunctionState;
        event EventHandler<ConfigurationVariableValueChangedEventArgs> ConfigurationVariableValueChanged;

        event EventHandler<ConnectorStateChangedEventArgs> ConnectorStateChanged;

        event EventHandler<DecoderSpeedChangedEventArgs> BeforeSpeedChanged;
        event EventHandler<DecoderSpeedChangedEventArgs> AfterSpeedChanged;
        event EventHandler<DecoderSpeedChangedEventArgs> LocomotiveSpeedChanged;
    }
}
