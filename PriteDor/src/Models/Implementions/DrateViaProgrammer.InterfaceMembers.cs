using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using TranslationDictionary = BrilaTor.Translation.TranslationDictionary;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using Xamarin.Forms;
using SmartProgrammerDevice = BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;
using Timer = System.Threading.Timer;

namespace PriteDor.Models.Implementions
{
    // Members of the adapter the other pieces declare through their interfaces and use, written
    // over the library station's own members.
    public partial class DrateViaProgrammer
    {
        #region Fields

        private ushort settingSetDirectCurrentVoltageMinimum;
        private ushort settingSetDirectCurrentVoltageMaximum;
        private readonly BrilaTor.Models.Decoders.ConfigurationVariable.AutomaticWriteTimerStatus settingSetDirectCurrentVoltageTimerStatus = new BrilaTor.Models.Decoders.ConfigurationVariable.AutomaticWriteTimerStatus();
        private Timer settingSetDirectCurrentVoltageTimer;
        private SmartProgrammerDevice.SettingGetVoltageResponse settingVoltage;
        private bool? railComCalibrationState;
        private CancellationTokenSource ctsRailComCalibration;
        private bool isFirmwareUpdateAvailableChecked;
        private string[] firmwareUpdateAvailable = new string[0];
        private SoftwareVersion availableFirmware;
        private bool useManagedCars = true;
        private List<IManagedCar> managedCars;
        private List<IManagedAccessory> managedAccessories;
        private eCommandStationPowerMode susiSelectedDevice = eCommandStationPowerMode.PowerOff;
        private decimal analogTrackVoltage;
        private decimal analogTrackCurrent;
        private AutomaticModeScenario automaticModeActiveScenario;

        #endregion

        /// <summary>
        /// The library station this adapter drives.
        /// </summary>
        public new SmartProgrammerDevice CommandStation { get; private set; }

        public DrateViaProgrammer(SmartProgrammerDevice commandStation) : base(commandStation)
        {
            CommandStation = commandStation;
            HasTrackPowerState = true;
            commandStation.PowerModeChanged += (sender, e) =>
            {
                OnPowerModeChanged(e);
                OnPropertyChanged(nameof(AutomaticModeIsRunning));
            };
            commandStation.AutomaticModeActiveStateChanged += (sender, e) =>
            {
                automaticModeActiveStateId = e.ActiveStateId;
                OnPropertyChanged(nameof(AutomaticModeActiveScenarioState));
            };
            commandStation.TrackVoltageCurrentChanged += (sender, e) =>
            {
                // Voltage in hundredths of a volt, as the station's voltage settings; current in
                // milliamperes.
                analogTrackVoltage = e.Voltage / 100m;
                analogTrackCurrent = e.Current / 1000m;
                OnPropertyChanged(nameof(AnalogTrackVoltage));
                OnPropertyChanged(nameof(AnalogTrackCurrent));
                OnPropertyChanged(nameof(CurrentOutputVoltage));
                OnPropertyChanged(nameof(CurrentOutputCurrent));
                AnalogTrackPowerStateChanged?.Invoke(this, new AnalogTrackPowerStateChangedArgs(analogTrackVoltage, analogTrackCurrent));
            };
            // Each tester output reports on its own event; each is handed on with its connector.
            void Forward(BrilaTor.Enums.eConnectorPhysical connector, SmartProgrammerDevice.DrateViaTesterAuxiliaryChangedArgs e) =>
                OnTesterAuxiliaryStateChanged(new BrilaTor.EventArgs.TesterAuxiliaryStateChangedArgs(connector, e.Interval, e.PWM, e.Frequency));
            commandStation.TesterAux0FrontChanged += (sender, e) => Forward(BrilaTor.Enums.eConnectorPhysical.AUX0_FRONT, e);
            commandStation.TesterAux0RearChanged += (sender, e) => Forward(BrilaTor.Enums.eConnectorPhysical.AUX0_REAR, e);
            commandStation.TesterAux1Changed += (sender, e) => Forward(BrilaTor.Enums.eConnectorPhysical.AUX1, e);
            commandStation.TesterAux2Changed += (sender, e) => Forward(BrilaTor.Enums.eConnectorPhysical.AUX2, e);
            commandStation.TesterAux3Changed += (sender, e) => Forward(BrilaTor.Enums.eConnectorPhysical.AUX3, e);
            commandStation.TesterAux4Changed += (sender, e) => Forward(BrilaTor.Enums.eConnectorPhysical.AUX4, e);
            commandStation.TesterAux5Changed += (sender, e) => Forward(BrilaTor.Enums.eConnectorPhysical.AUX5, e);
            commandStation.TesterAux6Changed += (sender, e) => Forward(BrilaTor.Enums.eConnectorPhysical.AUX6, e);
            commandStation.TesterAux7Changed += (sender, e) => Forward(BrilaTor.Enums.eConnectorPhysical.AUX7, e);
            commandStation.TesterAux8Changed += (sender, e) => Forward(BrilaTor.Enums.eConnectorPhysical.AUX8, e);
            commandStation.TesterMotorChanged += (sender, e) => OnTesterMotorStateChanged(new BrilaTor.EventArgs.TesterMotorStateChangedArgs(e.Direction, e.Speed));
        }

