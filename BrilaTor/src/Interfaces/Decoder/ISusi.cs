/*
 * Extends IDecoder for SUSI devices. It adds a slave number, a separate collection of SUSI
 * configuration variables, and storage methods keyed by a cv1021 byte plus index instead of
 * IDecoder's cv31/cv32 pair. SusiDevice is nullable, so it can hold no power device at all.
 */
using BrilaTor.Enums;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;

namespace BrilaTor.Interfaces.Decoder
{
    public interface ISusi : IDecoder, INotifyPropertyChanged, IHasDecoderConnector
    {
        byte SusiSlave { get; set; }

        ObservableCollection<ConfigurationVariableSusi> SusiConfigurationVariables { get; }

        bool HasSusiConfigurationVariable(byte bank, ushort index);
        ConfigurationVariableSusi GetSusiConfigurationVariable(byte bank, ushort index,
                                                                string name = null, string description = null, byte defaultValue = 0);

        /// <summary>
        /// These overloads sit beside IDecoder's three-key versions; the compiler picks one by
        /// argument count.
        /// </summary>
        ConfigurationVariableValue GetConfigurationVariableStorage(byte cv1021, ushort index);

        void LoadConfigurationVariableStorage(byte cv1021,
                                                ushort index, ConfigurationVariableValue value);

        void SaveConfigurationVariableStorage(byte cv1021, ushort index, byte? value);

        void SetConfigurationVariableStorage(byte cv1021, ushort index, byte value);

        eDrateViaProgrammerSusiPowerDevice? SusiDevice { get; set; }
    }
}
