using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Decoders;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace BrilaTor.Models.Abstracts
{
    /// <summary>
    /// Concrete stations supply the hardware protocol through the abstract members and the three
    /// forwarding handlers. This base keeps the shared state and lists.
    /// </summary>
    public abstract class iCommandStation : INotifyPropertyChanged
    {
        /// <summary>
        /// PowerMode values by name. on is the analog track's bit (eCommandStationPowerMode.TrackAnalog),
        /// which ThrottleAnalogPage switches a programmer's analog track on with.
        /// </summary>
        public enum ePowerType : ushort
        {
            on = eCommandStationPowerMode.TrackAnalog,
        }

        private bool isConnected;
        private ushort powerMode;
        private ushort oldPowerMode;

        #region PROPERTIES

        /// <summary>
        /// Whether multiple power modes can be active simultaneously.
        /// If true, multiple power modes can be active simultaneously.
        /// </summary>
        public abstract bool IsPowerModeSimultaneouslySupported { get; }

        /// <summary>
        /// The power modes supported by this command station.
        /// </summary>
        public abstract BrilaTor.Enums.eCommandStationPowerMode[] SupportedPowerModes { get; }

        /// <summary>
        /// The command station model.
        /// </summary>
        public abstract string Model { get; }

        /// <summary>
        /// Returns the current connection state.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return this.isConnected;
            }
            protected set
            {
                // Events are raised only on an actual change. ConnectionStateChanged always comes
                // before Connected or Disconnected.
                if (IsConnected != value)
                {
                    this.isConnected = value;
                    this.OnConnectionStateChanged(new CommandStationConnectionStateChangedEventArgs(value));
                    if (value)
                        this.OnConnected(new System.EventArgs());
                    else
                        this.OnDisconnected(new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// The current power mode.
        /// A power mode of 0 indicates that the command station is powered off.
        /// </summary>
        public virtual ushort PowerMode
        {
            get
            {
                return this.powerMode;
            }
            set
            {
                if (PowerMode != value)
                {
                    // Only non-zero modes are remembered, so TogglePowerMode can restore the last
                    // active mode after power-off. For example, setting 3 then 0 leaves
                    // oldPowerMode at 3.
                    if (value != 0)
                        this.oldPowerMode = value;

                    // PropertyChanged is raised before PowerModeChanged, so PowerModeChanged
                    // handlers see the updated PowerMode.
                    SetProperty(ref this.powerMode, value);
                    this.OnPowerModeChanged(new CommandStationPowerModeChangedEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Switches power off when any mode is active, otherwise restores the last non-zero mode.
        /// For example, 3 becomes 0 and then 3 again. Returns false if no mode has ever been
        /// active, or if changing the mode throws, including from a PowerModeChanged handler.
        /// </summary>
        public async Task<bool> TogglePowerMode()
        {
            try
            {
                if (this.PowerMode != 0)
                {
                    this.oldPowerMode = this.PowerMode;
                    this.PowerMode = 0;
                    return true;
                }

                // Zero here means no non-zero mode has been set since construction, so there is
                // nothing to restore.
                if (this.oldPowerMode != 0)
                {
                    this.PowerMode = this.oldPowerMode;
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True if any of MainProg, Program or Service is supported. Array.IndexOf throws if
        /// SupportedPowerModes returns null.
        /// </summary>
        public bool IsPowerModeTrackSupported
        {
            get
            {
                return Array.IndexOf(this.SupportedPowerModes, eCommandStationPowerMode.MainProg) > -1
                    || Array.IndexOf(this.SupportedPowerModes, eCommandStationPowerMode.Program) > -1
                    || Array.IndexOf(this.SupportedPowerModes, eCommandStationPowerMode.Service) > -1;
            }
        }

        /// <summary>
        /// True if either SUSI service mode is supported.
        /// </summary>
        public bool IsPowerModeSusiSupported
        {
            get
            {
                return Array.IndexOf(this.SupportedPowerModes, eCommandStationPowerMode.ServiceSUSI) > -1
                    || Array.IndexOf(this.SupportedPowerModes, eCommandStationPowerMode.ServiceSUSIOnly) > -1;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Whether the command station manages its own car list.
        /// </summary>
        public bool HasManagedCarList { get; protected set; }

        /// <summary>
        /// Whether the command station manages its own accessory list.
        /// </summary>
        public bool HasManagedAccessoryList { get; protected set; }

        /// <summary>
        /// Returns false and raises nothing when the value is unchanged. onChanged runs before
        /// PropertyChanged.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            this.OnPropertyChanged(propertyName);

            return true;
        }
        #endregion

        /// <summary>
        /// The command station name.
        /// </summary>
        public virtual string Name { get; protected set; }

        /// <summary>
        /// The collection of managed cars.
        /// </summary>
        public ObservableCollection<iCar> Cars { get; } = new ObservableCollection<iCar>();

        /// <summary>
        /// The collection of managed accessories.
        /// </summary>
        public ObservableCollection<iAccessory> Accessories { get; } = new ObservableCollection<iAccessory>();

        protected iCommandStation()
        {

        }


        /// <summary>
        /// Reads a cv from the decoder in service mode.
        /// </summary>
        public abstract Task<bool> ReadCV(iAccessory accessory, ConfigurationVariable cv);

        /// <summary>
        /// Reads a cv from the decoder in service mode.
        /// </summary>
        public abstract Task<bool> ReadCV(iCar car, ConfigurationVariable cv);

        /// <summary>
        /// Writes the new configuration variable to the decoder in service mode.
        /// </summary>
        public abstract Task<bool> WriteCV(iAccessory accessory, ConfigurationVariable cv);

        /// <summary>
        /// Writes the new configuration variable to the decoder in service mode.
        /// </summary>
        public abstract Task<bool> WriteCV(iCar car, ConfigurationVariable cv);

        /// <summary>
        /// Reads a cv from the decoder in service mode.
        /// </summary>
        public abstract Task<bool> ReadSusiCV(iCar car, ConfigurationVariableSusi cv);

        /// <summary>
        /// Writes the new configuration variable to the decoder in service mode to the given sound module address.
        /// </summary>
        public abstract Task<bool> WriteSusiCV(iCar car, ConfigurationVariableSusi cv);

        #region IBackendCommandStation
        /// <summary>Opens the connection to the hardware.</summary>
        public abstract void Connect();

        public abstract void Disconnect();



        /// <summary>Adds the given accessory to the <see cref="Accessories"/> list.</summary>
        public void AddAccessory(iAccessory accessory)
        {
            this.Accessories.Add(accessory);
        }

        /// <summary>Returns the <see cref="iAccessory"/> which has the given <paramref name="address"/>, or NULL if the item is not in the list.</summary>
        public iAccessory GetAccessory(int address)
        {
            foreach (var acc in this.Accessories)
            {
                if (acc.Address == address) return acc;
            }

            return null;
        }


        /// <summary>Adds the given car to the <see cref="Cars"/> list.</summary>
        public void AddCar(iCar car)
        {
            this.Cars.Add(car);
        }

        /// <summary>Returns the <see cref="iCar"/> which has this <paramref name="id"/>, or NULL if the item is not in the list.</summary>
        public iCar GetLocomotive(string id)
        {
            foreach (var car in this.Cars)
            {
                if (car.Id.Equals(id)) return car;
            }

            return null;
        }

        /// <summary>Returns the <see cref="iCar"/> which has this address, or NULL if the item is not in the list.</summary>
        public iCar GetLocomotive(int address)
        {
            foreach (var car in this.Cars)
            {
                if ((car.Decoder != null) && (car.Decoder.Address == address)) return car;
            }

            return null;
        }

        #endregion

        #region EVENTS


        public event EventHandler<CommandStationConnectionStateChangedEventArgs> ConnectionStateChanged;
        protected virtual void OnConnectionStateChanged(CommandStationConnectionStateChangedEventArgs e)
        {
            this.ConnectionStateChanged?.Invoke(this, e);
        }

        public event EventHandler<CommandStationPowerModeChangedEventArgs> PowerModeChanged;
        protected virtual void OnPowerModeChanged(CommandStationPowerModeChangedEventArgs e)
        {
            this.PowerModeChanged?.Invoke(this, e);
        }

        public event EventHandler<System.EventArgs> Connected;
        protected virtual void OnConnected(System.EventArgs e)
        {
            this.Connected?.Invoke(this, e);
        }
        public event EventHandler<System.EventArgs> Disconnected;
        protected virtual void OnDisconnected(System.EventArgs e)
        {
            this.Disconnected?.Invoke(this, e);
        }


        public event EventHandler<CommandStationNewCarDetectedEventArgs> NewCarDetected;
        protected virtual void OnNewCarDetected(CommandStationNewCarDetectedEventArgs e)
        {
            this.NewCarDetected?.Invoke(this, e);
        }

        public event EventHandler<CommandStationNewAccessoryDetectedEventArgs> NewAccessoryDetected;
        protected virtual void OnNewAccessoryDetected(CommandStationNewAccessoryDetectedEventArgs e)
        {
            this.NewAccessoryDetected?.Invoke(this, e);
        }

        public event EventHandler<System.EventArgs> ConnectionLost;
        protected virtual void OnConnectionLost(System.EventArgs e)
        {
            this.ConnectionLost?.Invoke(this, e);
        }

        public event EventHandler<System.EventArgs> ShortCircuitOccurred;
        protected virtual void OnShortCircuitOccurred(System.EventArgs e)
        {
            this.ShortCircuitOccurred?.Invoke(this, e);
        }
        #endregion

        /// <summary>
        /// The constructor wires nothing, so a derived station must call this once. Items already
        /// in the lists at that point are not subscribed, and a second call subscribes every
        /// handler twice.
        /// </summary>
        protected virtual void InitializeComponent()
        {
            this.Cars.CollectionChanged += Cars_CollectionChanged;
            this.Accessories.CollectionChanged += Accessories_CollectionChanged;
            this.NewAccessoryDetected += CommandStation_NewAccessoryDetected;
            this.NewCarDetected += CommandStation_NewCarDetected;
        }

        /// <summary>
        /// Adding an accessory routes its BeforeStateChanged to the concrete station, and removing
        /// it detaches the handler again.
        /// </summary>
        private void Accessories_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (iAccessory newItem in e.NewItems)
                {
                    newItem.BeforeStateChanged += Accessory_StateChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (iAccessory oldItem in e.OldItems)
                {
                    oldItem.BeforeStateChanged -= Accessory_StateChanged;
                }
            }
        }

        /// <summary>
        /// Every car forwards function changes. Only Locomotive instances also forward speed
        /// changes.
        /// </summary>
        private void Cars_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    (e.NewItems[i] as iCar).SetFunctionState += Car_SetFunctionState;
                    if (e.NewItems[i] is Locomotive)
                    {
                        (e.NewItems[i] as Locomotive).SetSpeed += Locomotive_SetSpeed;
                    }
                }
            }

            if (e.OldItems != null)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    (e.OldItems[i] as iCar).SetFunctionState -= Car_SetFunctionState;
                    if (e.OldItems[i] is Locomotive)
                    {
                        (e.OldItems[i] as Locomotive).SetSpeed -= Locomotive_SetSpeed;
                    }
                }
            }
        }

        protected abstract void Accessory_StateChanged(object sender, AccessoryStateChangedEventArgs e);
        protected abstract void Car_SetFunctionState(object sender, CarFunctionStateChangedEventArgs e);
        protected abstract void Locomotive_SetSpeed(object sender, LocomotiveSpeedChangedEventArgs e);

        /// <summary>
        /// Detected accessories go into Accessories, whose CollectionChanged handler then
        /// subscribes to their state changes.
        /// </summary>
        private void CommandStation_NewAccessoryDetected(object sender, CommandStationNewAccessoryDetectedEventArgs e)
        {
            this.Accessories.Add(e.Accessory);
        }

        /// <summary>
        /// Detected cars go into Cars, which subscribes their function and, for locomotives, speed
        /// changes.
        /// </summary>
        private void CommandStation_NewCarDetected(object sender, CommandStationNewCarDetectedEventArgs e)
        {
            this.Cars.Add(e.Locomotive);
        }

        /// <summary>
        /// The name of the connection the station talks over; empty when there is no usable
        /// connection.
        /// </summary>
        public virtual string GetBandName()
        {
            return IsConnected ? (Name ?? Model ?? string.Empty) : string.Empty;
        }

        /// <summary>
        /// Holds the station's own traffic to the track while a decoder is read; ResumeAsync lets
        /// it go on. A station without such traffic has nothing to hold.
        /// </summary>
        public virtual Task StopAsync()
        {
            return Task.CompletedTask;
        }

        public virtual Task ResumeAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Switches the load control test of the car's decoder on or off. False when the station
        /// cannot do it.
        /// </summary>
        public virtual Task<bool> SetLocomotiveLoadControlTest(iCar car, bool isEnabled)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// The motor drive value the car's decoder measured last, or null when the station has no
        /// reading.
        /// </summary>
        public virtual Task<CommandStationMeasurement> GetLocomotiveMeasurementMotorDriveValue(iCar car)
        {
            return Task.FromResult<CommandStationMeasurement>(null);
        }
    }
}
