using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using System.Collections.ObjectModel;

namespace BrilaTor.Models.Decoders
{
    /// <summary>
    /// A decoder whose model is not (yet) known: only the NMRA CVs and the default functions.
    /// </summary>
    public class UnknowDecoder : iDecoder
    {
        public UnknowDecoder(iCar car, ConfigurationVariable[] configurationVariables = null) : base(car, configurationVariables)
        {
        }

        public UnknowDecoder(iAccessory accessory, ConfigurationVariable[] configurationVariables = null) : base(accessory, configurationVariables)
        {
        }
    }

    /// <summary>
    /// A SUSI sound module whose model is not (yet) known: only the NMRA SUSI CVs.
    /// </summary>
    public class UnknowSusiDecoder : iDecoder, ISusi
    {
        public UnknowSusiDecoder(iCar car) : base(car)
        {
            SusiConfigurationVariables = new ObservableCollection<ConfigurationVariableSusi>();
            InitializeInitNmraSusiConfigurationVariables(this);
        }

        public byte SusiSlave { get; set; }

        public eDrateViaProgrammerSusiPowerDevice? SusiDevice { get; set; }

        public ObservableCollection<ConfigurationVariableSusi> SusiConfigurationVariables { get; }

        public bool HasSusiConfigurationVariable(byte bank, ushort index)
        {
            foreach (var cv in SusiConfigurationVariables)
            {
                if (cv.Bank == bank && cv.Index == index)
                    return true;
            }
            return false;
        }

        public ConfigurationVariableSusi GetSusiConfigurationVariable(byte bank, ushort index, string name = null, string description = null, byte defaultValue = 0)
        {
            foreach (var cv in SusiConfigurationVariables)
            {
                if (cv.Bank == bank && cv.Index == index)
                    return cv;
            }
            var newCv = new ConfigurationVariableSusi(this, bank, index, name ?? string.Format("CV {0}, {1}", bank, index), description ?? string.Empty, defaultValue);
            SusiConfigurationVariables.Add(newCv);
            return newCv;
        }
    }
}
