using BrilaTor.Models.Accessories;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor;
using BrilaTor.EventArgs;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.CommandStations.Esu.Platform2;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using PriteDor.Interfaces;
using PriteDor.Interfaces.CommandStation;

namespace PriteDor.Models.Implementions
{
    public abstract partial class EsuPlatform2Base : BaseCommandStation, IManagedCars, IManagedAccessories, IAutomaticMode, INotifyPropertyChanged, IDecoderDetails, IProgramingTrack
    {
        List<IManagedCar> managedCars;

        /// <summary>
        /// Gets the  bases.
        /// </summary>
        /// <value>
        /// The  bases.
        /// </value>
        public Base CommandStation { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="BaseCommandStation" /> has managed cars.
        /// </summary>
        /// <value>
        ///   <c>true</c> if has managed cars; otherwise, <c>false</c>.
        /// </value>
        public bool HasManagedCars { get; } = true;
                
        public EsuPlatform2Base(Base commandStation) : base(commandStation)
        {
            CommandStation = commandStation;
            // The station's PowerModeChanged event is forwarded through OnPowerModeChanged. The
            // lambda keeps this adapter referenced for as long as the Base instance lives.
            commandStation.PowerModeChanged += (sender, e) =>
            {
                OnPowerModeChanged(e);
            };
            HasTrackPowerState = true;
            HasConfigurationSaveState = true;
        }

        #region CommandStation Power
        public override bool TrackPowerState
        {
            // Track power counts as on when bit 1 (value 2) or bit 2 (value 4) of PowerMode is
            // set. For example, PowerMode 6 reads as on and PowerMode 1 reads as off.
            get => ((CommandStation.PowerMode & (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain) > 0)
                || ((CommandStation.PowerMode & (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg) > 0);
            set
            {
                if(value != TrackPowerState)
                {
                    // The setter writes only when the requested state differs from the state read.
                    // Switching on always writes 2 and switching off always writes 0, so any other
                    // bits that were set in PowerMode are cleared by either write.
                    CommandStation.PowerMode = value ? (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain : (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;
                }
            }
        }

        public override Task<bool> ToggleTrackPowerState()
        {
            return CommandStation.TogglePowerMode();
        }

        public override bool ConfigurationSaveState
        {
            get => false;
            // Assigning to value here has no effect, so the setter discards whatever is passed.
            // ConfigurationSaveState always reads false.
            set => value = false;
        }

        public override Task<bool> SaveCurrentConfiguration()
        {
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();
            // The result is always true and nothing is sent to the station. The task completes on
            // a thread-pool thread, so continuations may resume off the caller's thread.
            Task.Run(() =>
            {
                response.SetResult(true);
            });
            return response.Task;
        }

        #endregion

        #region Manage Cars
        /// <summary>
        /// Gets the managed cars.
        /// </summary>
        /// <returns></returns>
        public IManagedCar[] GetManagedCars()
        {
            // The list is built once from CommandStation.Cars on first call and reused afterwards.
            // Cars added to or removed from the station later are not reflected here. Each call
            // returns a fresh array, but the wrapped objects are the same ones every time.
            if (managedCars == null)
            {
                managedCars = new List<IManagedCar>();
                foreach (var car in CommandStation.Cars)
                {
                    // The constructor of each wrapper sends a "locodesc" request and blocks on it.
                    // Building this list therefore costs one station round trip per car.
                    managedCars.Add(new EsuPlatform2ManagedCar(car));
                }
            }
            return managedCars.ToArray();
        }

        /// <summary>
        /// Adds a car with the given address to the station's car list, as new accessories are
        /// added in GetManagedAccessories.
        /// </summary>
        public IManagedCar AddManagedCar(ushort address)
        {
            var car = new Locomotive(CommandStation, address.ToString());
            if (car.Decoder != null)
                car.Decoder.Address = address;
            CommandStation.AddCar(car);
            managedCars = null;
            NewCarDetected?.Invoke(this, new System.EventArgs());
            return new EsuPlatform2ManagedCar(car);
        }

        public void RemoveManagedCar(IManagedCar managedCar)
        {
            CommandStation.Cars.Remove(((EsuPlatform2ManagedCar)managedCar).Car);
            managedCars = null;
        }
        #endregion

        #region Read Decoder Details
        /// <summary>
        /// Occurs when [new car detected].
        /// </summary>
        public event EventHandler<System.EventArgs> NewCarDetected;

        /// <summary>
        /// Reads the decoder detail.
        /// </summary>
        /// <param name="data">The car identifier, or null for the programming track.</param>
        /// <returns></returns>
        public Task<IDecoderDetail> ReadDecoderDetail(string data, CancellationTokenSource cancellationTokenSource = null)
        {
            TaskCompletionSource<IDecoderDetail> response = new TaskCompletionSource<IDecoderDetail>();
            Task.Run(() =>
            {
                iCar car = null;
                // A null id selects the programming track. In that case the station's
                // ProgrammingInterface is switched and is not restored afterwards, whether the
                // read succeeds or fails.
                if (data == null) // programming track
                {
                    CommandStation.ProgrammingInterface = BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg;
                    // This is a temporary locomotive with id "3" and a null third argument. It is
                    // not added to CommandStation.Cars.
                    car = new Locomotive(CommandStation, "3", null);
                }
                else // car track
                {
                    foreach (var element in CommandStation.Cars)
                    {
                        if (element.Id.Equals(data))
                        {
                            car = element;
                            break;
                        }
                    }
                    // When no car matches the id, the task completes with null rather than
                    // faulting. Callers must treat null as "not found or unreadable".
                    if (car == null)
                    {
                        response.SetResult(null);
                        return;
                    }
                }
                // The current AutomaticReadConfigurationVariable flag is saved and forced to true
                // for the reads. Both the success path and the catch path put it back. Any new
                // exit path added between here and there must restore it too.
                bool read = car.Decoder.AutomaticReadConfigurationVariable;
                car.Decoder.AutomaticReadConfigurationVariable = true;
                try
                {
                    
                    // Each GetConfigurationVariable call is made with the automatic read flag set.
                    // A missing value becomes 0 through GetValueOrDefault, so a failed read yields
                    // "0" rather than an empty string.
                    DecoderDetail decoderDetails = new DecoderDetail()
                    {
                        ManufacturerId = car.Decoder.GetConfigurationVariable(0, 0, 8,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString(),
                        Model = car.Decoder.GetConfigurationVariable(0, 0, 7,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString(),
                        ManufacturerName = car.Decoder.GetConfigurationVariable(0, 255, 257,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString("X2"),
                        DecoderAddress = car.Decoder.GetConfigurationVariable(0, 0, 1,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString(),
                    };

                    // read product
                    decoderDetails.Product = car.Decoder.GetConfigurationVariable(0, 255, 261,
                        BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString()
                        + car.Decoder.GetConfigurationVariable(0, 255, 262,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString()
                        + car.Decoder.GetConfigurationVariable(0, 255, 263,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString()
                        + car.Decoder.GetConfigurationVariable(0, 255, 264,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString()
                            ;
                    // read serial nummer
                    decoderDetails.Serial = car.Decoder.GetConfigurationVariable(0, 255, 268,
                        BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString("X2")
                        + car.Decoder.GetConfigurationVariable(0, 255, 267,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString("X2")
                        + car.Decoder.GetConfigurationVariable(0, 255, 266,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString("X2")
                        + car.Decoder.GetConfigurationVariable(0, 255, 265,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString("X2")
                            ;
                    // read assembly time
                    DateTime assemblyTime = new DateTime(2000, 1, 1, 0, 0, 0);
                    // The same high-to-low order builds an 8-digit hex number, which is parsed as
                    // a count of seconds since 2000-01-01. For example, "00000E10" is 3600 seconds
                    // and lands on the same date.
                    assemblyTime = assemblyTime.AddSeconds(
                        int.Parse(
                            car.Decoder.GetConfigurationVariable(0, 255, 272,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString("X2")
                        + car.Decoder.GetConfigurationVariable(0, 255, 271,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString("X2")
                        + car.Decoder.GetConfigurationVariable(0, 255, 270,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString("X2")
                        + car.Decoder.GetConfigurationVariable(0, 255, 269,
                            BrilaTor.Enums.eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString("X2"),
                            System.Globalization.NumberStyles.HexNumber));
                    // ToLongDateString formats the date using the current culture, so the text
                    // varies with the device language.
                    decoderDetails.AssembledDate = assemblyTime.ToLongDateString();

                    car.Decoder.AutomaticReadConfigurationVariable = read;
                    response.SetResult(decoderDetails);
                }
                catch (Exception)
                {
                    car.Decoder.AutomaticReadConfigurationVariable = read;
                    response.SetResult(null);
                }
            });
            return response.Task;
        }
        #endregion

        #region Programming Track
        public bool IsProgramingTrackEnabled 
        {
            get => CommandStation.ProgrammingInterface == BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg;
            set
            {
                // Disabling selects the main-track interface rather than restoring the interface that was active
                // before.
                CommandStation.ProgrammingInterface = value ? BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg : BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain;
            }
        }

        IProgramingTrackCar programingTrackCar;
        
        /// <summary>
        /// Gets the car.
        /// </summary>
        /// <returns></returns>
        public IProgramingTrackCar GetCar()
        {
            // The programming track car is created lazily and cached for the lifetime of this
            // adapter.
            if (programingTrackCar == null)
            {
                programingTrackCar = new ProgramingTrackCar(this);
            }
            return programingTrackCar;
        }

        public partial class ProgramingTrackCar : IProgramingTrackCar, ICar
        {
            iCar locomotive;

            /// <summary>
            /// Gets the command station.
            /// </summary>
            /// <value>
            /// The command station.
            /// </value>
            public EsuPlatform2Base CommandStation { get; private set; }

            public ProgramingTrackCar(EsuPlatform2Base commandStation)
            {
                CommandStation = commandStation;
            }

            /// <summary>
            /// Gets the locomotive.
            /// </summary>
            /// <value>
            /// The locomotive.
            /// </value>
            public iCar Locomotive
            {
                get
                {
                    if (locomotive == null)
                    {
                        // The locomotive is created on first access and cached. It uses the same
                        // id "3" as the programming-track read in ReadDecoderDetail, but it is a
                        // separate instance from that one.
                        locomotive = new Locomotive(CommandStation.CommandStation, "3", null);
                    }
                    return locomotive;
                }
            }

            public bool ShowSaveIcon => false;

            /// <summary>
            /// The car on the programming track is only read, so it offers no function keys and
            /// keeps no changes to store or dismiss.
            /// </summary>
            public IManagedCarFunctionKey[] Functions => new IManagedCarFunctionKey[] { };

            public void StoreChanges()
            {
            }

            public void DismissChanges()
            {
            }
        }

        #endregion

        #region Decoder Details
        /// <summary>
        /// Class DecoderDetail.
        /// </summary>
        /// <seealso cref="PriteDor.Interfaces.CommandStation.IDecoderDetail" />
        public class DecoderDetail : IDecoderDetail
        {
            /// <summary>
            /// Gets a value indicating whether this <see cref="iDecoderDetail" /> has decoder detail.
            /// </summary>
            /// <value>
            ///   <c>true</c> if has decoder detail; otherwise, <c>false</c>.
            /// </value>
            public bool HasDecoderDetail { get; } = true;

            /// <summary>
            /// Gets or sets the decoder address.
            /// </summary>
            /// <value>
            /// The decoder address.
            /// </value>
            public string DecoderAddress { get; set; }  = string.Empty;

            /// <summary>
            /// Gets or sets the firmware update available.
            /// </summary>
            /// <value>
            /// The firmware update available.
            /// </value>
            public bool IsFirmwareUpdateAvailable { get; set; }

            /// <summary>
            /// Installs the firmware update.
            /// </summary>
            /// <returns></returns>
            public async Task<bool> InstallFirmwareUpdate(BrilaTor.Interfaces.IProgressState progressStateInfo, byte[] data = null)
            {
                return false;
            }

            /// <summary>
            /// Gets or sets the manufacturer identifier.
            /// </summary>
            /// <value>
            /// The manufacturer identifier.
            /// </value>
            public string ManufacturerId { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the name of the manufacturer.
            /// </summary>
            /// <value>
            /// The name of the manufacturer.
            /// </value>
            public string ManufacturerName { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the model.
            /// </summary>
            /// <value>
            /// The model.
            /// </value>
            public string Model { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the product.
            /// </summary>
            /// <value>
            /// The product.
            /// </value>
            public string Product { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the serial.
            /// </summary>
            /// <value>
            /// The serial.
            /// </value>
            public string Serial { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the assembled date.
            /// </summary>
            /// <value>
            /// The assembled date.
            /// </value>
            public string AssembledDate { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the firmware.
            /// </summary>
            /// <value>
            /// The firmware.
            /// </value>
            public string Firmware { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the soldera type number.
            /// </summary>
            /// <value>
            /// The soldera type number.
            /// </value>
            public string SolderaArticleNumber { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the firmware update information.
            /// </summary>
            /// <value>
            /// The firmware update information.
            /// </value>
            public string FirmwareUpdateInformation { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the connector plug.
            /// </summary>
            /// <value>
            /// The connector plug.
            /// </value>
            public BrilaTor.Enums.eConnectorPlug ConnectorPlug { get; set; } = BrilaTor.Enums.eConnectorPlug.Special;

            /// <summary>
            /// Gets or sets a value indicating whether this instance is sound.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is sound; otherwise, <c>false</c>.
            /// </value>
            public bool IsSound { get; set; }

            /// <summary>
            /// Gets or sets the database entry.
            /// </summary>
            /// <value>
            /// The database entry.
            /// </value>
            public BrilaTor.Models.DataStore.DecoderModel DatabaseEntry { get; set; } = null;
        }
        #endregion

        #region Managed Accessories

        /// <summary>
        /// Gets the managed accssories.
        /// </summary>
        /// <returns>
        /// The managed accssories.
        /// </returns>
        public IManagedAccessory[] GetManagedAccessories()
        {            
            // Like the car list, the accessory wrappers are built once and the collection is
            // cached.
            if (managedAccessories == null)
            {
                managedAccessories = new ObservableCollection<IManagedAccessory>();
                foreach (var accessory in CommandStation.Accessories)
                {
                    managedAccessories.Add(new EsuPlatform2ManagedAccessory(this, accessory));
                }
                // The handler only reacts to added items whose Id is empty, meaning accessories
                // that do not yet exist on the station. For each one a new Switch is created and
                // added to the station. Removals and items that already have an id are ignored
                // here.
                managedAccessories.CollectionChanged += (sender, e) =>
                {
                    if(e.NewItems != null)
                    {
                        foreach(IManagedAccessory item in e.NewItems)
                        {
                            // Id.Equals throws if an added item's Id is null. Only items whose Id
                            // is exactly empty are created on the station.
                            if (item.Id.Equals(string.Empty))
                            {
                                iAccessory accessory = new Switch(CommandStation);
                                accessory.Name1 = item.Name1;
                                accessory.Name2 = item.Name2;
                                accessory.Name3 = item.Name3;
                                // SymbolIndex is cast straight to eEsuAccessoryIcon, so the byte
                                // values must line up with that enum.
                                accessory.Symbol = (BrilaTor.Enums.RailCom.eEsuAccessoryIcon)item.SymbolIndex;
                                CommandStation.AddAccessory(accessory);                                
                            }
                        }
                    }
                };
            }
            // A copy is returned, so adding to the returned array does not reach the collection or
            // trigger CollectionChanged. Only code holding the managedAccessories field can
            // trigger the handler.
            return managedAccessories.ToArray();
        }

        /// <summary>
        /// Adds a switch with the given address to the station's accessory list.
        /// </summary>
        public IManagedAccessory AddManagedAccessory(ushort address)
        {
            iAccessory accessory = new Switch(CommandStation, address: address);
            CommandStation.AddAccessory(accessory);
            managedAccessories = null;
            return new EsuPlatform2ManagedAccessory(this, accessory);
        }

        public void RemoveManagedAccessory(IManagedAccessory managedAccessory)
        {
            CommandStation.Accessories.Remove(((EsuPlatform2ManagedAccessory)managedAccessory).Accessory);
            managedAccessories = null;
        }
        ObservableCollection<IManagedAccessory> managedAccessories;
        #endregion

        #region Automatic Mode
        public bool HasAutomaticMode { get; }

        public bool HasScenario { get; }

        /// <summary>
        /// Automatic mode is not supported here. The Has* flags keep their default of false, and
        /// the scenario members return null.
        /// </summary>
        public IAutomaticModeScenario[] GetAutomaticModeScenarios()
        {
            return null;
        }

        public bool HasMultipleScenarios { get; }

        public bool HasAutomaticModeIsRunning { get; }

        public bool AutomaticModeIsRunning { get; set; }

        public IAutomaticModeScenario AutomaticModeActiveScenario { get; }

        public IAutomaticModeScenarioState AutomaticModeActiveScenarioState { get; }

        public IAutomaticModeScenario AutomaticModeImportScenario(AutomaticModeScenario automaticModeScenario)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Class EsuPlatform2ManagedCar.  Implements the <see cref="PriteDor.Interfaces.CommandStation.IManagedCar" />
        /// </summary>
        /// <seealso cref="PriteDor.Interfaces.CommandStation.IManagedCar" />
        public partial class EsuPlatform2ManagedCar : IManagedCar, ICar
        {
            ushort addressOriginal;
            ushort? address;
            string name = string.Empty;
            string nameOriginal;
            BrilaTor.Enums.RailCom.eEsuLocoType locomotiveTypeOriginal = BrilaTor.Enums.RailCom.eEsuLocoType.LOCO_TYPE_MISC;
            BrilaTor.Enums.RailCom.eEsuLocoType locomotiveType;
            int imageIndexOriginal = 3;
            int? imageIndex;
            List<IManagedCarFunctionKey> functionKeys;
            bool showSaveIcon = true;

            /// <summary>
            /// Gets the car.
            /// </summary>
            /// <value>
            /// The car.
            /// </value>
            public iCar Car { get; private set; }

            /// <summary>
            /// Removes the car from its station's car list.
            /// </summary>
            public void Delete()
            {
                Car.CommandStation.Cars.Remove(Car);
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="EsuPlatform2ManagedCar" /> class.
            /// </summary>
            /// <param name="car">The car.</param>
            public EsuPlatform2ManagedCar(iCar car)
            {
                Car = car;
                // The station's current values are captured as the baseline. The nullable or
                // empty-string fields hold pending edits on top of that baseline.
                addressOriginal = Car.Decoder.Address;
                nameOriginal = Car.Name;
                // This blocks on the "locodesc" reply with .Result. The reply is expected to look
                // like "<id> locodesc[<type>,<image>,<number>]"; groups 2 and 3 match non-digit
                // text and group 4 matches digits.
                Match importExport = Regex.Match(((this.Car.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.get, this.Car.Id, "locodesc").Result.Message), @"([\d]*) locodesc\[([\D]*),([\D]*),([\d]*)?\]", RegexOptions.IgnoreCase);
                if (importExport.Success)
                {                    
                    // Only "LOCO_TYPE_E" maps to Analog. Every other type, and the case where the
                    // reply fails to match, keeps FunktionSpecial.
                    if(importExport.Groups[2].Value == "LOCO_TYPE_E")
                    {
                        locomotiveTypeOriginal = BrilaTor.Enums.RailCom.eEsuLocoType.LOCO_TYPE_ELECTRIC;
                    }
                    else
                    {
                        locomotiveTypeOriginal = BrilaTor.Enums.RailCom.eEsuLocoType.LOCO_TYPE_MISC;
                    }
                    // Group 4 is optional and can be empty. When it is empty or the reply does not
                    // match, the image index stays at the default of 3.
                    if (importExport.Groups[4].Value.Length > 0)
                        imageIndexOriginal = int.Parse(importExport.Groups[4].Value);
                }
            }

            /// <summary>
            /// Gets the identifier.
            /// </summary>
            /// <value>
            /// The identifier.
            /// </value>
            public string Id => Car.Id;

            /// <summary>
            /// Gets or sets the address.
            /// </summary>
            /// <value>
            /// The address.
            /// </value>
            public ushort Address
            {
                // A null pending address means "unchanged" and falls back to the original. Setting
                // the original value back clears the changed state even though the pending value
                // stays non-null.
                get => this.address.GetValueOrDefault(addressOriginal);
                set
                {
                    address = value;
                    ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is address changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is address changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsAddressChanged
            {
                get
                {
                    if (address != null)
                    {
                        if (address.GetValueOrDefault() != this.addressOriginal)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            public string Name
            {
                get
                {
                    // An empty pending name means "unchanged". Because of this, setting Name to ""
                    // cannot be stored as a real name.
                    if (name == string.Empty)
                    {
                        return nameOriginal;
                    }
                    return name;
                }
                set
                {
                    name = value;
                    ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is name changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is name changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsNameChanged
            {
                get
                {
                    if (this.name != string.Empty)
                    {
                        // Name.Equals throws if a null is assigned to Name. The comparison is
                        // exact, so a name that differs only by trailing spaces still counts as a
                        // change.
                        if (this.name.Equals(this.nameOriginal) == false)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets or sets the type of the locomotive.
            /// </summary>
            /// <value>
            /// The type of the locomotive.
            /// </value>
            public BrilaTor.Enums.RailCom.eEsuLocoType LocomotiveType
            {
                get
                {
                    // undefined works as the "no pending edit" marker for the type. It is also
                    // what DismissChanges resets the field to.
                    if (locomotiveType == BrilaTor.Enums.RailCom.eEsuLocoType.NONE)
                    {
                        return this.locomotiveTypeOriginal;
                    }
                    return locomotiveType;
                }
                set
                {
                    locomotiveType = value;
                    ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is locomotive type changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is locomotive type changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsLocomotiveTypeChanged
            {
                get
                {
                    if (this.locomotiveType != BrilaTor.Enums.RailCom.eEsuLocoType.NONE)
                    {
                        if(this.locomotiveType != this.locomotiveTypeOriginal)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets or sets the index of the image.
            /// </summary>
            /// <value>
            /// The index of the image.
            /// </value>
            public int ImageIndex
            {
                get => this.imageIndex.GetValueOrDefault(imageIndexOriginal);
                set
                {
                    this.imageIndex = value;
                    ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is image indexs changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is image indexs changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsImageIndexsChanged
            {
                get
                {
                    if (imageIndex != null)
                    {
                        if (imageIndex.GetValueOrDefault() != imageIndexOriginal)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether [show save icon].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [show save icon]; otherwise, <c>false</c>.
            /// </value>
            public bool ShowSaveIcon
            {
                get => showSaveIcon;
                // The incoming value is ignored. The flag is recomputed from every pending edit,
                // so setting it to false while edits remain still leaves it true.
                set
                {
                    value = false;
                    if (this.IsAddressChanged)
                    {
                        value = true;
                    }
                    if (this.IsNameChanged)
                    {
                        value = true;
                    }
                    if (this.IsLocomotiveTypeChanged)
                    {
                        value = true;
                    }
                    if (this.IsImageIndexsChanged)
                    {
                        value = true;
                    }
                    // This reads Functions. The first time that happens, it triggers 29 blocking
                    // station requests, even from a plain property setter.
                    foreach (var function in this.Functions)
                    {
                        // The cast assumes every function key in the list is an
                        // EsuPlatform2ManagedCarFunctionKey. That holds because only that type is
                        // added in the Functions getter.
                        EsuPlatform2ManagedCarFunctionKey f = (EsuPlatform2ManagedCarFunctionKey)function;
                        if (f.IsActiveChanged)
                        {
                            value = true;
                        }
                        if (f.IsIconChanged)
                        {
                            value = true;
                        }
                        if (f.IsInverseChanged)
                        {
                            value = true;
                        }
                        if (f.IsMomentChanged)
                        {
                            value = true;
                        }
                    }
                    showSaveIcon = value;
                }
            }

            /// <summary>
            /// Gets the functions
            /// </summary>
            /// <value>
            /// The functions.
            /// </value>
            public IManagedCarFunctionKey[] Functions 
            { 
                get
                {
                    if (functionKeys == null)
                    {
                        functionKeys = new List<IManagedCarFunctionKey>();
                        // Function keys 0 through 28 are read, which gives 29 entries. Each one is
                        // a blocking "funcicon" request.
                        for (int i = 0; i < 29; i++)
                        {
                            var responseCodes = (this.Car.CommandStation as BrilaTor.Models.CommandStations.Esu.Platform2.Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.get, this.Car.Id, "funcicon[" + i.ToString() + "]").Result;

                            int iconId = 1;
                            bool moment = false;
                            bool momentContainer = false;
                            bool inverse = false;
                            // The reply is expected as "<id> funcicon[<n>,<icon>{,flags}]". Group
                            // 3 is the icon and group 4 holds comma-separated flags such as
                            // "moment" or "inverted".
                            Match match = Regex.Match(responseCodes.Message, @"([\d]*) funcicon\[([+\-\d]*),([+\-\d]*)([,a-z]*)?\]", RegexOptions.IgnoreCase);
                            if (match.Success)
                            {
                                // An icon value of 0 or 1 means the key is unused. It is kept as
                                // icon 1 with the active flag false, which mirrors StoreChanges
                                // sending 1 for inactive keys. A group 3 with no digits, such as
                                // "+" or an empty string, makes int.Parse throw.
                                if (int.Parse(match.Groups[3].Value) > 1)
                                {
                                    iconId = int.Parse(match.Groups[3].Value);
                                    momentContainer = true;
                                }                                
                                // The match always has 5 groups because the regex defines four
                                // groups plus the whole match. This check therefore always passes,
                                // and an unmatched group 4 is just empty text.
                                if (match.Groups.Count > 4)
                                {
                                    if (match.Groups[4].Value.Contains("moment") == true)
                                    {
                                        moment = true;
                                    }
                                    if (match.Groups[4].Value.Contains("inverted") == true)
                                    {
                                        inverse = true;
                                    }
                                }
                            }

                            // The fourth argument becomes the key's IsActive value, so "active"
                            // here means the key has an icon above 1.
                            functionKeys.Add(new EsuPlatform2ManagedCarFunctionKey(this, i, (BrilaTor.Enums.RailCom.eFunctionIcon)iconId, momentContainer, moment, inverse));
                        }
                    }
                    return functionKeys.ToArray();
                }
            }
            
            /// <summary>
            /// Gets the locomotive.
            /// </summary>
            /// <value>
            /// The locomotive.
            /// </value>
            public iCar Locomotive => Car;

            /// <summary>
            /// Undoes the changes.
            /// </summary>
            public void DismissChanges()
            {
                this.name = string.Empty;
                // Clearing the nullable fields and the empty name makes every getter fall back to
                // the originals. It also drops every Is*Changed flag to false.
                this.address = default;
                this.imageIndex = default;
                this.locomotiveType = BrilaTor.Enums.RailCom.eEsuLocoType.NONE;
                foreach(var f in Functions) 
                { 
                    f.DismissChanges();
                }
                ShowSaveIcon = false;
            }

            /// <summary>
            /// Stores the changes.
            /// </summary>
            public void StoreChanges()
            {
                if(this.IsAddressChanged == true)
                {
                    if (this.Car.CommandStation is Base)
                    {
                        (this.Car.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.set, this.Car.Id, "addr[" + this.Address + "]");
                    }
                    // The local decoder address is updated even when the station is not a Base and
                    // no command was sent.
                    this.Car.Decoder.Address = this.Address;
                    this.addressOriginal = this.Address;
                }
                if (this.IsNameChanged == true)
                {
                    if (this.Car.CommandStation is Base)
                    {
                        (this.Car.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.set, this.Car.Id, "name[\"" + this.Name.Trim().Replace("\"", "\"\"") + "\"]");
                    }
                    this.Car.Name = this.Name.Trim();
                    // The untrimmed name is kept as the baseline while the trimmed one goes to the
                    // car. A name with surrounding spaces therefore no longer equals Car.Name, but
                    // it does equal nameOriginal.
                    this.nameOriginal = this.Name;
                }
                if (this.IsLocomotiveTypeChanged == true)
                {
                    // A type change only moves the local baseline. No command is sent to the
                    // station for it.
                    this.locomotiveTypeOriginal = this.LocomotiveType;
                }
                if (this.IsImageIndexsChanged == true)
                {
                    if (this.Car.CommandStation is Base)
                    {
                        (this.Car.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.set, this.Car.Id, "locodesc[IMAGE_TYPE_INT, " + this.ImageIndex + "]");
                    }
                    this.imageIndexOriginal = this.ImageIndex;
                }

                // Function keys are stored after the car fields. The save icon is then recomputed,
                // and it clears only once the keys' originals have been updated.
                foreach(var function in this.Functions)
                {
                    function.StoreChanges();
                }
                ShowSaveIcon = false;
            }
        }

        /// <summary>
        /// Class EsuPlatform2ManagedAccessory.  Implements the <see cref="PriteDor.Interfaces.CommandStation.IManagedAccessory" />
        /// </summary>
        /// <seealso cref="PriteDor.Interfaces.CommandStation.IManagedAccessory" />
        public class EsuPlatform2ManagedAccessory : IManagedAccessory, INotifyPropertyChanged
        {
            bool isSwitching;
            ushort addressOriginal;
            ushort? address;
            string name1 = string.Empty;
            string name2 = string.Empty;
            string name3 = string.Empty;
            string name1Original;
            string name2Original;
            string name3Original;
            bool showSaveIcon = true;
            byte symbolIndexOriginal;
            byte? symbolIndex;

            /// <summary>
            /// Gets the accessory.
            /// </summary>
            /// <value>
            /// The accessory.
            /// </value>
            public iAccessory Accessory { get; private set; }
            
            /// <summary>
            /// Gets a value indicating whether this instance is switching.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is switching; otherwise, <c>false</c>.
            /// </value>
            public bool IsSwitching
            {
                get => isSwitching;
                private set => SetProperty(ref isSwitching, value);
            }

            /// <summary>
            /// Gets the command station.
            /// </summary>
            /// <value>
            /// The command station.
            /// </value>
            public EsuPlatform2Base EsuPlatform2 { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="EsuPlatform2ManagedAccessory" /> class.
            /// </summary>
            /// <param name="esuPlatform2">The esu platform2.</param>
            /// <param name="accessory">The accessory.</param>
            public EsuPlatform2ManagedAccessory(EsuPlatform2Base esuPlatform2, iAccessory accessory)
            {
                this.EsuPlatform2 = esuPlatform2;
                this.Accessory = accessory;
                // The accessory's current values become the baseline for the pending edits, in the
                // same way as for cars.
                this.addressOriginal = this.Accessory.Address;
                this.name1Original = this.Accessory.Name1;
                this.name2Original = this.Accessory.Name2;
                this.name3Original = this.Accessory.Name3;
                // The symbol enum is narrowed to a byte. Any value above 255 would wrap.
                this.symbolIndexOriginal = (byte)this.Accessory.Symbol;

                // These handlers keep this wrapper alive for as long as the accessory lives. They
                // raise change notifications from whatever thread the accessory raises its events
                // on.
                this.Accessory.SwitchingBeginn += (sender, e) =>
                {
                    IsSwitching = true;
                };
                this.Accessory.SwitchingFinished += (sender, e) =>
                {
                    IsSwitching = false;
                };
                this.Accessory.AfterStateChanged += (sender, e) =>
                {
                    OnPropertyChanged(nameof(State));
                };
            }

            /// <summary>
            /// Gets the identifier.
            /// </summary>
            /// <value>
            /// The identifier.
            /// </value>
            public string Id => this.Accessory.Id;

            /// <summary>
            /// Gets or sets the address.
            /// </summary>
            /// <value>
            /// The address.
            /// </value>
            public ushort Address
            { get => this.address.GetValueOrDefault(addressOriginal);
                set
                {
                    this.address = value;
                    ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is address changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is address changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsAddressChanged
            { get
                {
                    if(this.address != null)
                    {
                        // The nullable value is boxed and compared against the ushort, so an equal
                        // value returns true and the address is not counted as changed.
                        if(this.address.Equals(this.addressOriginal) == false)
                        {
                            return true;
                        }
                    }
                    return false;                    
                }
            }

            /// <summary>
            /// Gets or sets the state.
            /// </summary>
            /// <value>
            /// The state.
            /// </value>
            public byte State
            { 
                get => this.Accessory.State;
                set
                {
                    // State is written straight to the accessory with no pending copy, so it is
                    // not part of Store or Dismiss.
                    this.Accessory.State = value;
                }
            }

            /// <summary>
            /// Gets the possible states.
            /// </summary>
            /// <value>
            /// The possible states.
            /// </value>
            public byte[] PossibleStates => Accessory.PossibleStates;
            
            /// <summary>
            /// Toggles the state.
            /// </summary>
            /// <returns>The new state number</returns>
            public byte ToggleState()
            {                
                var response = this.Accessory.ToogleState();
                // The notification is raised here as well as from AfterStateChanged. Listeners may
                // therefore see State change twice for a single toggle.
                OnPropertyChanged(nameof(State));
                return response;
            }

            /// <summary>
            /// Gets the name1.
            /// </summary>
            /// <value>
            /// The name1.
            /// </value>
            public string Name1 
            { 
                get
                {
                    if(name1 == string.Empty)
                    {
                        return name1Original;
                    }
                    return name1;
                }
                set
                {
                    name1 = value;
                    ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is name1 changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is name1 changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsName1Changed 
            { get
                {
                    if (this.name1 != string.Empty)
                    {
                        if(this.name1.Equals(this.name1Original) == false)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets the name2.
            /// </summary>
            /// <value>
            /// The name2.
            /// </value>
            public string Name2
            {
                get
                {
                    if (name2 == string.Empty)
                    {
                        return name2Original;
                    }
                    return name2;
                }
                set
                {
                    name2 = value;
                    ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is name2 changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is name2 changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsName2Changed
            {
                get
                {
                    if (this.name2 != string.Empty)
                    {
                        if (this.name2.Equals(this.name2Original) == false)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets the name3.
            /// </summary>
            /// <value>
            /// The name3.
            /// </value>
            public string Name3
            {
                get
                {
                    if (name3 == string.Empty)
                    {
                        return name3Original;
                    }
                    return name3;
                }
                set
                {
                    name3 = value;
                    ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is name3 changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is name3 changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsName3Changed
            {
                get
                {
                    if (this.name3 != string.Empty)
                    {
                        if (this.name3.Equals(this.name3Original) == false)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets or sets the index of the symbol.
            /// </summary>
            /// <value>
            /// The index of the symbol.
            /// </value>
            public byte SymbolIndex
            {
                get => this.symbolIndex.GetValueOrDefault(symbolIndexOriginal);
                set
                {
                    this.symbolIndex = value;
                    ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is symbol index changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is symbol index changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsSymbolIndexChanged
            {
                get
                {
                    if (symbolIndex != null)
                    {
                        if (symbolIndex.GetValueOrDefault() != symbolIndexOriginal)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether [show save icon].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [show save icon]; otherwise, <c>false</c>.
            /// </value>
            public bool ShowSaveIcon
            {
                get => showSaveIcon;
                set
                {
                    // As with cars, the flag is derived from the edits.
                    value = false;
                    if (this.IsAddressChanged)
                    {
                        value = true;
                    }
                    if (this.IsName1Changed)
                    {
                        value = true;
                    }
                    if (this.IsName2Changed)
                    {
                        value = true;
                    }
                    if (this.IsName3Changed)
                    {
                        value = true;
                    }
                    if (this.IsSymbolIndexChanged)
                    {
                        value = true;
                    }
                    showSaveIcon = value;
                }
            }

            /// <summary>
            /// Undoes the changes.
            /// </summary>
            public void DismissChanges()
            {
                this.address = default;
                this.name1 = string.Empty;
                this.name2 = string.Empty;
                this.name3 = string.Empty;
                this.symbolIndex = default;
                ShowSaveIcon = false;
            }

            /// <summary>
            /// Stores the changes.
            /// </summary>
            public void StoreChanges()
            {
                if (this.IsAddressChanged == true)
                {
                    if (this.Accessory.CommandStation is Base)
                    {
                        (this.Accessory.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.set, this.Accessory.Id, "addr[" + this.Address + "]");
                    }
                    this.Accessory.Address = this.Address;
                    this.addressOriginal = this.Address;
                }
                if (this.IsName1Changed == true)
                {
                    if (this.Accessory.CommandStation is Base)
                    {
                        (this.Accessory.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.set, this.Accessory.Id, "name1[\"" + this.Name1.Trim().Replace("\"", "\"\"") + "\"]");
                    }                    
                    // Of the names only Name1 is copied back to the accessory object. Name2 and
                    // Name3 are sent to the station but leave the local accessory properties
                    // unchanged.
                    this.Accessory.Name1 = this.Name1.Trim();
                    this.name1Original = this.Name1;
                }
                if (this.IsName2Changed == true)
                {
                    if (this.Accessory.CommandStation is Base)
                    {
                        (this.Accessory.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.set, this.Accessory.Id, "name2[\"" + this.Name2.Trim().Replace("\"", "\"\"") + "\"]");
                    }                    
                    this.name2Original = this.Name2;
                }
                if (this.IsName3Changed == true)
                {
                    if (this.Accessory.CommandStation is Base)
                    {
                        (this.Accessory.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.set, this.Accessory.Id, "name3[\"" + this.Name3.Trim().Replace("\"", "\"\"") + "\"]");
                    }                    
                    this.name3Original = this.Name3;
                }
                if (this.IsSymbolIndexChanged == true)
                {
                    if (this.Accessory.CommandStation is Base)
                    {
                        (this.Accessory.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.set, this.Accessory.Id, "symbol[" + this.SymbolIndex + "]");
                    }
                    this.symbolIndexOriginal = this.SymbolIndex;
                }
                ShowSaveIcon = false;
            }            

            #region Notify PropertyChanged
            protected bool SetProperty<T>(ref T backingStore, T value,
                [CallerMemberName] string propertyName = "",
                Action onChanged = null)
            {
                // Nothing is raised when the value is unchanged. The return value tells the caller
                // whether a notification went out.
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;
                onChanged?.Invoke();
                OnPropertyChanged(propertyName);
                return true;
            }
            #endregion

            /// <summary>
            /// Deletes this instance.
            /// </summary>
            public void Delete()
            {
                // Removal is delegated to the owning adapter, which needs the wrapper itself
                // rather than its id.
                this.EsuPlatform2.RemoveManagedAccessory(this);
            }

            /// <summary>
            /// Occurs when [property changed].
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises the <see cref="E:PropertyChanged" /> event.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Class EsuPlatform2ManagedCarFunctionKey.  Implements the <see cref="PriteDor.Interfaces.CommandStation.IManagedCarFunctionKey" />
        /// </summary>
        /// <seealso cref="PriteDor.Interfaces.CommandStation.IManagedCarFunctionKey" />
        public class EsuPlatform2ManagedCarFunctionKey : IManagedCarFunctionKey
        {
            BrilaTor.Enums.RailCom.eFunctionIcon iconOriginal;
            BrilaTor.Enums.RailCom.eFunctionIcon? icon;
            bool isActiveOriginal;
            bool? isActive;
            bool isMomentOriginal;
            bool? isMoment;
            bool isIsInvertedOriginal;
            bool? isIsInverted;
            
            /// <summary>
            /// Gets the index.
            /// </summary>
            /// <value>
            /// The index.
            /// </value>
            public int Index { get; private set; }

            /// <summary>
            /// Gets the car.
            /// </summary>
            /// <value>
            /// The car.
            /// </value>
            public EsuPlatform2ManagedCar Car { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="EsuPlatform2ManagedCarFunctionKey" /> class.
            /// </summary>
            /// <param name="car">The car.</param>
            /// <param name="index">The index.</param>
            /// <param name="iconIndex">Index of the icon.</param>
            /// <param name="isActive">if set to <c>true</c> [is active].</param>
            /// <param name="isMoment">if set to <c>true</c> [is moment].</param>
            /// <param name="isInverse">if set to <c>true</c> [is inverse].</param>
            public EsuPlatform2ManagedCarFunctionKey(EsuPlatform2ManagedCar car, int index, BrilaTor.Enums.RailCom.eFunctionIcon iconIndex, bool isActive, bool isMoment, bool isInverse)
            {
                this.Car = car;
                this.Index = index;
                this.iconOriginal = iconIndex;
                this.isActiveOriginal = isActive;
                this.isMomentOriginal = isMoment;
                this.isIsInvertedOriginal = isInverse;
            }

            /// <summary>
            /// Gets or sets the image.
            /// </summary>
            /// <value>
            /// The image.
            /// </value>
            public BrilaTor.Enums.RailCom.eFunctionIcon Icon
            { get => icon.GetValueOrDefault(iconOriginal);
                set
                {
                    icon = value;
                    // Every edit makes the owning car recompute its save flag. That recompute
                    // walks all function keys, which are already loaded at this point.
                    Car.ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is icon changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is icon changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsIconChanged
            {
                get
                {
                    if (icon != null)
                    {
                        if (icon.GetValueOrDefault() != iconOriginal)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets a value indicating whether the name is editable.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the name is editable; otherwise, <c>false</c>.
            /// </value>
            public bool IsNameEditable => false;

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            public string Name
            {
                // The name comes from a translation of the icon's enum name, which is why the
                // setter ignores input and IsNameEditable is false.
                get => BrilaTor.Translation.Translation.GetTranslation("eFunctionIconRailCom." + Icon, false);
                set { }
            }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is active.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is active; otherwise, <c>false</c>.
            /// </value>
            public bool IsActive
            { get => isActive.GetValueOrDefault(isActiveOriginal); 
                set
                {
                    isActive = value;
                    Car.ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is active changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is active changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsActiveChanged
            {
                get
                {
                    if (isActive != null)
                    {
                        if (isActive.GetValueOrDefault() != isActiveOriginal)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is moment.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is moment; otherwise, <c>false</c>.
            /// </value>
            public bool IsMoment
            { get => isMoment.GetValueOrDefault(isMomentOriginal);
                set
                {
                    isMoment = value;
                    Car.ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is moment changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is moment changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsMomentChanged
            {
                get
                {
                    if (isMoment != null)
                    {
                        if (isMoment.GetValueOrDefault() != isMomentOriginal)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is inverted.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is inverted; otherwise, <c>false</c>.
            /// </value>
            public bool IsInverted
            { get => isIsInverted.GetValueOrDefault(isIsInvertedOriginal);
                set
                {
                    isIsInverted = value;
                    Car.ShowSaveIcon = true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is inverse changed.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is inverse changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsInverseChanged
            {
                get
                {
                    if (isIsInverted != null)
                    {
                        if (isIsInverted.GetValueOrDefault() != isIsInvertedOriginal)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Gets a value indicating whether [show save icon].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [show save icon]; otherwise, <c>false</c>.
            /// </value>
            public bool ShowSaveIcon => Car.ShowSaveIcon;

            /// <summary>
            /// Stores the changes.
            /// </summary>
            public void StoreChanges()
            {
                // The whole key is sent only when something differs from the baseline, and then in
                // a single command.
                if (IsActiveChanged || IsIconChanged || IsInverseChanged || IsMomentChanged)
                {
                    if (Car.Car.CommandStation is Base)
                    {
                        // Inactive keys and icons 0 or 1 are sent as icon 1 with no flags, so
                        // their moment and inverted settings are dropped. This is the inverse of
                        // the Functions getter treating values of 1 or below as unused.
                        if(IsActive == false || (byte)Icon < 2)
                        {
                            (Car.Car.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.set, Car.Id, "funcicon[" + Index + ", 1]");
                        }
                        else
                        {
                            (Car.Car.CommandStation as Base).SendCommand(BrilaTor.Enums.eEsuPlatform2Commands.set, Car.Id, "funcicon[" + Index + ", " + ((byte)Icon).ToString()
                                + (IsMoment?", moment":"")
                                + (IsInverted ? ", inverted" : "")
                                + "]");
                        }
                    }
                    // The baselines are updated whether or not a command was sent. The pending
                    // fields stay set, but they now equal the baselines, so the key reads as
                    // unchanged.
                    iconOriginal = Icon;
                    isActiveOriginal = IsActive;
                    isMomentOriginal = IsMoment;
                    isIsInvertedOriginal = IsInverted;
                }
            }

            /// <summary>
            /// Undoes the changes.
            /// </summary>
            public void DismissChanges()
            {
                // Unlike the car version, this does not recompute Car.ShowSaveIcon. The caller has
                // to refresh it, as EsuPlatform2ManagedCar.DismissChanges does.
                this.icon = default;
                this.isActive = default;
                this.isMoment = default;
                this.isIsInverted = default;
            }
        }
    }
}
