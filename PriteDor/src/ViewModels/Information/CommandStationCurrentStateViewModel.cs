/*
 * Adapts a command station's live state source into display strings and flags for a view. Change
 * notifications from the source are relayed only while the view model is loaded. Each getter reads
 * the source afresh, and readings the source marks as unavailable are replaced by a placeholder.
 */
namespace PriteDor.ViewModels.Information
{
    public class CommandStationCurrentStateViewModel : BaseViewModel
    {
        public CommandStationCurrentStateViewModel(PriteDor.Interfaces.CommandStation.ICurrentStateInformation currentStateInformation)
        {
            CurrentStateInformation = currentStateInformation;

            Title = BrilaTor.Translation.Translation.GetTranslation("title.currentStateInformation", false);
        }



        public PriteDor.Interfaces.CommandStation.ICurrentStateInformation CurrentStateInformation { get; private set; }

        public override bool IsLoaded
        {
            get => base.IsLoaded;
            // Each true adds one subscription to the source's PropertyChanged and each false
            // removes one, so loads and unloads must alternate for every change to be relayed
            // exactly once.
            set
            {
                if (value)
                    CurrentStateInformation.PropertyChanged += CurrentStateInformation_PropertyChanged;
                else
                    CurrentStateInformation.PropertyChanged -= CurrentStateInformation_PropertyChanged;

                base.IsLoaded = value;
            }
        }

        /// <summary>
        /// Passes the source's property name through unchanged, so this view model's properties
        /// must keep the same names as the source (e.g. CurrentState) to refresh; HasExtension and
        /// Extensions differ in name and are raised from their source names here.
        /// </summary>
        private void CurrentStateInformation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
            if (e.PropertyName == nameof(PriteDor.Interfaces.CommandStation.ICurrentStateInformation.HasConnectedExtension))
                OnPropertyChanged(nameof(HasExtension));
            else if (e.PropertyName == nameof(PriteDor.Interfaces.CommandStation.ICurrentStateInformation.ConnectedExtensionsList))
                OnPropertyChanged(nameof(Extensions));
        }

        public bool HasCurrentState => CurrentStateInformation.HasCurrentState;
        /// <summary>
        /// When the source has no state, this returns an empty string, while the numeric readings
        /// below return "-".
        /// </summary>
        public string CurrentState
        {
            get
            {
                if (CurrentStateInformation.HasCurrentState)
                {
                    return CurrentStateInformation.CurrentState;
                }
                return string.Empty;
            }
        }

        public bool HasCurrentOutputVoltage => CurrentStateInformation.HasCurrentOutputVoltage;
        public string CurrentOutputVoltage
        {
            get
            {
                if (CurrentStateInformation.HasCurrentOutputVoltage)
                {
                    // Formatted with two decimals in the current culture, so 15.6 gives "15.60 V".
                    // The current reading below uses one decimal, so 2.34 gives "2.3 A".
                    return $"{CurrentStateInformation.CurrentOutputVoltage:0.00} V";
                }
                return "-";
            }
        }

        public bool HasCurrentOutputCurrent => CurrentStateInformation.HasCurrentOutputCurrent;
        public string CurrentOutputCurrent
        {
            get
            {
                if (CurrentStateInformation.HasCurrentOutputCurrent)
                {
                    return $"{CurrentStateInformation.CurrentOutputCurrent:0.0} A";
                }
                return "-";
            }
        }

        public bool HasExtension => CurrentStateInformation.HasConnectedExtension;
        public string Extensions
        {
            get
            {
                // Tests the list's length rather than HasConnectedExtension. An empty array gives
                // "-". Otherwise the entries are joined with the platform's newline, one extension
                // per line.
                if (CurrentStateInformation.ConnectedExtensionsList.Length != 0)
                {
                    return string.Join(System.Environment.NewLine, CurrentStateInformation.ConnectedExtensionsList);
                }
                return "-";
            }
        }
    }
}
