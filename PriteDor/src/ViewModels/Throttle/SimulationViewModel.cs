/*
 * Drives a throttle screen for an ISimulation object: the user sets a target speed and direction,
 * and the view shows the speed the simulation reports back. The constructor blocks to fetch
 * product information by article number. It uses that information for a schematic image and for
 * equipment entries bound to the object's connectors, keeps only the AUX connectors and orders the
 * function keys by number. Setting IsLoaded starts or cancels the simulation. Target changes are
 * written to SimulationSpeed from new threads under a lock, and changes of SimulationSpeedCurrent
 * are forwarded as notifications for the displayed speed and direction.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Controls;
using PriteDor.Interfaces.Project;
using Xamarin.Forms;


namespace PriteDor.ViewModels.Throttle
{
    public class SimulationViewModel : BaseViewModel
    {
        /// <summary>
        /// Wraps a Function for binding. Most properties read and write the Function directly, its
        /// own PropertyChanged events are re-raised under the same names, and its state changes
        /// recolour BackgroundColor.
        /// </summary>
        public class LocomotiveDetailFunctionViewModel : BaseViewModel
        {
            public Function Function { get; private set; }

            public string Name
            {
                get { return Function.Name.Translation; }
                set { Function.Name.Translation = value; }
            }

            public Color BackgroundColor
            {
                get { return backgroundColor; }
                set { backgroundColor = value; OnPropertyChanged("BackgroundColor"); }
            }

            public BrilaTor.Enums.RailCom.eFunctionIcon RailcomIcon
            {
                get { return Function.RailcomIcon; }
                set { Function.RailcomIcon = value; }
            }

            public BrilaTor.Enums.Mfx.eFunctionIcon MfxIcon
            {
                get { return Function.MfxIcon; }
                set { Function.MfxIcon = value; }
            }

            public Boolean IsMoment
            {
                get { return Function.IsMoment; }
                set { Function.IsMoment = value; }
            }

            public Boolean State
            {
                get { return Function.State; }
                set { Function.State = value; }
            }

            private Color backgroundColor = Color.LightGray;

            public LocomotiveDetailFunctionViewModel(Function function)
            {
                Function = function;
                Function.PropertyChanged += new PropertyChangedEventHandler((sender, e) => { OnPropertyChanged(e.PropertyName); });
                Function.AfterStateChanged += Function_StateChanged;
            }

            private void Function_StateChanged(object sender, BrilaTor.EventArgs.DecoderFunctionStateChangedEventArgs e)
            {
                // A switched-on function turns the background blue (RGB 33, 150, 243) and a
                // switched-off one light gray. State is then re-announced because the Function's
                // value changed underneath.
                if (e.NewValue)
                {
                    BackgroundColor = Color.FromRgb(33, 150, 243);
                }
                else
                {
                    BackgroundColor = Color.LightGray;
                }
                OnPropertyChanged("State");
            }
        }


        public ISimulation CurrentObject { get; private set; }
        public ObservableCollection<FunctionButtonControl> Functions { get; private set; } = new ObservableCollection<FunctionButtonControl>();
        public ObservableCollection<ThrottleCarsViewModel.CarConnectorViewModel> Connectors { get; private set; } = new ObservableCollection<ThrottleCarsViewModel.CarConnectorViewModel>();
        public ObservableCollection<LocomotiveDetailEquipmentViewModel> Equipments { get; private set; } = new ObservableCollection<LocomotiveDetailEquipmentViewModel>();

        /// <summary>
        /// Holds the source returned by SimulationStart for the current run; it is null while the
        /// page is not loaded.
        /// </summary>
        private CancellationTokenSource simulationCancellationToken;
        /// <summary>
        /// Target speed and direction together; the SpeedToBe and Direction setters each replace it
        /// with a new Speed that keeps the other part.
        /// </summary>
        private Speed speedToBe = new Speed(0);
        /// <summary>
        /// Serializes the background writes of the target to SimulationSpeed made by the SpeedToBe
        /// and Direction setters.
        /// </summary>
        private readonly object simulationSpeedLock = new object();


        public SimulationViewModel(ISimulation currentObject)
        {
            CurrentObject = currentObject;
            Title = Translation.GetTranslation("title.simulation");

            // Blocks the constructor until the product lookup completes; a null result skips both
            // the schematic and the equipment entries.
            BrilaTor.Models.DataStore.SolderaProductInformation solderaProductInformation = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.SolderaProductInformation.GetProductInformation(CurrentObject.SolderaArticleNumber));
            BrilaTor.Models.Decoders.Connector[] temporaryConnectors = CurrentObject.GetCarConnectors();

            if (solderaProductInformation != null)
            {
                if (solderaProductInformation.Schematic != null)
                {
                    ImagePath = ImageSource.FromStream(() => new System.IO.MemoryStream(solderaProductInformation.Schematic.Data));
                }

                if (solderaProductInformation.Equipments != null)
                {
                    for (int i = 0; i < solderaProductInformation.Equipments.Length; i++)
                    {
                        // Each equipment is bound to the full connector list, not only to the AUX
                        // ones filtered below.
                        solderaProductInformation.Equipments[i].BindToConnectors(temporaryConnectors);
                        Equipments.Add(new LocomotiveDetailEquipmentViewModel(solderaProductInformation.Equipments[i]));
                    }
                }
            }

            for (int i = 0; i < temporaryConnectors.Length; i++)
            {
                // Only AUX0 front and rear and AUX1 to AUX8 become connector entries, in the order
                // GetCarConnectors returns them.
                if (temporaryConnectors[i].NamePhysical == eConnectorPhysical.AUX0_FRONT ||
                    temporaryConnectors[i].NamePhysical == eConnectorPhysical.AUX0_REAR ||
                    temporaryConnectors[i].NamePhysical == eConnectorPhysical.AUX1 ||
                    temporaryConnectors[i].NamePhysical == eConnectorPhysical.AUX2 ||
                    temporaryConnectors[i].NamePhysical == eConnectorPhysical.AUX3 ||
                    temporaryConnectors[i].NamePhysical == eConnectorPhysical.AUX4 ||
                    temporaryConnectors[i].NamePhysical == eConnectorPhysical.AUX5 ||
                    temporaryConnectors[i].NamePhysical == eConnectorPhysical.AUX6 ||
                    temporaryConnectors[i].NamePhysical == eConnectorPhysical.AUX7 ||
                    temporaryConnectors[i].NamePhysical == eConnectorPhysical.AUX8)
                {
                    Connectors.Add(new ThrottleCarsViewModel.CarConnectorViewModel(temporaryConnectors[i]));
                }
            }


            Function[] temporaryFunctions = CurrentObject.GetCarFunctionKeys();
            // Scans all keys once for each number from 0 to 28. This sorts Functions by Number and
            // leaves out keys with any other number, while duplicates keep their original order.
            // For keys numbered 3, 0, 3, 40 the list becomes 0, 3, 3.
            for (byte i = 0; i < 29; i++)
            {
                for (int x = 0; x < temporaryFunctions.Length; x++)
                {
                    if (temporaryFunctions[x].Number == i)
                    {
                        Functions.Add(new FunctionButtonControl(temporaryFunctions[x]));
                    }
                }
            }
            CurrentObject.PropertyChanged += Project_PropertyChanged;
            SpeedStopCommand = new Command(() => ExecuteSpeedStopCommand());
            ToggleDirectionCommand = new Command(() => ExecuteToggleDirectionCommand());
        }

        void Project_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SimulationSpeedCurrent matters here; it refreshes all four displays derived
            // from it.
            if (e.PropertyName == "SimulationSpeedCurrent")
            {
                OnPropertyChanged("SpeedIs");
                OnPropertyChanged("SpeedIsProcess");
                OnPropertyChanged("SpeedIsText");
                OnPropertyChanged("DirectionIsIcon");
            }
        }

        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }
            set
            {
                // Loading cancels any earlier run before SimulationStart replaces the source, so a
                // repeated load leaves no earlier run uncancelled. Unloading cancels the token
                // first and then calls SimulationCancel.
                if (value)
                {
                    if (simulationCancellationToken != null)
                    {
                        simulationCancellationToken.Cancel();
                    }
                    simulationCancellationToken = CurrentObject.SimulationStart();
                }
                else
                {
                    if (simulationCancellationToken != null)
                    {
                        simulationCancellationToken.Cancel();
                    }
                    simulationCancellationToken = null;
                    CurrentObject.SimulationCancel();
                }
                base.IsLoaded = value;
            }
        }

        public byte SpeedToBe
        {
            get { return speedToBe.Step; }
            set
            {
                // The new target keeps the current Direction. The thread reads speedToBe only when
                // it runs under the lock, so it sends the newest target even if another change
                // arrived in the meantime.
                SetProperty(ref speedToBe, new Speed(value, Direction));
                new Thread(() => { lock (simulationSpeedLock) { CurrentObject.SimulationSpeed = speedToBe; } }).Start();
                OnPropertyChanged("SpeedToBeText");
            }
        }

        public string SpeedToBeText
        {
            get { return SpeedToBe.ToString(); }
        }

        public byte SpeedIs
        {
            get { return CurrentObject.SimulationSpeedCurrent.Step; }
        }


        public double SpeedIsProcess
        {
            // Maps steps 0 to 126 onto 0 to 50: step 63 gives 25.0 and step 126 gives 50.0.
            get { return (((double)SpeedIs) / 126 * 50); }
        }

        public string SpeedIsText
        {
            get { return SpeedIs.ToString(); }
        }

        private ImageSource imagePath;
        public ImageSource ImagePath
        {
            get { return imagePath; }
            set { SetProperty(ref imagePath, value); }
        }

        public eDirections Direction
        {
            get { return speedToBe.Direction; }
            set
            {
                // Keeps the current step, replaces only the direction and sends the target the
                // same way SpeedToBe does.
                SetProperty(ref speedToBe, new Speed(SpeedToBe, value));
                new Thread(() => { lock (simulationSpeedLock) { CurrentObject.SimulationSpeed = speedToBe; } }).Start();
                OnPropertyChanged("DirectionToBeIcon");
            }
        }
        public System.Windows.Input.ICommand ToggleDirectionCommand { get; private set; }
        private async void ExecuteToggleDirectionCommand()
        {
            // When the stored key's value is "true", speed 0 is sent in the current direction and
            // then with eDirections.Error, 200 ms apart, before the target direction flips.
            if ((await BrilaTor.Models.DataStore.KeyValue.GetKey("commandStation.stopBeforeDirectionChanging")).Value.Equals("true"))
            {
                CurrentObject.SimulationSpeed = new Speed(0, Direction);
                await Task.Delay(200);
                CurrentObject.SimulationSpeed = new Speed(0, eDirections.Error);
                await Task.Delay(200);
            }
            // Anything other than Forward becomes Forward: Forward gives Backward, while Backward
            // and Error give Forward.
            Direction = Direction == eDirections.Forward ? eDirections.Backward : eDirections.Forward;
        }

        public System.Windows.Input.ICommand SpeedStopCommand { get; private set; }
        private void ExecuteSpeedStopCommand()
        {
            // A first press lowers the target to step 0 in the current direction through
            // SpeedToBe. A press while already at step 0 sends step 0 with eDirections.Error
            // directly and notifies both speed properties.
            if (speedToBe.Step == 0)
            {
                speedToBe = new Speed(0, eDirections.Error);
                CurrentObject.SimulationSpeed = speedToBe;
                OnPropertyChanged("SpeedToBe");
                OnPropertyChanged("SpeedToBeText");
                return;
            }
            SpeedToBe = 0;
        }

        public string DirectionToBeIcon
        {
            get
            {
                // Forward shows a right chevron; Backward and Error both show the left one.
                return Direction == eDirections.Forward ? BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_right") : BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_left");
            }
        }

        public string DirectionIsIcon
        {
            get
            {
                // Follows the direction the simulation reports rather than the target, with the
                // same chevron choice as DirectionToBeIcon.
                return CurrentObject.SimulationSpeedCurrent.Direction == eDirections.Forward ? BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_right") : BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_left");
            }
        }

        public string StopIcon
        {
            get
            {
                return BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.av, "stop");
            }
        }

        /// <summary>
        /// Wraps one product-database Equipment for display: Name is its type, and ImagePath builds
        /// a new image source from its graphic bytes on each read.
        /// </summary>
        public class LocomotiveDetailEquipmentViewModel : BaseViewModel
        {
            public BrilaTor.Models.SolderaProductDatabase.Equipment Equipment { get; private set; }

            public string Name
            {
                get { return this.Equipment.Type.ToString(); }
            }

            public ImageSource ImagePath
            {
                get
                {
                    if (this.Equipment.Graphic != null)
                    {
                        return ImageSource.FromStream(() => new System.IO.MemoryStream(this.Equipment.Graphic.Data));
                    }
                    return null;
                }
            }

            public eConnectorState State
            {
                get { return this.Equipment.State; }
            }

            /// <summary>
            /// Fully opaque without a graphic. Otherwise OCCUPIED_9 down to OCCUPIED_1 fade in
            /// steps of 0.06 from 0.94 to 0.46, INVALID stays opaque and any other state gives 0.
            /// </summary>
            public float Opacity
            {
                get
                {
                    if (ImagePath == null)
                    {
                        return 1;
                    }

                    switch (this.Equipment.State)
                    {
                        case eConnectorState.OCCUPIED_9: return 0.94f;
                        case eConnectorState.OCCUPIED_8: return 0.88f;
                        case eConnectorState.OCCUPIED_7: return 0.82f;
                        case eConnectorState.OCCUPIED_6: return 0.76f;
                        case eConnectorState.OCCUPIED_5: return 0.7f;
                        case eConnectorState.OCCUPIED_4: return 0.64f;
                        case eConnectorState.OCCUPIED_3: return 0.58f;
                        case eConnectorState.OCCUPIED_2: return 0.52f;
                        case eConnectorState.OCCUPIED_1: return 0.46f;
                        case eConnectorState.INVALID: return 1;
                    }
                    return 0;
                }
            }

            public LocomotiveDetailEquipmentViewModel(BrilaTor.Models.SolderaProductDatabase.Equipment equipment)
            {
                this.Equipment = equipment;
                // Only State changes of the equipment are forwarded, as both State and the Opacity
                // derived from it.
                this.Equipment.PropertyChanged += new PropertyChangedEventHandler((sender, e) => {
                    if (e.PropertyName.Equals("State"))
                    {
                        OnPropertyChanged("Opacity");
                        OnPropertyChanged("State");
                    }
                });
            }
        }
    }
}
