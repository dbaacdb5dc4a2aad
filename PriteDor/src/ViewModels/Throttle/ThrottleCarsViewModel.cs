/*
 * Drives a throttle screen for whatever object it is given, choosing its behaviour by run-time
 * type checks. When the object is an ICommandStation, track power changes are passed on to the UI.
 * When it is an IManagedCars, loading the view model fills Cars with one CarButtonViewModel per
 * managed car and watches for newly detected cars. Unloading stops that watch and empties the
 * list. Selecting CurrentCar unloads the old button model and loads the new one. Speed and
 * direction changes on a button model reach the locomotive only while it is loaded.
 * CarConnectorViewModel separately shows a connector's on/off state and its PWM duty as text.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.EventArgs;
using PriteDor.Models.Implementions;
using PriteDor.Views;
using Xamarin.Forms;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Abstracts;
using BrilaTor.Enums;
using PriteDor.Interfaces.CommandStation;
using BrilaTor.Files;
using PriteDor.Views.ManagedObjects;
using PriteDor.Controls;
using BrilaTor.Helpers;
using BrilaTor.Models.DataStore;
using BrilaTor.Resources;
using System.Resources;
using System.Globalization;
using BrilaTor.Translation;
using DrateViaProgrammer = BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

namespace PriteDor.ViewModels.Throttle
{
    public class ThrottleCarsViewModel : BaseViewModel
    {
        /// <summary>
        /// Kept untyped on purpose of the type checks below: DrateViaProgrammer, ICommandStation
        /// and IManagedCars each enable a feature, and any other object yields an empty car list
        /// and TrackPowerState false.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Filled when IsLoaded becomes true and cleared when it becomes false; its
        /// CollectionChanged handler keeps HasCars and HasNoCars current.
        /// </summary>
        public ObservableCollection<CarButtonViewModel> Cars { get; private set; } = new ObservableCollection<CarButtonViewModel>();

        #region Konstruktor
        public ThrottleCarsViewModel(object currentObject)
        {
            this.CurrentObject = currentObject;

            if (this.CurrentObject is ICommandStation)
            {
                (this.CurrentObject as ICommandStation).PowerModeChanged += (sender, e) =>
                {
                    // The handler only raises a change notice, so bindings reread TrackPowerState,
                    // which reads the live value from the station each time.
                    this.OnPropertyChanged(nameof(TrackPowerState));
                };
            }

            this.Title = BrilaTor.Translation.Translation.GetTranslation("title.throttleDigital", false);

            EditCurrentCarDecoderCommand = new Command(() => ExecuteEditCurrentCarDecoderCommand());
            AddLocomotiveCommand = new Command(() => ExecuteAddLocomotiveCommand());
            ToogleTrackPowerState = new Command(() => ExecuteToogleTrackPowerState());

            // HasCars and HasNoCars are computed from Count and have no backing field, so every
            // add, remove or clear must notify them explicitly.
            Cars.CollectionChanged += (sender, e) =>
            {
                this.OnPropertyChanged(nameof(this.HasCars));
                this.OnPropertyChanged(nameof(this.HasNoCars));
            };
        }
        #endregion

        #region IsLoaded
        public override bool IsLoaded
        {
            get => base.IsLoaded;
            set
            {
                if (value == true)
                {
                    // Wenn wir die Zentrale sind, dann setzen wir direkt den Programmiermodus
                    if(this.CurrentObject is DrateViaProgrammer sp)
                    {
                        // Loading the throttle for the programmer itself switches it into program
                        // mode at once; the enum is cast because PowerMode takes a ushort.
                        sp.PowerMode = (ushort)eCommandStationPowerMode.Program;
                    }

                    // Wir haben eine verwalltenden Autokatalog
                    if (this.CurrentObject is IManagedCars managedCars)
                    {
                        // Cleared before refilling so that loading twice does not duplicate
                        // buttons.
                        this.Cars.Clear();
                        foreach (var item in managedCars.GetManagedCars())
                        {
                            // Each button wraps the entry's Locomotive member, not the entry
                            // itself.
                            this.Cars.Add(new CarButtonViewModel(item.Locomotive));
                        }
                        OnPropertyChanged(nameof(Cars));

                        // Subscribed only after the initial fill, so the handler only has to
                        // append cars added later.
                        managedCars.NewCarDetected += this.CommandStation_NewCarDetected;
                    }
                }
                else
                {
                    // Wir haben eine verwalltenden Autokatalog
                    if (this.CurrentObject is IManagedCars managedCars)
                    {
                        // Unsubscribed before clearing so a detection event cannot refill the list
                        // after it has been emptied.
                        managedCars.NewCarDetected -= this.CommandStation_NewCarDetected;
                        this.Cars.Clear();
                    }
                }

                // Über den Base setzen.
                base.IsLoaded = value;
            }
        }

        /// <summary>
        /// Rereads the whole managed list and appends only entries whose Id matches no existing
        /// button, comparing each pair in a nested loop; buttons are never removed or reordered
        /// here. Example: buttons with Ids 1 and 2 and a managed list of 1, 2, 3 add one button for
        /// 3.
        /// </summary>
        private void CommandStation_NewCarDetected(object sender, System.EventArgs e)
        {
            // The cast holds because this handler is only attached when CurrentObject is
            // IManagedCars.
            var iCars = ((this.CurrentObject as IManagedCars).GetManagedCars());
            for (int i = 0; i < iCars.Length; i++)
            {
                bool exists = false;

                for (int j = 0; j < this.Cars.Count; j++)
                {
                    if (this.Cars[j].Car.Id == iCars[i].Id)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    this.Cars.Add(new CarButtonViewModel(iCars[i].Locomotive));
                }
            }
            OnPropertyChanged(nameof(Cars));
        }
        #endregion

        #region HasCars
        public bool HasCars
        {
            get => Cars.Count > 0;
        }
        #endregion

        #region HasNoCars
        public bool HasNoCars
        {
            get => Cars.Count == 0;
        }
        #endregion

        #region CurrentCar
        CarButtonViewModel currentCar;
        /// <summary>
        /// The order is: unload the old car, store the new one, notify dependent properties, raise
        /// CurrentCarChanged, then load the new car, so event handlers run while the new car is not
        /// yet loaded. Setting the same car again unloads it and loads it once more.
        /// </summary>
        public CarButtonViewModel CurrentCar
        {
            get => currentCar;
            set
            {
                if (currentCar != null)
                {
                    currentCar.IsLoaded = false;
                }

                SetProperty(ref currentCar, value);
                OnPropertyChanged(nameof(HasNoCurrentCar));
                OnPropertyChanged(nameof(HasCurrentCar));

                OnCurrentCarChanged(new System.EventArgs());

                if (currentCar != null)
                {
                    currentCar.IsLoaded = true;
                }
            }
        }
        #endregion

        #region HasNoCurrentCar
        public bool HasNoCurrentCar
        {
            get => CurrentCar == null;
        }
        #endregion

        #region HasCurrentCar
        public bool HasCurrentCar
        {
            get => CurrentCar != null;
        }
        #endregion

        public event EventHandler<System.EventArgs> CurrentCarChanged;

        /// <summary>
        /// Copies the delegate to a local so a handler unsubscribing between the null check and the
        /// call cannot cause a null invocation.
        /// </summary>
        public virtual void OnCurrentCarChanged(System.EventArgs e)
        {
            EventHandler<System.EventArgs> handler = CurrentCarChanged;
            handler?.Invoke(this, e);
        }

        #region ToggleTrackPowerSate
        public Command ToogleTrackPowerState { get; private set; }

        /// <summary>
        /// Requires CurrentObject to be an ICommandStation; it reads the station's current power
        /// state and writes the opposite.
        /// </summary>
        private void ExecuteToogleTrackPowerState()
        {
            if ((CurrentObject as ICommandStation).TrackPowerState)
            {
                (CurrentObject as ICommandStation).TrackPowerState = false;
            }
            else
            {
                (CurrentObject as ICommandStation).TrackPowerState = true;
            }
        }
        #endregion

        #region EditCurrentCarDecoderCommand
        public Command EditCurrentCarDecoderCommand { get; private set; }

        /// <summary>
        /// Does nothing without a selected car. An unknown decoder is detected first, and the
        /// detection is awaited so that Load then reads the resolved decoder from the car.
        /// </summary>
        private async void ExecuteEditCurrentCarDecoderCommand()
        {
            if (this.CurrentCar != null)
            {
                // Wir löschen, den UnknowDecoder, damit wir nicht bei jeden öffnen
                // der Car den Decoder auslesen müssen. Der UnknowDecoder soll also
                // die Auflösung herstellen, dass wir den richtigen Decoder anzeigen müssen.
                if (this.CurrentCar.Car.Decoder is UnknowDecoder)
                {
                    await this.CurrentCar.Car.DetectDecoder();
                }

                // Wir setzen sie Deocder aus dem CommandStation ein. 
                BaseDecoder tmpDecoder = BaseDecoder.Load(this.CurrentCar.Car.Decoder);

                // Automatisches lesen/schreiben von LDT's ist standardmäßig aktiv
                this.CurrentCar.Car.Decoder.AutomaticReadConfigurationVariable = true;
                // The automatic flags are set on the car's own decoder object, while the page
                // shown below receives the copy returned by Load.
                this.CurrentCar.Car.Decoder.AutomaticWriteConfigurationVariable = true;

                await (App.Current as App).MainPage.Navigation.PushAsync(new MainPage(tmpDecoder));
            }
        }
        #endregion

        #region AddLocomotiveCommand
        public Command AddLocomotiveCommand { get; set; }

        private async void ExecuteAddLocomotiveCommand()
        {
            // The add page receives the same CurrentObject, so it works against the same station
            // or catalogue.
            await (App.Current as App).MainPage.Navigation.PushAsync(new AddCarPage(this.CurrentObject));
        }
        #endregion

        #region StopIcon
        public string StopIcon
        {
            get => MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "stop", eIconColor.white);
        }
        #endregion

        #region TrackPowerState
        /// <summary>
        /// Read-only and taken live from the station; false for any object that is not an
        /// ICommandStation.
        /// </summary>
        public bool TrackPowerState
        {
            get
            {
                if (this.CurrentObject is ICommandStation)
                {
                    return (this.CurrentObject as ICommandStation).TrackPowerState;
                }
                return false;
            }
        }
        #endregion

        #region CarButtonViewModel
        /// <summary>
        /// Mirrors one car on a throttle button and, for locomotives, sends speed and direction
        /// changes back to it. The loaded flag gates those writes.
        /// </summary>
        public class CarButtonViewModel : BaseViewModel
        {
            public iCar Car { get; private set; }

            string name = string.Empty;
            /// <summary>
            /// The name is seeded through SetProperty. For a Locomotive, speed step and direction
            /// are copied into the backing fields directly, not through the setters, so building
            /// the button sends nothing to the locomotive. For other cars ToggleDirectionCommand
            /// and SpeedStopCommand stay null.
            /// </summary>
            public CarButtonViewModel(iCar car)
            {
                this.Car = car;

                SetProperty(ref name, this.Car.Name);

                // Am Anfang ist ein Locomotive quasi Geschwindigkeitsmäßig abgeschaltet. Eine Funktion
                // der hinter einen Locomotive hängt sollte die Überwachung des Speed state beginnen, erst
                // wenn die ersten Speed ausgelesen kann.
                if (this.Car is Locomotive)
                {
                    this.speed = car.Decoder.Speed.Step;
                    OnPropertyChanged("Speed");
                    OnPropertyChanged("SpeedProgress");

                    // Only Backward is kept; Forward and Any both start as Forward.
                    if(car.Decoder.Speed.Direction == eDirections.Backward)
                    {
                        direction = eDirections.Backward;
                    }
                    else
                    {
                        direction = eDirections.Forward;
                    }
                    OnPropertyChanged("Direction");
                    OnPropertyChanged("DirectionLight");
                    OnPropertyChanged("DirectionDark");

                    ToggleDirectionCommand = new Command(() => OnToggleDirectionCommand());

                    (this.Car as Locomotive).AfterSpeedChanged += (sender, e) =>
                    {
                        // Updates the backing fields rather than the properties, so a speed report
                        // from the locomotive is not sent straight back to it.
                        this.speed = e.NewValue.Step;
                        OnPropertyChanged("Speed");
                        OnPropertyChanged("SpeedProgress");

                        // A report with direction Any keeps the last known direction.
                        if (e.NewValue.Direction != eDirections.Any)
                        {
                            this.direction = e.NewValue.Direction;
                        }
                        OnPropertyChanged("Direction");
                        OnPropertyChanged("DirectionLight");
                        OnPropertyChanged("DirectionDark");
                    };


                    // Command für die Abstufung
                    SpeedStopCommand = new Command(() => ExecuteSpeedStopCommand());
                }
            }

            #region Image
            ImageSource image;
            public ImageSource Image
            {
                get
                {
                    // Lookup order: the car's own image bytes, then product information looked up
                    // by article number, then an icon from the symbol resources. A null result is
                    // not cached, so a car without any image repeats the whole lookup on every
                    // read.
                    if (image == null)
                    {
                        if (this.Car.Image != null)
                        {
                            // The factory lambda makes a new MemoryStream each time the image
                            // source opens the stream.
                            image = ImageSource.FromStream(() => new MemoryStream(this.Car.Image));
                        }
                        else if (!string.IsNullOrEmpty(this.Car.Decoder.SolderaArticleNumber))
                        {
                            // RunSync makes the getter wait for the async product lookup before it
                            // returns.
                            var info = AsyncHelpers.RunSync<SolderaProductInformation>(async () => await SolderaProductInformation.GetProductInformation(this.Car.Decoder.SolderaArticleNumber));
                            if (info != null && info.Graphic != null)
                            {
                                image = ImageSource.FromStream(() => new MemoryStream(info.Graphic.Data));
                            }
                        }

                        /* Wenn wir noch kein Image haben, dann versuchen wir von hier
                        * Man könnte noch die Abfrage HasNoImage in jedem Command integrieren, jedoch
                        * ist hier der Overhead weniger und das Icon wird nur einmal geladen.
                        */
                        if(image == null)
                        {
                            // Dynamisches Ermitteln der Resource Dateien
                            ResourceSet resourceSet = EsuLocomotiveSymbolsResource.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);

                            foreach (System.Collections.DictionaryEntry entry in resourceSet)
                            {
                                string? resourceKey = entry.Key as string;

                                // The key uses the low 24 bits of RailcomIcon as a decimal number
                                // padded to three digits: RailcomIcon 7 gives loco_007, and 1234
                                // gives loco_1234.
                                if (resourceKey.Equals($"loco_{((uint)this.Car.RailcomIcon & 0xFFFFFF).ToString().PadLeft(3, '0')}"))
                                {
                                    image = ImageSource.FromStream(() => new MemoryStream((byte[])entry.Value));
                                    break;
                                }
                            }
                        }
                    }

                    return image;
                }
            }
            #endregion

            #region Name
            public string Name
            {
                get => name;
                set => SetProperty(ref this.name, value);
            }
            #endregion

            #region SpeedStopCommand
            public Command SpeedStopCommand { get; private set; }

            private void ExecuteSpeedStopCommand()
            {
                // At speed 0 a stop is still sent, as Speed(0, Any) straight to the locomotive and
                // regardless of IsLoaded. Otherwise the Speed setter is used, which sends and
                // stores 0 only while loaded.
                if (speed == 0)
                {
                    this.speed = 0;

                    if (this.Car is Locomotive)
                    {
                        (this.Car as Locomotive).Speed = new Speed(0, eDirections.Any);
                    }

                    OnPropertyChanged(nameof(Speed));
                    OnPropertyChanged(nameof(SpeedProgress));
                }
                else
                {
                    this.Speed = 0;
                }
            }
            #endregion

            #region Speed
            byte speed;
            public byte Speed
            {
                get => speed;
                set
                {
                    // While loaded, the locomotive is written before the field is stored. While
                    // unloaded the value is dropped and only SpeedProgress is notified.
                    if (this.IsLoaded)
                    {
                        if (this.Car is Locomotive)
                        {
                            (this.Car as Locomotive).Speed = new Speed(value, this.Direction);
                        }

                        SetProperty(ref speed, value);
                    }

                    OnPropertyChanged(nameof(SpeedProgress));
                }
            }
            #endregion

            #region SpeedMaximum
            /// <summary>
            /// Fixed upper bound used only for scaling SpeedProgress.
            /// </summary>
            public int SpeedMaximum
            {
                get => 126;
            }
            #endregion

            #region SpeedProgress
            public double SpeedProgress
            {
                // Fraction of the maximum for a progress bar, for example speed 63 gives 63 / 126
                // = 0.5.
                get => (double)this.speed / (double)this.SpeedMaximum;
            }
            #endregion

            #region HasSpeed
            public bool HasSpeed
            {
                get => this.Car is Locomotive;
            }
            #endregion

            #region Direction
            eDirections direction;
            /// <summary>
            /// Follows the same rule as Speed. A new direction is sent together with the stored
            /// speed, and only while loaded.
            /// </summary>
            public eDirections Direction
            {
                get => direction;
                set
                {
                    if (this.IsLoaded)
                    {
                        if (this.Car is Locomotive)
                        {
                            (this.Car as Locomotive).Speed = new Speed(this.Speed, value);
                        }

                        SetProperty(ref direction, value);
                    }

                    OnPropertyChanged(nameof(DirectionLight));
                    OnPropertyChanged(nameof(DirectionDark));
                }
            }
            #endregion

            #region DirectionLight
            public string DirectionLight
            {
                get
                {
                    // Only Forward shows the right chevron; Backward and Any fall to the default
                    // left chevron.
                    switch (this.Direction)
                    {
                        default:
                            return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_left", eIconColor.white);
                        case eDirections.Forward:
                            return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_right", eIconColor.white);
                    }
                }
            }
            #endregion

            #region DirectionDark
            public string DirectionDark
            {
                get
                {
                    switch (this.Direction)
                    {
                        default:
                            return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_left", eIconColor.black);
                        case eDirections.Forward:
                            return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_right", eIconColor.black);
                    }
                }
            }
            #endregion

            #region ToggleDirectionCommand
            public ICommand ToggleDirectionCommand { get; private set; }

            /// <summary>
            /// When the stored setting is exactly "true", the locomotive is first stopped in its
            /// current direction and then with direction Any, with a 200 ms pause after each. The
            /// flip then goes through the Direction setter, so it is sent only while loaded.
            /// Forward becomes Backward, and any other direction becomes Forward.
            /// </summary>
            async void OnToggleDirectionCommand()
            {
                var stopBeforeDirectionChanging = await KeyValue.GetKey("commandStation.stopBeforeDirectionChanging");
                if (stopBeforeDirectionChanging.Value.Equals("true"))
                {
                    if(this.Car is Locomotive loco)
                    {
                        // Stoppen
                        loco.Speed = new Speed(0, this.Direction);
                        await Task.Delay(200);
                        loco.Speed = new Speed(0, eDirections.Any);
                        await Task.Delay(200);
                    }
                }

                // Hacke wir drehen die Richtung
                this.Direction = (this.Direction == eDirections.Forward ? eDirections.Backward : eDirections.Forward);
            }
            #endregion

            #region Functions
            FunctionButtonControl[] functions;
            public FunctionButtonControl[] Functions
            {
                get
                {
                    // Built once on first read and cached. Functions of type Automatic are left
                    // out, so changes to the decoder's function list after that are not shown.
                    if(functions == null)
                    {
                        var tmp = new System.Collections.Generic.List<FunctionButtonControl>();
                        foreach (var item in this.Car.Decoder.Functions)
                        {
                            // Automatische Funktionen will ich hier auf der önverflächche nicht
                            // haben.
                            if (item.ButtonType != eFunctionButtonType.Automatic)
                            {
                                tmp.Add(new FunctionButtonControl(item));
                            }
                        }

                        functions = tmp.ToArray();
                    }

                    return this.functions;
                }
            }
            #endregion
        }
        #endregion

        #region CarConnectorViewModel
        /// <summary>
        /// Shows one connector as a button. One StateChanged handler sets the image and colours,
        /// and a second sets PwmText. The tester constructor can also overwrite PwmText with
        /// measured values.
        /// </summary>
        public class CarConnectorViewModel : BaseViewModel
        {
            public Connector Connector { get; private set; }

            string image = string.Empty;
            public string Image
            {
                get => image;
                set => SetProperty(ref image, value);
            }

            string pwmText = string.Empty;
            public string PwmText
            {
                get => pwmText;
                set => SetProperty(ref pwmText, value);
            }

            /// <summary>
            /// Field initializers read app resources, so these keys must exist in
            /// Application.Current before any instance is built.
            /// </summary>
            Color textColor = (Color)Application.Current.Resources["LabelInactive"];
            public Color TextColor
            {
                get => textColor;
                set => SetProperty(ref textColor, value);
            }

            Color backgroundColor = (Color)Application.Current.Resources["BackgroundPrimary"];
            public Color BackgroundColor
            {
                get => backgroundColor;
                set => SetProperty(ref backgroundColor, value);
            }

            public CarConnectorViewModel(Connector connector)
            {
                this.Connector = connector;
                // Marked loaded at once, since the model is usable as soon as it is built.
                this.IsLoaded = true;

                Connector.StateChanged += Connector_StateChanged;
                // Calls the handler once with a made-up previous state of Off so the image and
                // colours match the connector's state right away. PwmText is not set here and
                // stays empty until the first real state change.
                Connector_StateChanged(this, new BrilaTor.EventArgs.ConnectorStateChangedEventArgs(this.Connector, eConnectorState.Off, this.Connector.State));

                // The title is looked up from the connector's physical name.
                this.Title = BrilaTor.Translation.Translation.GetTranslation($"eConnectorName.{connector.NamePhysical.ToString()}", false);

                Connector.StateChanged += (sender, e) =>
                {
                    if (e.NewValue == BrilaTor.Enums.eConnectorState.Off)
                    {
                        PwmText = "-";
                    }
                    else
                    {
                        // Only the listed PWM steps map to their percentage; any other non-Off
                        // state falls to the default and reads 100 %.
                        switch (e.NewValue)
                        {
                            case BrilaTor.Enums.eConnectorState.PWM_10:
                                PwmText = "10 %";
                                break;
                            case BrilaTor.Enums.eConnectorState.PWM_20:
                                PwmText = "20 %";
                                break;
                            case BrilaTor.Enums.eConnectorState.PWM_30:
                                PwmText = "30 %";
                                break;
                            case BrilaTor.Enums.eConnectorState.PWM_40:
                                PwmText = "40 %";
                                break;
                            case BrilaTor.Enums.eConnectorState.PWM_50:
                                PwmText = "50 %";
                                break;
                            case BrilaTor.Enums.eConnectorState.PWM_60:
                                PwmText = "60 %";
                                break;
                            case BrilaTor.Enums.eConnectorState.PWM_70:
                                PwmText = "70 %";
                                break;
                            case BrilaTor.Enums.eConnectorState.PWM_80:
                                PwmText = "80 %";
                                break;
                            case BrilaTor.Enums.eConnectorState.PWM_90:
                                PwmText = "90 %";
                                break;
                            default:
                                PwmText = "100 %";
                                break;
                        }
                    }
                };
            }

            /// <summary>
            /// Runs the basic constructor first, then listens to tester reports for this connector
            /// only. The text is updated on the main thread because the event may arrive on another
            /// thread.
            /// </summary>
            public CarConnectorViewModel(Connector connector, ITester tester) : this(connector)
            {
                if (tester != null)
                {
                    tester.TesterAuxiliaryStateChanged += (sender, e) =>
                    {
                        if (e.Connector == this.Connector.NamePhysical)
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                            {
                                // Interval 0 reads as 100 % and 65535 as 0 %; otherwise duty is
                                // PWM times 100 divided by Interval, rounded. Example: PWM 250,
                                // Interval 1000 and Frequency 50 give "25% 50Hz".
                                var percent = (e.Interval == 0 ? 100 : (e.Interval == 65535 ? 0 : (byte)Math.Round(((double)e.PWM * 100) / e.Interval)));
                                PwmText = $"{percent:0}% {e.Frequency:0}Hz";
                            });
                        }
                    };
                }

                this.Title = BrilaTor.Translation.Translation.GetTranslation($"eConnectorName.{connector.NamePhysical.ToString()}", false);
            }

            /// <summary>
            /// Off shows ImageOff with the active label colour on a dark button; every other state
            /// shows ImageOn with the colours swapped.
            /// </summary>
            private void Connector_StateChanged(object sender, BrilaTor.EventArgs.ConnectorStateChangedEventArgs e)
            {
                // Bild umschalten
                if (e.NewValue == BrilaTor.Enums.eConnectorState.Off)
                {
                    this.Image = ImageOff;
                    this.TextColor = (Color)Application.Current.Resources["LabelActive"];
                    this.BackgroundColor = (Color)Application.Current.Resources["ButtonDark"];
                }
                else
                {
                    this.Image = ImageOn;
                    this.TextColor = (Color)Application.Current.Resources["BackgroundPrimary"];
                    this.BackgroundColor = (Color)Application.Current.Resources["LabelInactive"];
                }
            }

            /// <summary>
            /// ImageOff and ImageOn use the same undefined symbol and differ only in the active
            /// flag and the icon colour.
            /// </summary>
            public string ImageOff
            {
                get => SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath((byte)EsuSymbols.Undefined, false, eIconColor.black);
            }
            public string ImageOn
            {
                get => SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath((byte)EsuSymbols.Undefined, true, eIconColor.white);
            }
        }
        #endregion
    }
}
