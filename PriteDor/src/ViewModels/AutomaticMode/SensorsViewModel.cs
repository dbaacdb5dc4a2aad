/*
 * Exposes a sensor-equipped device to a screen through four fixed slots, Sensor1 to Sensor4. The
 * Sensors getter fetches the sensor array from CurrentObject on first read and caches it. Each
 * sensor with live state gets a handler that re-raises changes under the slot's property names.
 * Every slot property goes through Sensors, checking HasSensorN first and then the sensor's own
 * Has flags, so a missing sensor or feature reads as false or empty, and writes apply only once
 * IsLoaded is true. When the device is also a command station, track power can be read, toggled by
 * a command, and refreshed from the station's PowerModeChanged event.
 */
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using BrilaTor.EventArgs;

namespace PriteDor.ViewModels.AutomaticMode
{
    /// <summary>
    /// View model for the sensors screen. It exposes up to four sensors through fixed Sensor1 to
    /// Sensor4 properties for XAML binding, plus track power for command stations.
    /// </summary>
    public class SensorsViewModel : BaseViewModel
    {
        /// <summary>
        /// The equipment passed to the constructor. It is the source of the sensor array, the
        /// sensor flags and, when it is a command station, the track power.
        /// </summary>
        public IEquipmentSensors CurrentObject { get; private set; }

        /// <summary>
        /// Backing cache for Sensors. It stays null until GetEquipmentSensors returns a non-null
        /// array.
        /// </summary>
        private IEquipmentSensor[] sensors;

        /// <summary>
        /// The sensor array is not fetched here. The first read of Sensors, usually from a binding,
        /// triggers the fetch.
        /// </summary>
        public SensorsViewModel(IEquipmentSensors currentObject)
        {
            this.CurrentObject = currentObject;
            this.Title = Translation.GetTranslation("title.automaticModeSensors");


            // This handler raises directly, without marshalling to the main thread, and is never
            // detached.
            if (this.CurrentObject is ICommandStation)
            {
                (this.CurrentObject as ICommandStation).PowerModeChanged += (s, e) =>
                {
                    // Raising TrackPowerState makes bindings call the getter again, and the getter
                    // reads the current value from the station.
                    OnPropertyChanged(nameof(this.TrackPowerState));
                };
            }



            // The Command is built without a CanExecute delegate, so it never reports itself as
            // disabled.
            this.ToogleTrackPowerState = new Command(this.ExecuteToogleTrackPowerState);
        }

        /// <summary>
        /// Bound by the view to flip track power. It runs ExecuteToogleTrackPowerState.
        /// </summary>
        public ICommand ToogleTrackPowerState { get; private set; }

        /// <summary>
        /// Assumes CurrentObject is an ICommandStation. Otherwise the as-cast yields null and this
        /// throws NullReferenceException.
        /// </summary>
        private void ExecuteToogleTrackPowerState()
        {
            // Reads the current power and writes the opposite, for example true becomes false. No
            // notification is raised here, so the displayed TrackPowerState updates through the
            // PowerModeChanged handler attached in the constructor.
            if ((this.CurrentObject as ICommandStation).TrackPowerState)
            {
                (this.CurrentObject as ICommandStation).TrackPowerState = false;
            }
            else
            {
                (this.CurrentObject as ICommandStation).TrackPowerState = true;
            }
        }

        /// <summary>
        /// Read-only for bindings. Power is changed through the ToogleTrackPowerState command.
        /// </summary>
        public bool TrackPowerState
        {
            get
            {
                // Reports power off for equipment that is not a command station, so the binding
                // still gets a value.
                if (!(this.CurrentObject is ICommandStation))
                {
                    return false;
                }

                // Nothing is cached, so each read queries the station again.
                return (this.CurrentObject as ICommandStation).TrackPowerState;
            }
        }

        public bool HasSensors
        {
            // Passes through the equipment's own flag. It does not look at the Sensors array.
            get => this.CurrentObject.HasEquipmentSensors;
        }

        public bool HasSensorsLiveState
        {
            // Equipment-level flag, separate from each sensor's HasLiveState, which decides
            // whether a handler is attached.
            get => this.CurrentObject.HasSensorsLiveState;
        }

