using BrilaTor.Interfaces.Decoder;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace BrilaTor.Models.Decoders
{
    /// <summary>
    /// A CV of a SUSI sound module, addressed by bank (CV 1021) and index (CV 900-1020). Its
    /// values live in the module's storage like those of ConfigurationVariable: a pending value
    /// until written, the value the module holds, and the default.
    /// </summary>
    public class ConfigurationVariableSusi : INotifyPropertyChanged
    {
        private byte defaultValue;
        private bool isValueChangedInSession;

        public ConfigurationVariableSusi(ISusi decoder, byte bank, ushort index, byte? value = null)
        {
            Decoder = decoder;
            Bank = bank;
            Index = index;
            Name = string.Format("CV {0}, {1}", bank, index);
            Description = string.Empty;
            if (value != null)
                Decoder.SetConfigurationVariableStorage(bank, index, value.Value);
        }

        public ConfigurationVariableSusi(ISusi decoder, byte bank, ushort index, string name, string hint = "", byte defaultValue = 0)
        {
            Decoder = decoder;
            Bank = bank;
            Index = index;
            Name = name;
            Description = hint;
            this.defaultValue = defaultValue;
        }

        public ISusi Decoder { get; }
        public byte Bank { get; }
        public ushort Index { get; }
        public string Name { get; }
        public string Description { get; set; }
        public string Hint => Description;

        public byte DefaultValue
        {
            get
            {
                var storage = Decoder.GetConfigurationVariableStorage(Bank, Index);
                return storage != null && storage.Default != 0 ? storage.Default : defaultValue;
            }
        }

        /// <summary>The pending value, else the module's value; read from the module when neither is known and reading is automatic.</summary>
        public byte? Value
        {
            get
            {
                var storage = Decoder.GetConfigurationVariableStorage(Bank, Index);
                if (storage.Temporary != null)
                    return storage.Temporary;
                if (storage.Decoder != null)
                    return storage.Decoder;
                if (Decoder.AutomaticReadConfigurationVariable)
                {
                    Helpers.AsyncHelpers.RunSync(async () => { return await Read(); });
                    return DecoderValue;
                }
                return null;
            }
            set
            {
                if (value == Value)
                    return;
                isValueChangedInSession = true;
                Decoder.SaveConfigurationVariableStorage(Bank, Index, value);
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(TemporaryValue));
                if (value != null && Decoder.AutomaticWriteConfigurationVariable)
                    Task.Run(async () => await Write());
            }
        }

        public byte? TemporaryValue => Decoder.GetConfigurationVariableStorage(Bank, Index).Temporary;

        public byte? DecoderValue => Decoder.GetConfigurationVariableStorage(Bank, Index).Decoder;

        public bool IsValueChanged => TemporaryValue != null;

        public bool IsWritten => TemporaryValue == null;

        public bool IsValueChangedInSession => isValueChangedInSession;

        public void ResetIsValueChangedInSession()
        {
            isValueChangedInSession = false;
        }

        /// <summary>Stores a value read from or confirmed by the module.</summary>
        public void SetValueFromRead(byte value)
        {
            Decoder.SetConfigurationVariableStorage(Bank, Index, value);
            OnPropertyChanged(nameof(Value));
            OnPropertyChanged(nameof(TemporaryValue));
        }

        public async Task<bool> Read()
        {
            try
            {
                if (Decoder.Car?.CommandStation != null)
                    return await Decoder.Car.CommandStation.ReadSusiCV(Decoder.Car, this);
            }
            catch (Exception) { }
            return false;
        }

        public async Task<bool> Write()
        {
            try
            {
                if (Decoder.Car?.CommandStation != null)
                    return await Decoder.Car.CommandStation.WriteSusiCV(Decoder.Car, this);
            }
            catch (Exception) { }
            return false;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
