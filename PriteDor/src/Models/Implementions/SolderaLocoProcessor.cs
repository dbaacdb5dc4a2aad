using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using BrilaTor.Enums;

using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// The loco processor of a locomotive board: its outputs LocoA1 to LocoA7, one function mapping
    /// per output (the key that switches it) and the function keys whose state it inverts. Like
    /// SolderaTrainBus it belongs to one decoder; nothing in the app detects the board, so it
    /// counts as present only after SetHasLocoProcessor(true).
    /// </summary>
    public class SolderaLocoProcessor : INotifyPropertyChanged
    {
        /// <summary>
        /// Key field value that means "no key", as for the train bus mappings.
        /// </summary>
        private const byte NoFunctionKey = 31;

        private static readonly eConnectorName[] Outputs = new eConnectorName[]
        {
            eConnectorPhysical.LocoA1, eConnectorPhysical.LocoA2, eConnectorPhysical.LocoA3, eConnectorPhysical.LocoA4,
            eConnectorPhysical.LocoA5, eConnectorPhysical.LocoA6, eConnectorPhysical.LocoA7,
        };

        private bool? hasLocoProcessor = null;
        private readonly Dictionary<eConnectorName, SolderaLocoProcessorFunctionMapping> functionMappings = new Dictionary<eConnectorName, SolderaLocoProcessorFunctionMapping>();

        public BaseDecoder Decoder { get; }

        public SolderaLocoProcessor(BaseDecoder decoder)
        {
            Decoder = decoder;
            foreach (var output in Outputs)
                functionMappings.Add(output, new SolderaLocoProcessorFunctionMapping(this, output));
            InvertedFunctionKeys.CollectionChanged += (sender, e) => OnPropertyChanged(nameof(InvertedFunctionKeys));
        }

        public bool HasLocoProcessor => hasLocoProcessor == true;

        public void SetHasLocoProcessor(bool? value)
        {
            hasLocoProcessor = value;
            OnPropertyChanged(nameof(HasLocoProcessor));
            OnPropertyChanged(nameof(HasInvertedFunctionKeys));
        }

        #region Inverted function keys

        public bool HasInvertedFunctionKeys => HasLocoProcessor;

        /// <summary>
        /// Function key with the state (on or off) at which the processor inverts its outputs.
        /// </summary>
        public ObservableCollection<KeyValuePair<IFunctionKey, bool>> InvertedFunctionKeys { get; } = new ObservableCollection<KeyValuePair<IFunctionKey, bool>>();

        public ConfigurationVariable[] InvertedFunctionKeysCv => new ConfigurationVariable[] { };

        #endregion

        #region Connectors and function mappings

        /// <summary>
        /// Output connectors of the processor, taken from the decoder's own connector list.
        /// </summary>
        public IConnector[] GetConnectors()
        {
            if (!HasLocoProcessor)
                return new IConnector[] { };

            return Decoder.GetConnectors().Where(c => Outputs.Contains(c.Name)).ToArray();
        }

        public IFunctionMapping[] GetFunctionMappings()
        {
            return functionMappings.Values.ToArray();
        }

        public IFunctionMapping GetFunctionMappingForConnector(eConnectorName connector)
        {
            foreach (var output in functionMappings.Keys)
                if (output.Equals(connector))
                    return functionMappings[output];
            return null;
        }

        #endregion

        #region Toggle function keys

        /// <summary>
        /// Swapping two keys moves the processor's mappings and inversions with them, so there is
        /// nothing to warn about.
        /// </summary>
        public string[] GetToggleFunctionKeyWarnings(IFunctionKey functionKey1, IFunctionKey functionKey2)
        {
            return new string[] { };
        }

        public void ToggleFunctionKey(IFunctionKey functionKey1, IFunctionKey functionKey2)
        {
            foreach (var mapping in functionMappings.Values)
            {
                for (int i = 0; i < mapping.Ons.Count; i++)
                {
                    if (mapping.Ons[i].Number == functionKey1.Number)
                        mapping.Ons[i] = functionKey2;
                    else if (mapping.Ons[i].Number == functionKey2.Number)
                        mapping.Ons[i] = functionKey1;
                }
                mapping.SetFunctionKeyConfigurationVariable();
            }

            for (int i = 0; i < InvertedFunctionKeys.Count; i++)
            {
                var item = InvertedFunctionKeys[i];
                if (item.Key.Number == functionKey1.Number)
                    InvertedFunctionKeys[i] = new KeyValuePair<IFunctionKey, bool>(functionKey2, item.Value);
                else if (item.Key.Number == functionKey2.Number)
                    InvertedFunctionKeys[i] = new KeyValuePair<IFunctionKey, bool>(functionKey1, item.Value);
            }
        }

        #endregion

        #region Reset

        public string[] ResetAvailableAdvancedSettings => HasLocoProcessor ? new string[] { "resetAdvancedCvLocoProcessor" } : new string[] { };

        public Task ResetBasicSettings()
        {
            foreach (var mapping in functionMappings.Values)
                mapping.Remove();
            InvertedFunctionKeys.Clear();
            return Task.CompletedTask;
        }

        public Task ResetAdvancedSettings(string[] options)
        {
            if (options != null && options.Contains("resetAdvancedCvLocoProcessor"))
                return ResetBasicSettings();
            return Task.CompletedTask;
        }

        #endregion

        /// <summary>
        /// Values to write to the processor, keyed like the decoder's own list (page above bit 23,
        /// CV number in the low 16 bits): one key field per output, in output order.
        /// </summary>
        public KeyValuePair<ulong, byte>[] GetConfigurationVariables()
        {
            if (!HasLocoProcessor)
                return new KeyValuePair<ulong, byte>[] { };

            return functionMappings.Values.Select((m, i) => new KeyValuePair<ulong, byte>((ulong)i, m.FunctionKeyValue)).ToArray();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Mapping of one processor output: the single key that switches it, optionally only in
        /// one direction.
        /// </summary>
        public class SolderaLocoProcessorFunctionMapping : IFunctionMapping
        {
            private string name = string.Empty;
            private eDirections? direction = null;

            public SolderaLocoProcessorFunctionMapping(SolderaLocoProcessor locoProcessor, eConnectorName connector)
            {
                LocoProcessor = locoProcessor;
                OutsPhysical.Add(connector);
            }

            public SolderaLocoProcessor LocoProcessor { get; }

            public IFunctionMappingOns Ons { get; } = new FunctionKeyList();
            public IFunctionMappingOffs Offs { get; } = new FunctionKeyList();
            public IFunctionMappingOutsPhysical OutsPhysical { get; } = new ConnectorList();
            public IFunctionMappingOutsLogical OutsLogical { get; } = new ConnectorList();
            public IFunctionMappingOutsSound OutsSound { get; } = new SoundslotList();

            /// <summary>
            /// Stored key field: the key number, or 31 for none.
            /// </summary>
            public byte FunctionKeyValue { get; private set; } = NoFunctionKey;

            public bool IsUsed => Ons.Count > 0;

            public int Index => OutsPhysical.Count > 0 ? OutsPhysical[0].InternalValue : 0;
            public string Name { get => name; set => SetProperty(ref name, value); }
            public bool CanRemove => false;
            public bool IsOnsMultiSelect => false;
            public IFunctionKey[] PossibleSwitchingFunctions => LocoProcessor.Decoder.GetFunctionKeys().Where(f => f.Number < NoFunctionKey).ToArray();
            public ConfigurationVariable[] OnsCv => null;
            public bool HasOffs => false;
            public ConfigurationVariable[] OffsCv => null;
            public bool HasShiftMode => false;
            public bool IsShiftMode { get => false; set { } }
            public ConfigurationVariable[] IsShiftModeCv => null;
            public bool HasDriving => false;
            public bool? Driving { get => null; set { } }
            public ConfigurationVariable[] DrivingCv => null;
            public bool HasDirection => true;
            public eDirections? Direction { get => direction; set => SetProperty(ref direction, value); }
            public ConfigurationVariable[] DirectionCv => null;
            public eConnectorName[] PossibleOutsPhysical => OutsPhysical.GetList();
            public eConnectorName[] PossibleOutsLogical => new eConnectorName[] { };
            public ISoundslot[] PossibleOutsSound => new ISoundslot[] { };
            public ConfigurationVariable[] OutsCv => null;
            public bool HasFunctionMappingInfo => false;
            public string FunctionMappingInfo => string.Empty;
            public byte OutSoundFlag { get => 0; set { } }
            public ConfigurationVariable[] OutSoundFlagCv => null;

            public int CompareTo(IFunctionMapping other)
            {
                return Index.CompareTo(other.Index);
            }

            public bool Remove()
            {
                Ons.Clear();
                Offs.Clear();
                Direction = null;
                return Truncate();
            }

            public bool Truncate()
            {
                SetFunctionKeyConfigurationVariable();
                return true;
            }

            public void SetFunctionKeyConfigurationVariable()
            {
                FunctionKeyValue = Ons.Count > 0 ? Ons[0].Number : NoFunctionKey;
                OnPropertyChanged(nameof(FunctionKeyValue));
            }

            protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;
                backingStore = value;
                OnPropertyChanged(propertyName);
                return true;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            private class FunctionKeyList : ObservableCollection<IFunctionKey>, IFunctionMappingOns, IFunctionMappingOffs
            {
                public byte[] GetList() => this.Select(f => f.Number).ToArray();
            }

            private class ConnectorList : ObservableCollection<eConnectorName>, IFunctionMappingOutsPhysical, IFunctionMappingOutsLogical
            {
                public eConnectorName[] GetList() => this.ToArray();
            }

            private class SoundslotList : ObservableCollection<ISoundslot>, IFunctionMappingOutsSound
            {
                public byte[] GetList() => this.Select(s => s.Id).ToArray();
            }
        }
    }
}