        public IEquipmentSensor[] Sensors
        {
            get
            {
                // Loaded once. A null result is not cached, so GetEquipmentSensors is called again
                // on every read, and the HasSensorN checks treat a null array as no sensors.
                if (this.sensors == null)
                {
                    // Assigned before the null check, so a null result leaves the cache empty and
                    // the next read calls again.
                    this.sensors = this.CurrentObject.GetEquipmentSensors();

                    if (sensors != null)
                    {
                        // Walks every element, including any past the fourth. Those still get
                        // handlers, but the names they raise, such as "Sensor5LiveState", have no
                        // matching property here.
                        for (int i = 0; i < sensors.Length; i++)
                        {
                            if (sensors[i].HasLiveState)
                            {
                                // Sensors are numbered from 1, matching the SensorN property
                                // names. Example: sensors[2] raises "Sensor3LiveState" and
                                // "Sensor3Image". sensorId is copied per iteration so each lambda
                                // keeps its own number.
                                int sensorId = i + 1;

                                // Handlers are attached only once because the array is cached.
                                // They are never removed.
                                sensors[i].PropertyChanged += (sender, e) =>
                                {
                                    // Only LiveState changes are forwarded. A model-side change to
                                    // Name or IsInverted raises nothing for the SensorN
                                    // properties.
                                    if (e.PropertyName.Equals(nameof(IEquipmentSensor.LiveState)))
                                    {
                                        // Property names are built as strings. They must match the
                                        // SensorNLiveState and SensorNImage properties exactly,
                                        // and only sensors 1 to 4 have bindings.
                                        OnPropertyChanged($"Sensor{sensorId}LiveState");
                                        // The image depends on the live state, so it has to be
                                        // re-raised with it or the bell icon would stay stale.
                                        OnPropertyChanged($"Sensor{sensorId}Image");
                                    }
                                };
                            }
                        }
                    }
                }

                // Can still be null when the equipment returned no array. All callers below reach
                // it only through HasSensorN.
                return this.sensors;
            }
        }

        /// <summary>
        /// The Sensor1 to Sensor4 blocks are identical apart from the index. Each HasSensorN guards
        /// every later access to Sensors[N-1].
        /// </summary>
        public bool HasSensor1
        {
            // With a null array the null-conditional gives a null int?, and null > 0 is false. An
            // array of length 1 gives true, and length 0 gives false.
            get => this.Sensors?.Length > 0;
        }
        #region Name
        public bool HasSensor1Name
        {
            get
            {
                if (!this.HasSensor1)
                {
                    return false;
                }

                // Sensors is already cached by the HasSensor1 read above, so this indexing does
                // not fetch again.
                return this.Sensors[0].HasName;
            }
        }

        public string Sensor1Name
        {
            get
            {
                // Returns an empty string when the sensor is missing or has no name, never null.
                if (!this.HasSensor1Name)
                {
                    return string.Empty;
                }

                // Returns the model's value as is.
                return this.Sensors[0].Name;
            }
            set
            {
                // Writes only after the page has loaded and only when the sensor supports a name.
                // Otherwise the value is dropped silently.
                if (this.IsLoaded)
                {
                    if (this.HasSensor1Name)
                    {
                        this.Sensors[0].Name = value;
                        // Raised after the model write so bindings read the new value back through
                        // the getter.
                        OnPropertyChanged(nameof(this.Sensor1Name));
                    }
                }
            }
        }
        #endregion
        #region IsInverted
        public bool HasSensor1IsInverted
        {
            get
            {
                if (!this.HasSensor1)
                {
                    return false;
                }

                // Whether the sensor supports inversion at all. This gates both reading and
                // writing Sensor1IsInverted.
                return this.Sensors[0].HasIsInverted;
            }
        }

        public bool Sensor1IsInverted
        {
            get
            {
                if (!this.HasSensor1IsInverted)
                {
                    return false;
                }

                // Reports false both when inversion is unsupported and when it is supported but
                // off.
                return this.Sensors[0].IsInverted;
            }
            set
            {
                if (this.IsLoaded)
                {
                    if (this.HasSensor1IsInverted)
                    {
                        // The write goes to the sensor object shared with the model, so it is
                        // visible to anything else holding that sensor.
                        this.Sensors[0].IsInverted = value;
                        OnPropertyChanged(nameof(this.Sensor1IsInverted));
                    }
                }
            }
        }

        /// <summary>
        /// The wrapper checks only that the sensor exists, not HasSensor1IsInverted. It passes
        /// IsInvertedCv whatever the sensor returns.
        /// </summary>
        public ConfigurationVariableViewModel Sensor1IsInvertedCv
        {
            get
            {
                if (!this.HasSensor1)
                {
                    // Always returns a new wrapper, with a null variable when there is no sensor.
                    // Each read creates a fresh instance.
                    return new ConfigurationVariableViewModel(null);
                }

                return new ConfigurationVariableViewModel(this.Sensors[0].IsInvertedCv);
            }
        }
        #endregion
        #region LiveState
        public bool HasSensor1LiveState
        {
            get
            {
                if (!this.HasSensor1)
                {
                    return false;
                }

                // True only for a sensor whose own flag is set. Those are the same sensors that
                // got a PropertyChanged handler in Sensors.
                return this.Sensors[0].HasLiveState;
            }
        }

