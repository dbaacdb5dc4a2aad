using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;

using Xamarin.Forms;

using BrilaTor.Models.Cars;
using BrilaTor.Models.Cars.SolderaMeasureCar;
using BrilaTor.EventArgs;
using BrilaTor.Translation;

namespace PriteDor.ViewModels.Engine
{
    /// <summary>
    /// View model for calibrating a locomotive's speed with a SmartMeasure car; it keeps at most
    /// one connected car at a time and shows its speed in km/h and cm/s.
    /// </summary>
    public class CalibrateWithMeasureViewModel : BaseViewModel
    {
        #region Public Properties

        /// <summary>
        /// Currently selected and connected SmartMeasure car
        /// </summary>
        private SmartMeasureCar smartMeasureCar;

        /// <summary>
        /// CurrentObject
        /// </summary>
        public Object CurrentObject
        {
            get; private set;
        }

        /// <summary>
        /// Contains the log messages
        /// </summary>
        private string editorLog = string.Empty;

        /// <summary>
        /// ObservableCollection with SmartMeasure cars found during scanning
        /// </summary>
        public ObservableCollection<SmartMeasureCar> AvailableSmartMeasureCars { get; } = SmartMeasureCar.smartMeasureCars;

        /// <summary>
        /// Status of the step actions
        /// </summary>
        private string labelStatus = string.Empty;

        /// <summary>
        /// Max speed before stop
        /// </summary>
        private string entrySpeedMax = "120";

        /// <summary>
        /// Current step
        /// </summary>
        private string labelCurrentSpeedStep = string.Empty;

        /// <summary>
        /// Current speed by measure car in km/h
        /// </summary>
        private string labelCurrentSpeedKmh = string.Empty;

        /// <summary>
        /// Current speed by measure car in cm/s
        /// </summary>
        private string labelCurrentSpeedCms = string.Empty;

        /// <summary>
        /// Text of start / stop button
        /// </summary>
        private string buttonCalibrationText = "Einmessen starten";

        #endregion

        /// <summary>
        /// The constructor for this ViewModel. Typically Constructor used at navigation.
        /// </summary>
        public CalibrateWithMeasureViewModel(Object currentObject)
        {
            // CurrentObject is set once here and only read afterwards.
            CurrentObject = currentObject;

            // Handler of the vehicle search; the page registers it while it shows and removes it
            // when it leaves, so the view model of a page left behind handles no found car.
            SmartMeasureCarFound = (s, e) =>
            {
                // Both flags and the picker's list are raised together because they are computed
                // from the same shared collection.
                OnPropertyChanged("HasSmartMeasureCars");
                OnPropertyChanged("HasNoSmartMeasureCars");
                OnPropertyChanged(nameof(AvailableSmartMeasureCarsList));
                // Discovery stops as soon as the first car is found, so one scan adds one car at
                // most.
                SmartMeasureCar.DiscoverStop();
            };

            Title = Translation.GetTranslation("title.calibrateSpeedWithMeasureCar");
        }

        /// <summary>
        /// Handler of the vehicle search, for SmartMeasureCar.SmartMeasureCarFound
        /// </summary>
        public EventHandler<SmartMeasureCarFoundEventArgs> SmartMeasureCarFound { get; }

        /// <summary>
        /// Returns if no SmartMeasure car is connected.
        /// </summary>
        public bool IsNotConnected => this.smartMeasureCar == null;

        /// <summary>
        /// Setter/getter for editor log
        /// </summary>
        public string EditorLog
        {
            get => editorLog;
            set
            {
                // Writes are ignored until IsLoaded is true, so log text set before that point is
                // lost.
                if (IsLoaded)
                    SetProperty(ref editorLog, value);
            }
        }

        /// <summary>
        /// General property to see wheather you are connected to a SOLDERA
        /// SmartMeasure Car or not.
        /// </summary>
        public bool IsConnected => this.smartMeasureCar != null;

        //General properties
        /// <summary>
        /// Returns if there are some SOLDERA SmartMeasure Cars available which can be used.
        /// </summary>
        public bool HasSmartMeasureCars => AvailableSmartMeasureCars.Count > 0;
        /// <summary>
        /// Returns if there are no SOLDERA SmartMeasure Cars available which can be used.
        /// </summary>
        public bool HasNoSmartMeasureCars => AvailableSmartMeasureCars.Count == 0;