        /// <summary>
        /// The first connected SmartProgrammer, wrapped in a new adapter; null when none is connected.
        /// </summary>
        public static BaseCommandStation GetSmartProgrammer()
        {
            var device = SmartProgrammerDevice.AvailableDrateViaProgrammers().FirstOrDefault(obj => obj.IsConnected);
            return device == null ? null : new DrateViaProgrammer(device);
        }

        private bool? isFirstConnection;

        /// <summary>
        /// True when this programmer (by its serial) is connected for the first time. The answer is
        /// worked out once per adapter and the programmer is marked as seen at the same time, as
        /// Datastore.ApplicationFirstRun does.
        /// </summary>
        public bool IsFirstConnection
        {
            get
            {
                if (isFirstConnection == null)
                {
                    var keyValue = AsyncHelpers.RunSync(async () => await KeyValue.GetKey($"drateViaProgrammer.{CommandStation.Firmware?.Serial}.connected"));
                    isFirstConnection = !"true".Equals(keyValue.Value);
                    keyValue.Value = "true";
                }

                return isFirstConnection.Value;
            }
        }

        /// <summary>
        /// Stores the details of every managed locomotive decoder (an accessory decoder keeps none: its details are
        /// stored under a serial read from a locomotive's decoder).
        /// </summary>
        public async Task<bool> StoreDrateViaProgrammerDetails()
        {
            var result = true;
            foreach (var car in CommandStation.Cars)
            {
                if (car.Decoder != null)
                {
                    result &= await car.Decoder.StoreDecoderDetails();
                }
            }

            return result;
        }

        public SmartProgrammerDevice.SettingGetVoltageResponse SettingVoltage
        {
            get
            {
                if (settingVoltage == null)
                {
                    try
                    {
                        settingVoltage = AsyncHelpers.RunSync(async () => await CommandStation.SettingGetVoltage());
                    }
                    catch (Exception e)
                    {
                        return CommandStation.SettingVoltage;
                    }
                }

                return settingVoltage;
            }
            private set
            {
                if (SetProperty(ref settingVoltage, value))
                {
                    OnPropertyChanged(nameof(TrackDigitalVoltageMinimum));
                    OnPropertyChanged(nameof(TrackDigitalVoltageMaximum));
                    OnPropertyChanged(nameof(IsTrackDigitalVoltageAuto));
                    OnPropertyChanged(nameof(TrackDirectCurrentVoltageMinimum));
                    OnPropertyChanged(nameof(TrackDirectCurrentVoltageMaximum));
                }
            }
        }

        #region IDecoderDetail

        public bool HasDecoderDetail => true;
        public string DecoderAddress => null;
        public string ManufacturerId => null;
        public string ManufacturerName => null;
        public string Model => CommandStation.Model;
        public string Product => null;
        public string Serial => CommandStation.Firmware?.Serial;
        public string AssembledDate => CommandStation.Firmware?.ProductionDate.ToLongDateString();
        public string Firmware => CommandStation.Firmware?.Programmer?.ToString();
        public string SolderaArticleNumber => string.Empty;
        public bool IsFirmwareUpdateAvailable => FirmwareUpdateAvailable.Length > 0;
        public string FirmwareUpdateInformation => null;
        public bool IsSound => false;
        public DecoderModel DatabaseEntry => null;
        public eConnectorPlug ConnectorPlug => default(eConnectorPlug);

        /// <summary>
        /// Installs the given image or, without one, the catalogue's firmware image through the station's bootloader
        /// (over USB only; the station refuses it over the network).
        /// </summary>
        public async Task<bool> InstallFirmwareUpdate(IProgressState progressState, byte[] data = null)
        {
            availableFirmware ??= await SoftwareVersion.GetSoftwareVersion(SmartProgrammerDevice.DrateViaProgrammerSoftwareId);
            data ??= availableFirmware == null ? null : await availableFirmware.GetData();
            bool installed = data != null && await CommandStation.InternalUpdateFirmware(data, progressState);
            if (installed)
            {
                // The firmware page reads the programmer's version again on this announcement.
                OnPropertyChanged("FirmwareCurrent");
            }

            return installed;
        }

