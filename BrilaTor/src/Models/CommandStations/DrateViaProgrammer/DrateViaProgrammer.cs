/*
 * Partial device class that keeps a static registry of programmers keyed by their connection's
 * Identifier, runs discovery and sends commands to one programmer. Discovery starts the platform
 * discoverer from Xamarin's DependencyService and a network discoverer on separate threads.
 * GetInstance registers each new connection, raises DrateViaProgrammerFound and restarts a
 * 30-second timer that stops discovery once no new device has appeared. Each instance runs
 * commands that wait for a response one at a time from a queue. PowerMode maps the generic station
 * power modes onto this device's own modes.
 */
using BrilaTor.Enums;
using BrilaTor.Exceptions;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using HtmlAgilityPack;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public partial class DrateViaProgrammer : iCommandStation
    {
        #region Static devices discover

        /// <summary>
        /// Replaced on every DiscoverDrateViaProgrammer call and stays null until the first one,
        /// which is why the stop path checks it.
        /// </summary>
        private static DrateViaProgrammerNetworkDiscover networkDiscover;

        /// <summary>
        /// Copies the registry's values into a new array, so later registrations do not show up in
        /// an array already returned.
        /// </summary>
        public static DrateViaProgrammer[] AvailableDrateViaProgrammers()
        {
            List<DrateViaProgrammer> drateViaProgrammers = new List<DrateViaProgrammer>();
            foreach (var key in DrateViaProgrammers.Keys)
            {
                drateViaProgrammers.Add(DrateViaProgrammers[key]);
            }

            return drateViaProgrammers.ToArray();
        }

        /// <summary>
        /// The outer loop repeats until the registry is empty, so it relies on Disconnect or its
        /// handlers removing entries. If the dictionary changes during the foreach and throws, the
        /// exception is swallowed and enumeration restarts on the entries that remain.
        /// </summary>
        public static void ClearAvailableDrateViaProgrammers()
        {
            while (DrateViaProgrammers.Count > 0)
            {
                try
                {
                    foreach (var key in DrateViaProgrammers.Keys)
                    {
                        DrateViaProgrammers[key].Disconnect();
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// The mutex serializes lookup and creation, so two calls with the same Identifier return
        /// one instance. A new instance registers itself in the constructor, and the found event is
        /// raised while the mutex is still held.
        /// </summary>
        public static DrateViaProgrammer GetInstance(IDrateViaProgrammerConnection connection, DeviceInformation deviceInformation = null)
        {
            getInstanceMutex.WaitOne();

            DrateViaProgrammer drateViaProgrammer = null;

            if (DrateViaProgrammers.ContainsKey(connection.Identifier))
            {
                drateViaProgrammer = DrateViaProgrammers[connection.Identifier];
            }
            else
            {
                if (deviceInformation == null)
                {
                    // Used when the caller passes none, because the constructor reads Name from
                    // the device information.
                    deviceInformation = new DeviceInformation("SOLDERA SmartProgrammer", "FFFFFFFF", "0.01", "0.1");
                }

                drateViaProgrammer = new DrateViaProgrammer(connection, deviceInformation);

                OnDrateViaProgrammerFound(new DrateViaProgrammerFoundEventArgs(drateViaProgrammer));

                // Disposing the previous timer restarts the countdown. Devices found at 0 s and 10
                // s stop discovery at about 40 s.
                if (stopDiscoverDrateViaProgrammerTimer != null)
                {
                    stopDiscoverDrateViaProgrammerTimer.Dispose();
                    stopDiscoverDrateViaProgrammerTimer = null;
                }

                stopDiscoverDrateViaProgrammerTimer = new Timer((stateInfo) =>
                {
                    // The callback reads the static field, so it stops discovery and disposes
                    // whichever timer is current. The null check turns a later tick into a no-op.
                    if (stopDiscoverDrateViaProgrammerTimer != null)
                    {
                        DrateViaProgrammer.DiscoverDrateViaProgrammerStop();
                        stopDiscoverDrateViaProgrammerTimer.Dispose();
                        stopDiscoverDrateViaProgrammerTimer = null;
                    }
                }, null, 30000, 30000);
            }

            getInstanceMutex.ReleaseMutex();

            return drateViaProgrammer;
        }

        /// <summary>
        /// The platform discoverer runs only if one is registered as a global instance. The network
        /// discoverer is always created anew.
        /// </summary>
        public static void DiscoverDrateViaProgrammer()
        {
            IDrateViaProgrammerDiscover dependencyInstance = DependencyService.Get<IDrateViaProgrammerDiscover>(DependencyFetchTarget.GlobalInstance);
            if (dependencyInstance != null)
            {
                new Thread(() =>
                {
                    dependencyInstance.StartDiscovering();
                }).Start();
            }

            networkDiscover = new DrateViaProgrammerNetworkDiscover();
            // The thread returns at the async lambda's first incomplete await, so it only starts
            // network discovery.
            new Thread(async () =>
            {
                await networkDiscover.StartDiscovering();
            }).Start();

            // Each call adds one more subscription, and each stop removes one.
            App.Sleep += App_Sleep_Static;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it. The network discoverer stops only
        /// after the platform one has finished stopping.
        /// </summary>
        public static async void DiscoverDrateViaProgrammerStop()
        {
            IDrateViaProgrammerDiscover dependencyInstance = DependencyService.Get<IDrateViaProgrammerDiscover>(DependencyFetchTarget.GlobalInstance);
            if (dependencyInstance != null)
            {
                await dependencyInstance.StopDiscovering();
            }

            if (networkDiscover != null)
            {
                await networkDiscover.StopDiscovering();
            }

            // Unsubscribes the sleep handler that DiscoverDrateViaProgrammer added.
            App.Sleep -= App_Sleep_Static;
        }

        /// <summary>
        /// Because the stop method is async void, this catch only sees exceptions thrown before its
        /// first incomplete await.
        /// </summary>
        private static void App_Sleep_Static(object sender, System.EventArgs e)
        {
            try
            {
                DiscoverDrateViaProgrammerStop();
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region Static events

        /// <summary>
        /// Raised from GetInstance with the new instance as sender.
        /// </summary>
        public static event EventHandler<DrateViaProgrammerFoundEventArgs> DrateViaProgrammerFound;

        /// <summary>
        /// The null-conditional call makes raising the event with no subscribers a no-op.
        /// </summary>
        private static void OnDrateViaProgrammerFound(DrateViaProgrammerFoundEventArgs e)
        {
            DrateViaProgrammerFound?.Invoke(e.DrateViaProgrammer, e);
        }
        #endregion

        #region ICommandStation

        public override string Model { get; } = "SOLDERA SmartProgrammer";

        KeyValuePair<ushort, eDirections> analogLastVoltage = new KeyValuePair<ushort, eDirections>(0, eDirections.Error);

        List<eDrateViaProgrammerExtensions> availableExtensions = new List<eDrateViaProgrammerExtensions>();
        #endregion




        private string lastCV31CV32 = "###";
        
        /// <summary>
        /// Holds only commands that wait for a response. ExecuteNextCommand drains it one command
        /// at a time.
        /// </summary>
        Queue<DrateViaProgrammerCommand> commands = new Queue<DrateViaProgrammerCommand>();
        private bool watchdogEnabled = true;

        Queue<ExecuteCvDummy> executeCvQueue = new Queue<ExecuteCvDummy>();

        /// <summary>
        /// deviceInformation must not be null here because Name reads it, and GetInstance
        /// substitutes a default. Dictionary.Add throws if the connection's Identifier is already
        /// registered, so GetInstance checks the registry before constructing.
        /// </summary>
        public DrateViaProgrammer(IDrateViaProgrammerConnection connection, DeviceInformation deviceInformation = null)
        {
            this.Connection = connection;
            this.Device = deviceInformation;

            if (connection is DrateViaProgrammerNetworkListener)
            {
                // The format string has only {0}, so the second argument is ignored and Name is
                // deviceInformation.Name in both branches.
                Name = string.Format("{0}", deviceInformation.Name, deviceInformation.Serial);
            }
            else
            {
                Name = string.Format("{0}", deviceInformation.Name, "USB");
            }

            this.InitializeComponent();

            DrateViaProgrammers.Add(connection.Identifier, this);

            // Cars added without an Id get their decoder address as the Id and are announced with
            // DccAddLocomotive, high byte first. Address 1234 (0x04D2) gives Id "1234" and bytes
            // 0x04, 0xD2. Bits above 16 are dropped, and the returned task is not awaited.
            Cars.CollectionChanged += (sender1, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (iCar car in e.NewItems)
                    {
                        if (string.IsNullOrEmpty(car.Id))
                        {
                            var address = (uint)car.Decoder.Address;
                            car.Id = address.ToString();
                            ExecuteCommand(eDrateViaProgrammerCommands.DccAddLocomotive, new byte[] { (byte)(address >> 8), (byte)(address & 0xFF) });
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Filled in InitializeComponent with Sensor1 to Sensor4, each set to false.
        /// </summary>
        private Dictionary<eDrateViaProgrammerSensor, Boolean> sensorStates;

        /// <summary>
        /// The first read blocks on SettingGetVoltage and caches the result. A null result, or
        /// setting the property to null, makes the next read fetch again.
        /// </summary>
        public SettingGetVoltageResponse SettingVoltage
        {
            get
            {
                if(settingVoltage == null)
                {
                    settingVoltage = AsyncHelpers.RunSync(async () => { return await SettingGetVoltage(); } );
                }

                return settingVoltage;
            }

            set => SetProperty(ref settingVoltage, value);
        }

        #region private variables

        private SettingGetVoltageResponse settingVoltage = null;

        private byte WiFiState;
        private bool isAutoSendVoltage;
        private bool isAutoSendTester;
        private bool isAutoSendTesterSusi;
        private bool isAutoSendLed;
        private bool isAutoSendLoco;

        private bool dccSusiState;
        private byte susiRequestedSpeed;
        private byte susiSpeed;
        private byte susiRegulation;

        private bool automaticModeStatus;

        private bool hasReadDigitalProgOk;
        private bool hasWriteDigitalProgOk;
        private eDrateViaProgrammerPowerMode mode;
        private eDrateViaProgrammerSusiPowerDevice susiDevice;

        /// <summary>
        /// Null means no command is in flight, which lets ExecuteNextCommand dequeue the next one.
        /// </summary>
        private DrateViaProgrammerCommand currentCommand;

        private int watchdogChecker;
        private Timer watchdog;
        private Timer executeCvTimer;
        private byte? railcomThreshold;
        #endregion

        public IDrateViaProgrammerConnection Connection { get; private set; }
        public DeviceInformation Device { get; private set; }

        #region private static variables
        /// <summary>
        /// Keyed by connection.Identifier and filled by the constructor.
        /// </summary>
        private static Dictionary<string, DrateViaProgrammer> DrateViaProgrammers = new Dictionary<string, DrateViaProgrammer>();
        private static Timer stopDiscoverDrateViaProgrammerTimer = null;

        /// <summary>
        /// A Mutex must be released by the thread that acquired it, which holds here because
        /// GetInstance never awaits.
        /// </summary>
        private static Mutex getInstanceMutex = new Mutex();
        #endregion

        /// <summary>
        /// Runs from the constructor before the instance is registered, and wires the connection
        /// events, App.Sleep and the four sensor entries.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            this.Connection.Connected += Board_Connected;
            this.Connection.Disconnected += Board_Disconnected;
            this.Connection.ReceiveData += Connection_ReceiveData;

            App.Sleep += App_Sleep;

            sensorStates = new Dictionary<eDrateViaProgrammerSensor, bool>();
            sensorStates.Add(eDrateViaProgrammerSensor.Sensor1, false);
            sensorStates.Add(eDrateViaProgrammerSensor.Sensor2, false);
            sensorStates.Add(eDrateViaProgrammerSensor.Sensor3, false);
            sensorStates.Add(eDrateViaProgrammerSensor.Sensor4, false);
        }

        /// <summary>
        /// Commands that wait for a response are queued and serialized. Others run immediately and
        /// bypass the queue, so they can interleave with a command in flight. The caller awaits the
        /// returned Task for the response messages.
        /// </summary>
        public Task<DrateViaProgrammerMessage[]> ExecuteCommand(eDrateViaProgrammerCommands cmd, byte[] parameter = null, bool waitForResponse = true)
        {
            DrateViaProgrammerCommand command = new DrateViaProgrammerCommand(cmd, parameter);
            command.WaitForResponse = waitForResponse;

            if (waitForResponse)
            {
                this.commands.Enqueue(command);
                ExecuteNextCommand();
            }
            else
            {
                command.Execute(this);
            }

            return command.Task;
        }

        /// <summary>
        /// Both SUSI modes report by SusiDevice: DrateViaTester gives SusiSecondary and anything
        /// else gives SusiMain. A mode with no mapping reads as PowerOff.
        /// </summary>
        public override ushort PowerMode
        {
            get
            {
                if (this.Mode == eDrateViaProgrammerPowerMode.TrackAnalog)
                {
                    return (ushort)eCommandStationPowerMode.TrackAnalog;
                }
                else if (this.Mode == eDrateViaProgrammerPowerMode.TrackDigital)
                {
                    return (ushort)eCommandStationPowerMode.TrackDigitalMain;
                }
                else if (this.Mode == eDrateViaProgrammerPowerMode.TrackDigitalProg)
                {
                    return (ushort)eCommandStationPowerMode.TrackDigitalProg;
                }
                else if (this.Mode == eDrateViaProgrammerPowerMode.AutomaticMode)
                {
                    return (ushort)eCommandStationPowerMode.AutomaticMode;
                }
                else if (this.Mode == eDrateViaProgrammerPowerMode.SusiConfigurationVariable || this.Mode == eDrateViaProgrammerPowerMode.SusiSimulation)
                {
                    if (this.SusiDevice == eDrateViaProgrammerSusiPowerDevice.DrateViaTester)
                    {
                        return (ushort)eCommandStationPowerMode.SusiSecondary;
                    }
                    else
                    {
                        return (ushort)eCommandStationPowerMode.SusiMain;
                    }
                }
                else
                {
                    return (ushort)eCommandStationPowerMode.PowerOff;
                }
            }

            // The programming OK flags are cleared even for an unrecognized value, which then
            // returns without notification. For SUSI the device is set before Mode, so setting
            // SusiSecondary reads back as SusiSecondary.
            set
            {
                this.hasReadDigitalProgOk = false;
                this.hasWriteDigitalProgOk = false;


                if (value == (ushort)eCommandStationPowerMode.PowerOff)
                {
                    this.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                }
                else if (value == (ushort)eCommandStationPowerMode.TrackAnalog)
                {
                    this.Mode = eDrateViaProgrammerPowerMode.TrackAnalog;
                }
                else if (value == (ushort)eCommandStationPowerMode.TrackDigitalMain)
                {
                    this.Mode = eDrateViaProgrammerPowerMode.TrackDigital;
                }
                else if (value == (ushort)eCommandStationPowerMode.TrackDigitalProg)
                {
                    this.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                }
                else if (value == (ushort)eCommandStationPowerMode.AutomaticMode)
                {
                    this.Mode = eDrateViaProgrammerPowerMode.AutomaticMode;
                }
                else if (value == (ushort)eCommandStationPowerMode.SusiMain)
                {
                    this.SusiDevice = eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer;
                    this.Mode = eDrateViaProgrammerPowerMode.SusiSimulation;
                }
                else if (value == (ushort)eCommandStationPowerMode.SusiSecondary)
                {
                    this.SusiDevice = eDrateViaProgrammerSusiPowerDevice.DrateViaTester;
                    this.Mode = eDrateViaProgrammerPowerMode.SusiSimulation;
                }
                else
                {
                    return;
                }

                OnPropertyChanged();
            }
        }


        /// <summary>
        /// The setter does not write mode itself. It blocks until InternalSetPowerMode completes,
        /// then raises change notification.
        /// </summary>
        public eDrateViaProgrammerPowerMode Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                AsyncHelpers.RunSync(async () => { return await InternalSetPowerMode(value); });
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Blocks on InternalSetSusiDevice and, unlike Mode, raises no change notification.
        /// </summary>
        public eDrateViaProgrammerSusiPowerDevice SusiDevice
        {
            get
            {
                return this.susiDevice;
            }

            set
            {
                AsyncHelpers.RunSync(async () => { return await InternalSetSusiDevice(value); });
            }
        }

        /// <summary>
        /// Runs at most one queued command at a time. Completed clears currentCommand and starts
        /// the next, so with A and B queued, B starts when A completes. After an exception, the
        /// queue advances only if this command is still current, which avoids a second dispatch
        /// when Completed already ran.
        /// </summary>
        private async void ExecuteNextCommand()
        {
            if (this.currentCommand == null && this.commands.Count > 0)
            {
                DrateViaProgrammerCommand command = null;
                try
                {
                    currentCommand = this.commands.Dequeue();
                    command = currentCommand;
                    currentCommand.Completed += (sender, e) =>
                    {
                        this.currentCommand = null;

                        if (this.commands.Count > 0)
                        {
                            ExecuteNextCommand();
                        }
                    };
                    // The Completed handler is attached before Execute, so a completion during
                    // Execute is not missed.
                    await currentCommand.Execute(this);
                }
                catch (Exception ex)
                {
                    if (command != null && this.currentCommand == command)
                    {
                        this.currentCommand = null;
                        ExecuteNextCommand();
                    }
                }
            }
        }

    }
}
