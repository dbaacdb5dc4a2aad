using BrilaTor.Models.CommandStations.Esu;
using PriteDor.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using BrilaTor.EventArgs;
using Xamarin.Essentials;
using Newtonsoft.Json;
using System.Net.Http;

namespace PriteDor.ViewModels.Debugger
{
    /// <summary>
    /// View model for configuring a SmartBox over cable; the loading and CV commands do not do
    /// anything yet.
    /// </summary>
    public class DrateViaBoxConfigViewModel : BaseViewModel
    {


        public ObservableCollection<Group> ConfigurationVariableGroups { get; set; }
        public Command LoadItemsCommand { get; set; }
        public Command WriteCVsCommand { get; set; }
        public Command ReadCVsCommand { get; set; }
        public Command ExportCVsCommand { get; set; }
        public Command ImportCVsCommand { get; set; }
        /// <summary>
        /// These properties do not raise change notifications, so bound views do not see later
        /// changes to them.
        /// </summary>
        public bool ProgressBar1IsVisible { get; set; }
        public int ProgressBar1Max { get; set; }
        public double ProgressBar1Value { get; set; }

        /// <summary>
        /// Reference to DrateViaBox.
        /// </summary>
        public BrilaTor.Models.CommandStations.Esu.DrateViaBox DrateViaBox { get; private set; }

        /// <summary>
        /// Property for binding of the header entry fields
        /// </summary>
        private string cv31Entry = string.Empty;

        /// <summary>
        /// Property for binding of the header entry fields
        /// </summary>
        private string cv32Entry = string.Empty;

        /// <summary>
        /// Property for binding of the header entry fields (only for writing)
        /// </summary>
        private string cvIndex = string.Empty;

        /// <summary>
        /// Property for binding of the header entry fields (only for writing)
        /// </summary>
        private string cvValue = string.Empty;

        /// <summary>
        /// Constructor of the ViewModel for the SmartBox configuration
        /// </summary>
        /// <param name="drateViaBox"></param>
        public DrateViaBoxConfigViewModel(DrateViaBox drateViaBox)
        {
            // This constructor does not set Title, does not create ConfigurationVariableGroups and
            // does not create LoadItemsCommand.
            DrateViaBox = drateViaBox;
           
        }

        /// <summary>
        /// Property getter/setter for binding of the header entry fields
        /// </summary>
        public string Cv31Entry
        {
            get => cv31Entry;
            set => SetProperty(ref cv31Entry, value);
        }

        /// <summary>
        /// Property getter/setter for binding of the header entry fields
        /// </summary>
        public string Cv32Entry
        {
            get => cv32Entry;
            set => SetProperty(ref cv32Entry, value);
        }

        /// <summary>
        /// Property getter/setter for binding of the header entry fields (only for writing)
        /// </summary>
        public string CvIndex
        {
            get => cvIndex;
            set => SetProperty(ref cvIndex, value);
        }

        /// <summary>
        /// Property getter/setter for binding of the header entry fields (only for writing)
        /// </summary>
        public string CvValue
        {
            get => cvValue;
            set => SetProperty(ref cvValue, value);
        }

        /// <summary>
        /// This constructor leaves DrateViaBox null.
        /// </summary>
        public DrateViaBoxConfigViewModel()
        {
            Title = "Soldera SmartBox Konfiguration";
            ConfigurationVariableGroups = new ObservableCollection<Group>();
            LoadItemsCommand = new Command(() => ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// Load group entries.
        /// </summary>
        private void ExecuteLoadItemsCommand()
        {
            // This guard skips the call while IsBusy is set; nothing here ever clears IsBusy, so
            // only the first call gets past it.
            if (IsBusy)
                return;

            IsBusy = true;
        }
    }
}