        #endregion

        #region IDecoderDetails

        /// <summary>
        /// Reads the identification CVs of a managed locomotive (by id) or, for a null id, of the
        /// decoder on the programming track, as EsuPlatform2Base does.
        /// </summary>
        public Task<IDecoderDetail> ReadDecoderDetail(string data = null, CancellationTokenSource cancellationTokenSource = null)
        {
            return Task.Run<IDecoderDetail>(() =>
            {
                iCar car;
                if (data == null)
                {
                    CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackDigitalProg;
                    car = new Locomotive(CommandStation, "3", null);
                }
                else
                {
                    car = CommandStation.Cars.FirstOrDefault(obj => obj.Id.Equals(data));
                    if (car == null)
                    {
                        return null;
                    }
                }

                bool read = car.Decoder.AutomaticReadConfigurationVariable;
                car.Decoder.AutomaticReadConfigurationVariable = true;
                try
                {
                    string Cv(ushort index, string format = null) => car.Decoder.GetConfigurationVariable(0, 255, index,
                        eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString(format);

                    // A track without a decoder answers no CV 8: no detail (null), as the callers read "none found".
                    var decoderDetails = new EsuPlatform2Base.DecoderDetail()
                    {
                        ManufacturerId = car.Decoder.GetConfigurationVariable(0, 0, 8, eConfigurationVariableType.Byte8).Value.Value.ToString(),
                        Model = car.Decoder.GetConfigurationVariable(0, 0, 7, eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString(),
                        ManufacturerName = Cv(257, "X2"),
                    };
                    decoderDetails.Product = Cv(261) + Cv(262) + Cv(263) + Cv(264);
                    // The write page reads the firmware, the address and the catalogue's entry of the decoder (its
                    // manufacturer and model id, CV 257-260 and 261-264 as DetectDecoder looks them up).
                    decoderDetails.Firmware = decoderDetails.Model;
                    decoderDetails.DecoderAddress = car.Decoder.GetConfigurationVariable(0, 0, 1, eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString();
                    decoderDetails.DatabaseEntry = AsyncHelpers.RunSync(() => BrilaTor.Models.DataStore.DecoderModel.GetDecoderModel(
                        Cv(257, "X2") + Cv(258, "X2") + Cv(259, "X2") + Cv(260, "X2"), Cv(261, "X2") + Cv(262, "X2") + Cv(263, "X2") + Cv(264, "X2")));
                    // Without CV 257 a function decoder (manufacturer 0x55, firmware below 10) is the one of its two
                    // models that DetectDecoder picks by CV 14.
                    if (Cv(257) == "0" && decoderDetails.ManufacturerId == "85" && int.Parse(decoderDetails.Model) < 10)
                        decoderDetails.DatabaseEntry = AsyncHelpers.RunSync(() => BrilaTor.Models.DataStore.DecoderModel.GetDecoderModel("A2000000",
                            car.Decoder.GetConfigurationVariable(0, 0, 14, eConfigurationVariableType.Byte8).Value.HasValue ? "380C3C29" : "2E151429"));
                    // The write page shows an XP5.1's model as its firmware and reads the version from its first word: the
                    // version as the library's XP5.1 reads it (CV 280-282), then its CV 7.
                    if (decoderDetails.DatabaseEntry?.Class == "XP5_1")
                        decoderDetails.Model = $"{Cv(280)}.{Cv(281)}.{Cv(282)} ({decoderDetails.Model})";
                    decoderDetails.Serial = Cv(268, "X2") + Cv(267, "X2") + Cv(266, "X2") + Cv(265, "X2");
                    decoderDetails.AssembledDate = new DateTime(2000, 1, 1, 0, 0, 0).AddSeconds(int.Parse(
                        Cv(272, "X2") + Cv(271, "X2") + Cv(270, "X2") + Cv(269, "X2"),
                        System.Globalization.NumberStyles.HexNumber)).ToLongDateString();
                    car.Decoder.AutomaticReadConfigurationVariable = read;
                    return decoderDetails;
                }
                catch (Exception)
                {
                    car.Decoder.AutomaticReadConfigurationVariable = read;
                    return null;
                }
            });
        }

        /// <summary>
        /// Reads the identification of the SUSI module on the programmer's SUSI port: SUSI CV 900
        /// (index 3 in bank 0) is the manufacturer, given in hex as the callers read it, CV 901 and
        /// CV 902 its hardware and software version. Null when the module does not answer or the
        /// read is cancelled.
        /// </summary>
        public async Task<IDecoderDetail> ReadSusiDetail(CancellationTokenSource cancellationTokenSource = null)
        {
            try
            {
                CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer;
                CommandStation.Mode = eDrateViaProgrammerPowerMode.SusiConfigurationVariable;
                await CommandStation.SusiConfigurationVariableWrite(124, 0);
                var manufacturer = (await CommandStation.SusiConfigurationVariableRead(3)).Value;
                var hardware = (await CommandStation.SusiConfigurationVariableRead(4)).Value;
                var software = (await CommandStation.SusiConfigurationVariableRead(5)).Value;
                if (cancellationTokenSource?.IsCancellationRequested == true)
                {
                    return null;
                }

                return new EsuPlatform2Base.DecoderDetail()
                {
                    ManufacturerId = manufacturer.ToString("X2"),
                    Product = $"{hardware}.{software}",
                };
            }
            catch (Exception e)
            {
                return null;
            }
        }

        #endregion

        #region IProtocolConfiguration

        // The SmartProgrammer speaks DCC only and offers no protocol switches.
        public bool HasProtocolDcc => true;
        public bool HasProtocolDccEnabled => false;
        public bool IsProtocolDccEnabled { get => true; set { } }
        public bool HasProtocolRailcomEnabled => false;
        public bool IsProtocolRailcomEnabled { get => true; set { } }
        public bool HasProtocolRailcomPlusEnabled => false;
        public bool IsProtocolRailcomPlusEnabled { get => false; set { } }
        public bool HasProtocolMfxEnabled => false;
        public bool IsProtocolMfxEnabled { get => false; set { } }

        // Digital voltages are held by the station in hundredths of a volt.
        public double TrackDigitalVoltageValueMinimum => 10;
        public double TrackDigitalVoltageValueMaximum => 22;
        public double TrackDigitalVoltageValueMultiplier => 0.1;
        public bool HasTrackDigitalVoltageMinimum => true;

        public double TrackDigitalVoltageMinimum
        {
            get => SettingVoltage == null ? 0 : SettingVoltage.DccVoltageMinimum / 100.0;
            set => SettingVoltage = AsyncHelpers.RunSync(async () => await CommandStation.SettingSetVoltageDcc((ushort)(value * 100), (ushort)(TrackDigitalVoltageMaximum * 100), IsTrackDigitalVoltageAuto));
        }

        public bool HasTrackDigitalVoltageMaximum => true;

        public double TrackDigitalVoltageMaximum
        {
            get => SettingVoltage == null ? 0 : SettingVoltage.DccVoltageMaximum / 100.0;
            set => SettingVoltage = AsyncHelpers.RunSync(async () => await CommandStation.SettingSetVoltageDcc((ushort)(TrackDigitalVoltageMinimum * 100), (ushort)(value * 100), IsTrackDigitalVoltageAuto));
        }

        public bool HasTrackDigitalVoltageAuto => true;

        public bool IsTrackDigitalVoltageAuto
        {
            get => SettingVoltage != null && SettingVoltage.DccDynamixEnabled;
            set => SettingVoltage = AsyncHelpers.RunSync(async () => await CommandStation.SettingSetVoltageDcc((ushort)(TrackDigitalVoltageMinimum * 100), (ushort)(TrackDigitalVoltageMaximum * 100), value));
        }

        // Direct current (analog) voltages travel in the same hundredths of a volt as the digital ones.
        public double TrackDirectCurrentVoltageValueMinimum => 0;
        public double TrackDirectCurrentVoltageValueMaximum => 22;
        public bool HasTrackDirectCurrentVoltageMinimum => true;

        public double TrackDirectCurrentVoltageMinimum
        {
            get => SettingVoltage == null ? 0 : SettingVoltage.AnalogVoltageMinimum / 100.0;
            set => SettingSetDirectCurrentVoltage((ushort)(value * 100), (ushort)(TrackDirectCurrentVoltageMaximum * 100));
        }

        public bool HasTrackDirectCurrentVoltageMaximum => true;

        public double TrackDirectCurrentVoltageMaximum
        {
            get => SettingVoltage == null ? 0 : SettingVoltage.AnalogVoltageMaximum / 100.0;
            set => SettingSetDirectCurrentVoltage((ushort)(TrackDirectCurrentVoltageMinimum * 100), (ushort)(value * 100));
        }

        // The station has no settable current limit.
        public double TrackCurrentValueMinimum => 0;
        public double TrackCurrentValueMaximum => 0;
        public double TrackCurrentValueMultiplier => 1;
        public bool HasTrackCurrentMaximum => false;
        public double TrackCurrentMaximum { get => 0; set { } }

        // The threshold is a byte that is never written below 1.
        public int RailComCalibrationValueMinimum => 1;
        public int RailComCalibrationValueMaximum => 255;

        #endregion

        #region IAutomaticMode

        public bool HasAutomaticMode => true;
        public bool HasScenario => true;
        public bool HasMultipleScenarios => false;
        public bool HasAutomaticModeIsRunning => true;

        public IAutomaticModeScenario[] GetAutomaticModeScenarios()
        {
            return automaticModeActiveScenario == null ? new IAutomaticModeScenario[0] : new IAutomaticModeScenario[] { automaticModeActiveScenario };
        }

        /// <summary>
        /// The scenario runs while the station is in its automatic power mode; starting uploads
        /// the active scenario first (AutomaticModeStart), stopping switches the track off.
        /// </summary>
        public bool AutomaticModeIsRunning
        {
            get => CommandStation.PowerMode == (int)eCommandStationPowerMode.AutomaticMode;
            set
            {
                if (value)
                {
                    _ = AutomaticModeStart();
                }
                else
                {
                    CommandStation.PowerMode = (int)eCommandStationPowerMode.PowerOff;
                }
            }
        }

        public IAutomaticModeScenario AutomaticModeActiveScenario => automaticModeActiveScenario;

        private ushort? automaticModeActiveStateId;

        public IAutomaticModeScenarioState AutomaticModeActiveScenarioState =>
            automaticModeActiveStateId.HasValue && automaticModeActiveScenario != null
                ? automaticModeActiveScenario.GetStates().FirstOrDefault(obj => obj.Id == automaticModeActiveStateId.Value)
                : null;

        public IAutomaticModeScenario AutomaticModeImportScenario(BrilaTor.Models.SolderaProductDatabase.AutomaticModeScenario automaticModeScenario)
        {
            automaticModeActiveScenario = new AutomaticModeScenario(this, automaticModeScenario);
            OnPropertyChanged(nameof(AutomaticModeActiveScenario));
            return automaticModeActiveScenario;
        }

        #endregion

        #region IProgramingTrack

        public bool IsProgramingTrackEnabled
        {
            get => CommandStation.PowerMode == (int)eCommandStationPowerMode.TrackDigitalProg;
            set => CommandStation.PowerMode = (ushort)(value ? eCommandStationPowerMode.TrackDigitalProg : eCommandStationPowerMode.TrackAnalog);
        }

        private IProgramingTrackCar programingTrackCar;

        public IProgramingTrackCar GetCar()
        {
            return programingTrackCar ??= new ProgramingTrackCar(this);
        }

        /// <summary>
        /// The locomotive on the programming track, made on first use with address 3, as
        /// EsuPlatform2Base does.
        /// </summary>
        public class ProgramingTrackCar : IProgramingTrackCar
        {
            private iCar locomotive;

            public DrateViaProgrammer DrateViaProgrammer { get; private set; }

            public ProgramingTrackCar(DrateViaProgrammer drateViaProgrammer)
            {
                DrateViaProgrammer = drateViaProgrammer;
            }

            public iCar Locomotive => locomotive ??= new Locomotive(DrateViaProgrammer.CommandStation, "3", null);

            public bool ShowSaveIcon => false;

            public IManagedCarFunctionKey[] Functions => new IManagedCarFunctionKey[] { };

            public void StoreChanges()
            {
            }

            public void DismissChanges()
            {
            }
        }

        #endregion

        #region IAnalogTrack

        public bool IsAnalogTrackEnabled
        {
            get => CommandStation.PowerMode == (int)eCommandStationPowerMode.TrackAnalog;
            set => CommandStation.PowerMode = (ushort)(value ? eCommandStationPowerMode.TrackAnalog : eCommandStationPowerMode.PowerOff);
        }

        public sbyte AnalogTrackVoltagePercent
        {
            get
            {
                var voltage = CommandStation.AnalogGetVoltage();
                var percent = (sbyte)Math.Min(100, Math.Round(voltage.Key / 10.24));
                return voltage.Value == eDirections.Backward ? (sbyte)-percent : percent;
            }
            set
            {
                AsyncHelpers.RunSync(async () => await SetAnalogTrack(value, value < 0 ? eDirections.Backward : eDirections.Forward));
                OnPropertyChanged();
            }
        }

        public decimal AnalogTrackVoltage
        {
            get => analogTrackVoltage;
            set { }
        }

        public decimal AnalogTrackCurrent => analogTrackCurrent;

        public event EventHandler<AnalogTrackPowerStateChangedArgs> AnalogTrackPowerStateChanged;

        #endregion

        #region ITester

        public bool HasTesterNem651 => HasTester;

        #endregion

        #region IConfigurationVariable

        public bool HasConfigurationVariableMainMode => true;
        public bool HasConfigurationVariableProgMode => true;
        public bool HasConfigurationVariableXpomMode => true;

        #endregion

        #region ISusi

        public bool HasSusiThrottle => true;

        public byte SusiRegulation
        {
            get => CommandStation.SusiRegulation;
            set => CommandStation.SusiRegulation = value;
        }

        // The station reports no drive lock.
        public bool IsSusiDriveLock => false;

        public event EventHandler<EventArgs> SusiDriveLockStateChanged;

        public void CheckSusiDriveLock()
        {
            SusiDriveLockStateChanged?.Invoke(this, new EventArgs());
        }

        private readonly bool[] susiFunctions = new bool[69];

        public void SetSusiFunctionState(byte function, bool value)
        {
            susiFunctions[function] = value;
            AsyncHelpers.RunSync(async () => await CommandStation.SusiSetFunctions(susiFunctions));
        }

        public bool CanEditConfigurationVariables => true;

        /// <summary>
        /// The bank value is written to SUSI CV 124 first, as the decoders' own SUSI reads and
        /// writes do, then the index within that bank is read or written.
        /// </summary>
        public async Task<byte> SusiConfigurationVariableRead(byte cv124, byte index)
        {
            await CommandStation.SusiConfigurationVariableWrite(124, cv124);
            return (await CommandStation.SusiConfigurationVariableRead(index)).Value;
        }

        public async Task<byte> SusiConfigurationVariableWrite(byte cv124, byte index, byte value)
        {
            await CommandStation.SusiConfigurationVariableWrite(124, cv124);
            return (await CommandStation.SusiConfigurationVariableWrite(index, value)).Value;
        }

        #endregion

        #region IWiFiConfiguration

        private SmartProgrammerDevice.SettingGetWiFiAccessPointResponse wiFiAccessPoint;
        private SmartProgrammerDevice.SettingGetWiFiClientResponse wiFiClient;
        private byte? wifiSignalPower;

        // Read once from the station on first use; setters change the copies until
        // WiFiStoreConfiguration sends them.
        private SmartProgrammerDevice.SettingGetWiFiAccessPointResponse WiFiAccessPoint =>
            wiFiAccessPoint ??= AsyncHelpers.RunSync(async () => await CommandStation.SettingGetWiFiAccessPoint());

        private SmartProgrammerDevice.SettingGetWiFiClientResponse WiFiClient =>
            wiFiClient ??= AsyncHelpers.RunSync(async () => await CommandStation.SettingGetWiFiClient());

        public bool HasWiFiConfiguration => true;
        public bool CanWiFiEnabled => false;
        public bool IsWiFiEnabled { get => true; set { } }

        public bool HasWifiSignalPower => true;

        public byte WifiSignalPower
        {
            get => wifiSignalPower ??= AsyncHelpers.RunSync(async () => await CommandStation.SettingGetWifiSignalPower());
            set => wifiSignalPower = value;
        }

        // The station carries the power in the low 7 bits of its byte.
        public byte WifiSignalPowerMinimum => 0;
        public byte WifiSignalPowerMaximum => 127;
        public double WifiSignalPowerMultiplier => 1;

        // The station's access point is offered as the infrastructure network.
        public bool HasWiFiInfrastructure => true;

        public bool IsWiFiInfrastructureEnabled
        {
            get => WiFiAccessPoint.IsEnabled;
            set => WiFiAccessPoint.IsEnabled = value;
        }

        public string WiFiInfrastructureSsid
        {
            get => WiFiAccessPoint.AccessPointSSID;
            set => WiFiAccessPoint.AccessPointSSID = value;
        }

        public bool HasWiFiInfrastructureEncryption => true;

        public bool IsWiFiInfrastructureEncryptionEnabled
        {
            get => WiFiInfrastructureEncryptionPassphrase.Length > 0;
            set { if (value != IsWiFiInfrastructureEncryptionEnabled) WiFiInfrastructureEncryptionPassphrase = value ? "123456789" : string.Empty; }
        }

        public string WiFiInfrastructureEncryptionPassphrase
        {
            get => WiFiAccessPoint.AccessPointPassword;
            set => WiFiAccessPoint.AccessPointPassword = value;
        }

        public bool HasWiFiInfrastructureChannel => true;
        public bool HasWiFiInfrastructureAutoChannel => true;

        public bool IsWiFiInfrastructureAutoChannel
        {
            get => WiFiAccessPoint.AccessPointIsAutoChannel;
            set => WiFiAccessPoint.AccessPointIsAutoChannel = value;
        }

        public byte[] WiFiInfrastructureChannelOptions { get => new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }; }

        public byte WiFiInfrastructureChannel
        {
            get => WiFiAccessPoint.AccessPointChannel;
            set => WiFiAccessPoint.AccessPointChannel = value;
        }

        public bool IsWiFiAdHocEnabled { get => false; set { } }
        public bool HasWiFiAdHoc => false;
        public string WiFiAdHocSsid { get; set; } = string.Empty;
        public bool HasWiFiAdHocEncryption => false;
        public bool IsWiFiAdHocEncryptionEnabled { get; set; }
        public string WiFiAdHocEncryptionPassphrase { get; set; } = string.Empty;
        public bool HasWiFiAdHocChannel => false;
        public bool HasWiFiAdHocAutoChannel => false;
        public bool IsWiFiAdHocAutoChannel { get; set; }
        public byte[] WiFiAdHocChannelOptions { get => new byte[] { }; }
        public byte WiFiAdHocChannel { get; set; } = 0;

        public bool IsWiFiClientEnabled
        {
            get => WiFiClient.IsEnabled;
            set => WiFiClient.IsEnabled = value;
        }

        public bool HasWiFiClient => true;

        public string WiFiClientSsid
        {
            get => WiFiClient.ClientSSID;
            set => WiFiClient.ClientSSID = value;
        }

        public bool HasWiFiClientEncryption => true;

        public bool IsWiFiClientEncryptionEnabled
        {
            get => WiFiClientEncryptionPassphrase.Length > 0;
            set { if (value != IsWiFiClientEncryptionEnabled) WiFiClientEncryptionPassphrase = value ? "123456789" : string.Empty; }
        }

        public string WiFiClientEncryptionPassphrase
        {
            get => WiFiClient.ClientPassword;
            set => WiFiClient.ClientPassword = value;
        }

        public async Task<bool> WiFiStoreConfiguration()
        {
            try
            {
                if (wifiSignalPower.HasValue)
                {
                    await CommandStation.SettingSetWifiSignalPower(wifiSignalPower.Value);
                }

                if (wiFiAccessPoint != null && wiFiAccessPoint.IsChanged)
                {
                    wiFiAccessPoint = await CommandStation.SettingSetWiFiAccessPoint(wiFiAccessPoint.IsEnabled, wiFiAccessPoint.AccessPointSSID,
                        wiFiAccessPoint.AccessPointPassword, wiFiAccessPoint.AccessPointChannel, wiFiAccessPoint.AccessPointIsAutoChannel);
                }

                if (wiFiClient != null && wiFiClient.IsChanged)
                {
                    wiFiClient = await CommandStation.SettingSetWiFiClient(wiFiClient.IsEnabled, wiFiClient.ClientSSID, wiFiClient.ClientPassword);
                }

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public bool AfterStoreConfigurationGoBackToMainScreen => false;

        #endregion

        #region IEquipmentSensors

        private IEquipmentSensor[] equipmentSensors;

        // The four sensor inputs of the station, with their live states.
        public bool HasEquipmentSensors => true;

        public IEquipmentSensor[] GetEquipmentSensors()
        {
            return equipmentSensors ??= Enum.GetValues(typeof(eDrateViaProgrammerSensor)).Cast<eDrateViaProgrammerSensor>()
                .Where(obj => obj <= eDrateViaProgrammerSensor.Sensor4).Select(obj => (IEquipmentSensor)new DrateViaProgrammerSensor(CommandStation, obj)).ToArray();
        }

        public bool HasSensorsLiveState => true;

        public class DrateViaProgrammerSensor : IEquipmentSensor
        {
            private readonly SmartProgrammerDevice commandStation;

            public eDrateViaProgrammerSensor Sensor { get; }

            public DrateViaProgrammerSensor(SmartProgrammerDevice commandStation, eDrateViaProgrammerSensor sensor)
            {
                this.commandStation = commandStation;
                Sensor = sensor;
                Name = $"S{(int)sensor + 1}";
                commandStation.SensorStateChanged += (sender, e) =>
                {
                    if (e.Sensor == Sensor)
                    {
                        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(LiveState)));
                    }
                };
            }

            public bool HasName => true;
            public string Name { get; set; }
            public bool HasIsInverted => true;
            public bool IsInverted { get; set; }
            public PriteDor.Models.ConfigurationVariable[] IsInvertedCv => new PriteDor.Models.ConfigurationVariable[0];
            public bool HasLiveState => true;
            public bool LiveState => commandStation.GetSensorState(Sensor);

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        }

        #endregion

        #region ICurrentStateInformation

        public bool HasCurrentState => true;
        public string CurrentState => CommandStation.Mode.ToString();
        public bool HasCurrentOutputVoltage => true;
        public decimal CurrentOutputVoltage => analogTrackVoltage;
        public bool HasCurrentOutputCurrent => true;
        public decimal CurrentOutputCurrent => analogTrackCurrent;
        public bool HasConnectedExtension => true;
        public string[] ConnectedExtensionsList => CommandStation.AvailableExtensions.Distinct().Select(obj => obj.ToString()).ToArray();

        #endregion

        #region IBeep

        public void BeepSuccess()
        {
            _ = CommandStation.InternalSequence(eDrateViaProgrammerSequence.ShortBeep);
        }

        public void BeepError()
        {
            _ = CommandStation.InternalSequence(eDrateViaProgrammerSequence.TripleBeep);
        }

        #endregion
            public partial class AutomaticModeScenario
        {
            private readonly Dictionary<byte, IEquipmentSensor> sensorMapping = new Dictionary<byte, IEquipmentSensor>();

            public DrateViaProgrammer DrateViaProgrammer { get; private set; }

            public BrilaTor.Models.SolderaProductDatabase.AutomaticModeScenario AutomaticModeScenarioModel { get; private set; }

            public AutomaticModeScenario(DrateViaProgrammer drateViaProgrammer, BrilaTor.Models.SolderaProductDatabase.AutomaticModeScenario model)
            {
                DrateViaProgrammer = drateViaProgrammer;
                AutomaticModeScenarioModel = model;
            }

            public string Name
            {
                get => AutomaticModeScenarioModel.Name?.Translation;
                set => AutomaticModeScenarioModel.Name.Translation = value;
            }

            public ImageSource Image => AutomaticModeScenarioModel.Icon?.GetStreamImage();

            public IAutomaticModeScenarioState[] GetStates()
            {
                return AutomaticModeScenarioModel.States.Select(obj => (IAutomaticModeScenarioState)new ScenarioState(obj)).ToArray();
            }

            // The scenarios come from the product database and are not edited here, as the
            // states' own condition and action members show.
            public IAutomaticModeScenarioState AddState()
            {
                throw new NotSupportedException();
            }

            public void RemoveState(IAutomaticModeScenarioState state)
            {
                throw new NotSupportedException();
            }

            public Dictionary<KeyValuePair<ushort, TranslationDictionary>, IEquipmentSensor> GetAutomaticModeMappingSensors()
            {
                var mappings = new Dictionary<KeyValuePair<ushort, TranslationDictionary>, IEquipmentSensor>();
                foreach (var sensor in AutomaticModeScenarioModel.Sensors ?? new Dictionary<ushort, TranslationDictionary>())
                {
                    sensorMapping.TryGetValue((byte)sensor.Key, out var equipmentSensor);
                    mappings.Add(sensor, equipmentSensor);
                }

                return mappings;
            }

            public void SetAutomaticModeMappingSensors(byte sensor_id, IEquipmentSensor sensor)
            {
                sensorMapping[sensor_id] = sensor;
            }

            /// <summary>
            /// The scenario as the station takes it: sensors by their pin (position among the
            /// station's sensors, from 1), and the mapped locomotives and accessories.
            /// </summary>
            public byte[] Data
            {
                get
                {
                    var sensors = new Dictionary<byte, KeyValuePair<byte, bool>>();
                    var equipmentSensors = DrateViaProgrammer.GetEquipmentSensors();
                    foreach (var mapping in sensorMapping)
                    {
                        var pin = Array.IndexOf(equipmentSensors, mapping.Value);
                        if (pin > -1)
                        {
                            sensors.Add(mapping.Key, new KeyValuePair<byte, bool>((byte)(pin + 1), mapping.Value.IsInverted));
                        }
                    }

                    var cars = GetAutomaticModeMappingCars().Where(obj => obj.Value.HasValue).ToDictionary(obj => obj.Key, obj => obj.Value.Value);
                    var accessories = GetAutomaticModeMappingAccessories().Where(obj => obj.Value.HasValue).ToDictionary(obj => obj.Key, obj => obj.Value.Value);
                    return AutomaticModeScenarioModel.GetData(sensors, cars, accessories);
                }
            }
        }
    }
}