        /// <summary>
        /// General properties for SmartMeasureCars loaded in AvailableSmartMeasureCars
        /// Setter connect automatically to the selected car in the list.
        /// </summary>
        public SmartMeasureCar SmartMeasureCar
        {
            get => smartMeasureCar;
            set
            {
                // Connecting only happens while IsLoaded is true; before that the value is
                // dropped, but the connection flags are still raised below.
                if (IsLoaded)
                {
                    // The old car is unhooked and disconnected before the new one is stored, so
                    // the handler never runs for a car that is no longer selected.
                    if (smartMeasureCar != null)
                    {
                        smartMeasureCar.PropertyChanged -= SmartMeasureCar_PropertyChanged;
                        smartMeasureCar.Disconnect();
                    }
                    // Setting null disconnects the current car and leaves none connected.
                    smartMeasureCar = value;
                    if (smartMeasureCar != null)
                    {
                        smartMeasureCar.PropertyChanged += SmartMeasureCar_PropertyChanged;
                        smartMeasureCar.Connect();
                    }
                }
                // These are raised even when nothing changed, so the bound views always refresh.
                OnPropertyChanged("IsNotConnected");
                OnPropertyChanged("IsConnected");
            }
        }

        /// <summary>
        /// Handler, if properties are changed in SmartMeasureClass (not ObservableCollection).
        /// Here it is used to show the speed in terms km/h and cm/sec.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmartMeasureCar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Speed changes update the labels; every other property of the car is ignored.
            if(e.PropertyName == "Speed")
            {
                // Speed * 0.3132 gives scale km/h; for example a Speed of 250 shows as 78.3 km/h.
                this.LabelCurrentSpeedKmh = $"{SmartMeasureCar.Speed * 3132d / 10000d:0.0} km/h";
                // Speed / 10 gives cm/s; for example a Speed of 250 shows as 25.0 cm/s.
                this.LabelCurrentSpeedCms = $"{SmartMeasureCar.Speed / 10f:0.0} cm/s";
            }
        }

        /// <summary>
        /// General property for getting the list of ALL available measure cars for binding in combobox
        /// </summary>
        public string[] AvailableSmartMeasureCarsList
        {
            get
            {
                List<string> items = new List<string>();
                // The placeholder sits at index 0, so index n in this list is car n-1 in
                // AvailableSmartMeasureCars.
                items.Add("Bitte wählen");

                foreach (SmartMeasureCar car in AvailableSmartMeasureCars)
                {
                    items.Add(car.Connection.Name);
                }

                return items.ToArray();
            }
        }

        /// <summary>
        /// Selected index in the list of available measure cars.
        /// </summary>
        public int AvailableSmartMeasureCarsSelectedIndex { get; set; }

        /// <summary>
        /// Label to show the overall status of the calibration process.
        /// </summary>
        public string LabelStatus
        {
            get => this.labelStatus;
            set => SetProperty(ref this.labelStatus, value);

        }

        /// <summary>
        /// Property for maximum speed configuration entry box. Default is 120 (km/h).
        /// </summary>
        public string EntrySpeedMax
        {
            get => this.entrySpeedMax;
            set => SetProperty(ref this.entrySpeedMax, value);
        }

        /// <summary>
        /// Property to show the actual step which is used for calibration.
        /// </summary>
        public string LabelCurrentSpeedStep
        {
            get => this.labelCurrentSpeedStep;
            set => SetProperty(ref this.labelCurrentSpeedStep, value);
        }

        /// <summary>
        /// Property to show the current speed of the measure car in km/h.
        /// </summary>
        public string LabelCurrentSpeedKmh
        {
            get => this.labelCurrentSpeedKmh;
            set => SetProperty(ref this.labelCurrentSpeedKmh, value);
        }

        /// <summary>
        /// Property to show the current speed of the measure car in cm/s.
        /// </summary>
        public string LabelCurrentSpeedCms
        {
            get => this.labelCurrentSpeedCms;
            set => SetProperty(ref this.labelCurrentSpeedCms, value);
        }

        /// <summary>
        /// Text of the button for calibration process.
        /// </summary>
        public string ButtonCalibrationText
        {
            get => this.buttonCalibrationText;
            set => SetProperty(ref this.buttonCalibrationText, value);
        }
    }
}
