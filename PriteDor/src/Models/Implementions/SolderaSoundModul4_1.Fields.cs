using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class SolderaSoundModul4_1
    {
        // Backing fields that the pieces of this class read and write but none of them declares.
        private SoftwareVersion availableFirmware;
        private BrilaTor.Models.DataStore.DecoderModel decoderModelDatabaseEntry;
        private bool fileSaveState = true;
        private ConfigurationVariableSusi firmwareSoundConfigurationVariable;
        private ConfigurationVariableSusi firmwareSoundSubConfigurationVariable;
        private string[] firmwareUpdateAvailable = new string[0];
        private bool? isFirmwareUpdateAvailable;
        private string projectName;
        private ConfigurationVariableSusi randomMaximumConfigurationVariable;
        private ConfigurationVariableSusi randomMinimumConfigurationVariable;
        private ConfigurationVariableSusi soundStageAlternativeProcessing1ConfigurationVariable;
        private string soundStageAlternativeProcessing1Information;
        private ConfigurationVariableSusi soundTriggerGainConfigurationVariable;
        private ConfigurationVariableSusi soundTriggerOffsetConfigurationVariable;
        private Soundslot[] soundslots;
        private bool storeChangesState = true;

        /// <summary>
        /// The library's SUSI sound module this project edits; every CV helper reads through it.
        /// </summary>
        public BrilaTor.Models.Decoders.DecoderModels.SolderaSoundModul4_1 DecoderInternal { get; private set; }

        /// <summary>
        /// The same object, seen through the library's decoder interface (IDecoder.Decoder).
        /// </summary>
        public BrilaTor.Interfaces.Decoder.IDecoder Decoder => DecoderInternal;

        /// <summary>
        /// Wraps the library model; ProjectFile.InitDecoder hands it in.
        /// </summary>
        public SolderaSoundModul4_1(BrilaTor.Models.Decoders.DecoderModels.SolderaSoundModul4_1 decoder)
        {
            DecoderInternal = decoder;
        }

        public event EventHandler<EventArgs> FileSaveStateChanged;
        public event EventHandler<EventArgs> StoreChangesStateChanged;

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