        public bool Sensor1LiveState
        {
            get
            {
                if (!this.HasSensor1LiveState)
                {
                    // Missing sensors and sensors without live state both read as inactive.
                    return false;
                }

                // Read live on each call. The Sensors handler raises this name whenever the
                // model's LiveState changes.
                return this.Sensors[0].LiveState;
            }
        }

        public string Sensor1Image
        {
            get
            {
                // Inactive or unavailable shows the empty bell in normal colour. Active shows the
                // ringing bell highlighted.
                if (!Sensor1LiveState)
                {
                    // Same icon category as the active case. Only the icon name and the colour
                    // differ between the two states.
                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.communication, "notifications_none", BrilaTor.Enums.eIconColor.white);
                }

                return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.communication, "notifications_active", BrilaTor.Enums.eIconColor.red);
            }
        }
        #endregion


        public bool HasSensor2
        {
            // True only for arrays of length 2 or more. For example, length 1 makes every Sensor2
            // property report false or empty.
            get => this.Sensors?.Length > 1;
        }
        #region Name
        public bool HasSensor2Name
        {
            get
            {
                if (!this.HasSensor2)
                {
                    return false;
                }

                // Index 1 is the second sensor. Sensor2 properties always use index 1.
                return this.Sensors[1].HasName;
            }
        }

        public string Sensor2Name
        {
            get
            {
                if (!this.HasSensor2Name)
                {
                    return string.Empty;
                }

                return this.Sensors[1].Name;
            }
            set
            {
                if (this.IsLoaded)
                {
                    if (this.HasSensor2Name)
                    {
                        this.Sensors[1].Name = value;
                        // Only Sensor2Name is raised. HasSensor2Name is unchanged because a name
                        // write does not alter the HasName flag here.
                        OnPropertyChanged(nameof(this.Sensor2Name));
                    }
                }
            }
        }
        #endregion
        #region IsInverted
        public bool HasSensor2IsInverted
        {
            get
            {
                if (!this.HasSensor2)
                {
                    return false;
                }

                return this.Sensors[1].HasIsInverted;
            }
        }

        public bool Sensor2IsInverted
        {
            get
            {
                if (!this.HasSensor2IsInverted)
                {
                    return false;
                }

                return this.Sensors[1].IsInverted;

            }
            set
            {
                if (this.IsLoaded)
                {
                    if (this.HasSensor2IsInverted)
                    {
                        this.Sensors[1].IsInverted = value;
                        OnPropertyChanged(nameof(this.Sensor2IsInverted));
                    }
                }
            }
        }

        public ConfigurationVariableViewModel Sensor2IsInvertedCv
        {
            get
            {
                if (!this.HasSensor2)
                {
                    return new ConfigurationVariableViewModel(null);
                }

                // Builds a new wrapper on each read. Bindings that hold the old wrapper keep
                // pointing at it.
                return new ConfigurationVariableViewModel(this.Sensors[1].IsInvertedCv);
            }
        }
        #endregion
        #region LiveState
        public bool HasSensor2LiveState
        {
            get
            {
                if (!this.HasSensor2)
                {
                    return false;
                }

                return this.Sensors[1].HasLiveState;
            }
        }

        public bool Sensor2LiveState
        {
            get
            {
                if (!this.HasSensor2LiveState)
                {
                    return false;
                }

                // Refreshed by the "Sensor2LiveState" notification built in Sensors for the
                // element at index 1.
                return this.Sensors[1].LiveState;
            }
        }

        public string Sensor2Image
        {
            get
            {
                if (!Sensor2LiveState)
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.communication, "notifications_none", BrilaTor.Enums.eIconColor.white);
                }

                return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.communication, "notifications_active", BrilaTor.Enums.eIconColor.red);
            }
        }
        #endregion


        public bool HasSensor3
        {
            // True only for arrays of length 3 or more.
            get => this.Sensors?.Length > 2;
        }
        #region Name
        public bool HasSensor3Name
        {
            get
            {
                if (!this.HasSensor3)
                {
                    return false;
                }

                return this.Sensors[2].HasName;
            }
        }

        public string Sensor3Name
        {
            get
            {
                if (!this.HasSensor3Name)
                {
                    return string.Empty;
                }

                return this.Sensors[2].Name;
            }
            set
            {
                if (this.IsLoaded)
                {
                    if (this.HasSensor3Name)
                    {
                        // Reached only after IsLoaded and HasSensor3Name are both true. Otherwise
                        // the assignment is dropped without notification.
                        this.Sensors[2].Name = value;
                        OnPropertyChanged(nameof(this.Sensor3Name));
                    }
                }
            }
        }
        #endregion
        #region IsInverted
        public bool HasSensor3IsInverted
        {
            get
            {
                if (!this.HasSensor3)
                {
                    return false;
                }

                return this.Sensors[2].HasIsInverted;
            }
        }

        public bool Sensor3IsInverted
        {
            get
            {
                if (!this.HasSensor3IsInverted)
                {
                    return false;
                }

                return this.Sensors[2].IsInverted;

            }
            set
            {
                if (this.IsLoaded)
                {
                    if (this.HasSensor3IsInverted)
                    {
                        this.Sensors[2].IsInverted = value;
                        OnPropertyChanged(nameof(this.Sensor3IsInverted));
                    }
                }
            }
        }

        public ConfigurationVariableViewModel Sensor3IsInvertedCv
        {
            get
            {
                if (!this.HasSensor3)
                {
                    return new ConfigurationVariableViewModel(null);
                }

                // Index 2 matches the HasSensor3 length check above.
                return new ConfigurationVariableViewModel(this.Sensors[2].IsInvertedCv);
            }
        }
        #endregion
        #region LiveState
        public bool HasSensor3LiveState
        {
            get
            {
                if (!this.HasSensor3)
                {
                    return false;
                }

                return this.Sensors[2].HasLiveState;
            }
        }

        public bool Sensor3LiveState
        {
            get
            {
                if (!this.HasSensor3LiveState)
                {
                    return false;
                }

                // Notified under the name "Sensor3LiveState", which Sensors builds from index 2
                // plus 1.
                return this.Sensors[2].LiveState;
            }
        }

        public string Sensor3Image
        {
            get
            {
                if (!Sensor3LiveState)
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.communication, "notifications_none", BrilaTor.Enums.eIconColor.white);
                }

                return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.communication, "notifications_active", BrilaTor.Enums.eIconColor.red);
            }
        }
        #endregion


        public bool HasSensor4
        {
            // True only for arrays of length 4 or more. Any fifth or later sensor is never exposed
            // by a property here.
            get => this.Sensors?.Length > 3;
        }
        #region Name
        public bool HasSensor4Name
        {
            get
            {
                if (!this.HasSensor4)
                {
                    return false;
                }

                return this.Sensors[3].HasName;
            }
        }

        public string Sensor4Name
        {
            get
            {
                if (!this.HasSensor4Name)
                {
                    return string.Empty;
                }

                return this.Sensors[3].Name;
            }
            set
            {
                if (this.IsLoaded)
                {
                    if (this.HasSensor4Name)
                    {
                        this.Sensors[3].Name = value;
                        // Same flow as the other slots: write to the model, then notify so the
                        // getter is read again.
                        OnPropertyChanged(nameof(this.Sensor4Name));
                    }
                }
            }
        }
        #endregion
        #region IsInverted
        public bool HasSensor4IsInverted
        {
            get
            {
                if (!this.HasSensor4)
                {
                    return false;
                }

                return this.Sensors[3].HasIsInverted;
            }
        }

        public bool Sensor4IsInverted
        {
            get
            {
                if (!this.HasSensor4IsInverted)
                {
                    return false;
                }

                return this.Sensors[3].IsInverted;

            }
            set
            {
                if (this.IsLoaded)
                {
                    if (this.HasSensor4IsInverted)
                    {
                        this.Sensors[3].IsInverted = value;
                        OnPropertyChanged(nameof(this.Sensor4IsInverted));
                    }
                }
            }
        }

        public ConfigurationVariableViewModel Sensor4IsInvertedCv
        {
            get
            {
                if (!this.HasSensor4)
                {
                    return new ConfigurationVariableViewModel(null);
                }

                // As in the other slots, a missing fourth sensor still yields a wrapper around
                // null rather than null itself.
                return new ConfigurationVariableViewModel(this.Sensors[3].IsInvertedCv);
            }
        }
        #endregion
        #region LiveState
        public bool HasSensor4LiveState
        {
            get
            {
                if (!this.HasSensor4)
                {
                    return false;
                }

                return this.Sensors[3].HasLiveState;
            }
        }

        public bool Sensor4LiveState
        {
            get
            {
                if (!this.HasSensor4LiveState)
                {
                    return false;
                }

                // The last slot. The live state reaches the UI only if the fourth sensor had
                // HasLiveState when Sensors was first loaded.
                return this.Sensors[3].LiveState;
            }
        }

        public string Sensor4Image
        {
            get
            {
                if (!Sensor4LiveState)
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.communication, "notifications_none", BrilaTor.Enums.eIconColor.white);
                }

                // Active state for the fourth slot. It uses the same red ringing-bell path as the
                // other three slots.
                return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.communication, "notifications_active", BrilaTor.Enums.eIconColor.red);
            }
        }
        #endregion
    }
}
