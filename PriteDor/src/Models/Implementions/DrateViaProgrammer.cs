/*
 * Adapts a device object, held in CommandStation, to the app's command-station interfaces for this
 * partial class. Covered areas are track power, reading and writing configuration variables (CVs)
 * with retries, a RailCom calibration loop, tester control, firmware update checks, managed car
 * and accessory lists, and SUSI device selection. Most operations set CommandStation.PowerMode as
 * a side effect, so each call can switch the track mode that the previous one left. Car and
 * accessory lists are cached and rebuilt after add or remove sets the cache to null. Several
 * members block the calling thread through AsyncHelpers.RunSync while the device answers.
 */
using BrilaTor.Models.Accessories;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Helpers;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using PriteDor.Interfaces.Common;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using eDrateViaProgrammerExtensions = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerExtensions;
using eDrateViaProgrammerPowerMode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode;
using eDrateViaProgrammerSusiPowerDevice = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice;
using SmartProgrammerDevice = BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;
using SoftwareVersion = BrilaTor.Models.DataStore.SoftwareVersion;
using Timer = System.Threading.Timer;
using AutomaticWriteTimerStatus = BrilaTor.Models.Decoders.ConfigurationVariable.AutomaticWriteTimerStatus;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaProgrammer :
        BaseCommandStation,
        IDecoderDetail,
        IDecoderDetails,
        IProtocolConfiguration,
        System.ComponentModel.INotifyPropertyChanged,
        IManagedCars,
        IManagedAccessories,
        IAutomaticMode,
        IProgramingTrack,
        IAnalogTrack,
        ITester,
        IConfigurationVariable,
        IFirmware,
        ISusi,
        IWiFiConfiguration,
        IEquipmentSensors,
        ICurrentStateInformation,
        IBeep
    {
        #region Properties

        #region SET_DIRECT_CURRENT_VOLTAGE

        /// <summary>
        /// Stores the requested analog voltage range at once and sends it to the device later from
        /// a timer, so rapid repeated calls share one pending write. Only one timer exists at a
        /// time, because a new one is created only while the field is null.
        /// </summary>
        private void SettingSetDirectCurrentVoltage(ushort voltageMinimum, ushort voltageMaximum)
        {
            // These fields are read again when the timer fires, so the device receives the most
            // recent pair, not the pair from the call that created the timer.
            settingSetDirectCurrentVoltageMinimum = voltageMinimum;
            settingSetDirectCurrentVoltageMaximum = voltageMaximum;
            // Updates SettingVoltage locally before the device confirms. The digital limits are
            // scaled by 100 into ushort, so a TrackDigitalVoltageMaximum of 15.5 becomes 1550.
            SettingVoltage = new SmartProgrammerDevice.SettingGetVoltageResponse(settingSetDirectCurrentVoltageMinimum,
                settingSetDirectCurrentVoltageMaximum,
                (ushort)(TrackDigitalVoltageMinimum * 100), (ushort)(TrackDigitalVoltageMaximum * 100),
                IsTrackDigitalVoltageAuto);
            // The status object is the timer's state argument, shared by all calls; it is reset on
            // every call before any timer is created.
            settingSetDirectCurrentVoltageTimerStatus.Reset();
            if (settingSetDirectCurrentVoltageTimer == null)
            {
                // Fires after 300 ms and then every 300 ms until a write happens. Ticks where
                // WriteNext is false do nothing.
                settingSetDirectCurrentVoltageTimer = new Timer(state =>
                    {
                        if ((state as AutomaticWriteTimerStatus).WriteNext)
                        {
                            // The device's reply replaces the locally built SettingVoltage from
                            // above.
                            SettingVoltage = AsyncHelpers.RunSync(async () =>
                                await CommandStation.SettingSetVoltageAnalog(
                                    settingSetDirectCurrentVoltageMinimum, settingSetDirectCurrentVoltageMaximum));
                            // Disposing and clearing the field lets the next call to this method
                            // start a new timer. Any exception from disposal is ignored.
                            try
                            {
                                settingSetDirectCurrentVoltageTimer.Dispose();
                                settingSetDirectCurrentVoltageTimer = null;
                            }
                            catch (Exception e)
                            {
                            }
                        }
                    }, settingSetDirectCurrentVoltageTimerStatus, 300,
                    300);
            }
        }

        #endregion

        #region IRailComCalibration

        public bool HasRailComCalibration =>
            CommandStation.Firmware.Programmer > new Version(0, 69, 0, 0);

        /// <summary>
        /// Null means no calibration is running or no result has arrived yet. True and false give
        /// the outcome of the latest test read.
        /// </summary>
        public bool? RailComCalibrationState
        {
            get => railComCalibrationState;
            private set => SetProperty(ref railComCalibrationState, value);
        }

        /// <summary>
        /// Reads 0 both when the feature is unavailable and when reading the threshold from the
        /// device throws.
        /// </summary>
        public int RailComCalibrationValue
        {
            get
            {
                if (HasRailComCalibration)
                {
                    try
                    {
                        return CommandStation.RailcomThreshold;
                    }
                    catch (Exception e)
                    {
                    }
                }

                return 0;
            }
            set
            {
                if (HasRailComCalibration)
                {
                    try
                    {
                        // Zero and negative values become 1, so this setter never writes 0.
                        // StopRailComCalibration writes 0 directly to the device.
                        CommandStation.RailcomThreshold = (byte)(value > 0 ? value : 1);
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Starts a background loop only if none is running; a second call while one runs does
        /// nothing. It returns true in both cases.
        /// </summary>
        public bool StartRailComCalibration()
        {
            if (ctsRailComCalibration == null)
            {
                ctsRailComCalibration = new CancellationTokenSource();
                // The loop keeps its own reference, so StopRailComCalibration can set the field to
                // null at once while the loop still sees the cancellation.
                var cts = ctsRailComCalibration;
                _ = Task.Run(async () =>
                {
                    RailComCalibrationState = null;
                    // The track is switched off before the test reads start, and it goes back to
                    // programming-track mode only after the loop ends.
                    CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackOff;
                    while (!cts.IsCancellationRequested)
                    {
                        try
                        {
                            // Each pass tries a main-track read of CV 8 at address 0. Success
                            // marks the current threshold as working and any exception marks it as
                            // failing. A new attempt follows every 500 ms.
                            await CommandStation.DccConfigurationVariablePomModeRead(0, 8);
                            RailComCalibrationState = true;
                        }
                        catch (Exception e)
                        {
                            RailComCalibrationState = false;
                        }

                        await Task.Delay(500);
                    }

                    // Runs after cancellation, so the mode change and the final null state can
                    // arrive shortly after StopRailComCalibration has returned.
                    CommandStation.Mode = eDrateViaProgrammerPowerMode.ProgrammingTrack;
                    RailComCalibrationState = null;
                });
            }

            return true;
        }

        /// <summary>
        /// Resets the threshold to 0 and cancels the loop. Clearing the field and state also
        /// happens when no calibration was running.
        /// </summary>
        public bool StopRailComCalibration()
        {
            if (ctsRailComCalibration != null)
            {
                CommandStation.RailcomThreshold = 0;
                try
                {
                    ctsRailComCalibration.Cancel();
                }
                catch (Exception e)
                {
                }
            }

            ctsRailComCalibration = null;
            RailComCalibrationState = null;
            return true;
        }

        #endregion

        #region ITracObject

        public override bool TrackPowerState
        {
            // The digital main track (what the throttles drive on); programming-track, analog or
            // SUSI modes read as off.
            get => CommandStation.PowerMode == (int)eCommandStationPowerMode.TrackDigitalMain;
            set
            {
                // Auto-send of voltage is enabled both before and after switching to the main track.
                // The Task.Delay results are not awaited, so there is no real pause between these
                // steps.
                if (value)
                {
                    CommandStation.IsAutoSendVoltage = true;
                    Task.Delay(100);
                    CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackDigitalMain;
                    Task.Delay(100);
                    CommandStation.IsAutoSendVoltage = true;
                }
                else
                {
                    CommandStation.PowerMode = (int)eCommandStationPowerMode.PowerOff;
                    Task.Delay(100);
                    // Power is cut first, then automatic voltage sending is turned off.
                    CommandStation.IsAutoSendVoltage = false;
                }
            }
        }

        #endregion

        #region IProtocolConfiguration

        /// <summary>
        /// Returns false without contacting the device. This class offers no save step.
        /// </summary>
        public override async Task<bool> SaveCurrentConfiguration()
        {
            return false;
        }

        #region Configuration-Save-State

        /// <summary>
        /// The getter always reads false and the setter discards its value; together with
        /// HasConfigurationSaveState being false, callers see no save state.
        /// </summary>
        public override bool ConfigurationSaveState
        {
            get => false;
            set { }
        }

        public override bool HasConfigurationSaveState => false;
        public override event EventHandler<EventArgs> ConfigurationSaveStateChanged;

        #endregion

        #endregion

        #region IConfigurationVariable

        /// <summary>
        /// Reads a CV on the main track (programming on the main, POM) for the given decoder
        /// address. It makes up to 4 attempts with a 300 ms pause after each failure. If all
        /// attempts fail it returns 0, which callers cannot tell apart from a real value of 0.
        /// </summary>
        public async Task<byte> ReadConfigurationVariableMainMode(ushort address, byte cv31, byte cv32, ushort index)
        {
            CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackDigitalMain;
            var errorCounter = 0;
            while (errorCounter < 4)
            {
                errorCounter++;
                try
                {
                    // Indexes from 257 to 896 first write CV31 and CV32 with the supplied values;
                    // for example index 300 sends both, while index 256 or 897 goes straight to
                    // the read. These writes are repeated on every retry.
                    if (index > 256 && index < 897)
                    {
                        await CommandStation.DccConfigurationVariablePomModeWrite(address, 31, cv31);
                        await CommandStation.DccConfigurationVariablePomModeWrite(address, 32, cv32);
                    }

                    return (await CommandStation.DccConfigurationVariablePomModeRead(address, index)).Value;
                }
                catch (Exception e)
                {
                    await Task.Delay(300);
                }
            }

            return 0;
        }

        /// <summary>
        /// Programming-track counterpart of the main-track read: same 4 attempts, 300 ms pause and
        /// 0 on total failure. No decoder address is needed.
        /// </summary>
        public async Task<byte> ReadConfigurationVariableProgMode(byte cv31, byte cv32, ushort index)
        {
            CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackDigitalProg;
            var errorCounter = 0;
            while (errorCounter < 4)
            {
                errorCounter++;
                try
                {
                    if (index > 256 && index < 897)
                    {
                        // CV31 and CV32 are verified first and written only when the decoder does
                        // not already hold the wanted value, which saves a write when consecutive
                        // accesses use the same page.
                        if (!await CommandStation.DccConfigurationVariableProgModeVerify(31, cv31))
                        {
                            await CommandStation.DccConfigurationVariableProgModeWrite(31, cv31);
                        }

                        if (!await CommandStation.DccConfigurationVariableProgModeVerify(32, cv32))
                        {
                            await CommandStation.DccConfigurationVariableProgModeWrite(32, cv32);
                        }
                    }

                    return (await CommandStation.DccConfigurationVariableProgModeRead(index)).Value;
                }
                catch (Exception e)
                {
                    await Task.Delay(300);
                }
            }


            return 0;
        }

        /// <summary>
        /// Writes one CV on the main track and returns the Value the device reports for that write,
        /// or 0 after 4 failed attempts. For indexes 257 to 896, CV31 and CV32 are written first,
        /// as in the read.
        /// </summary>
        public async Task<byte> WriteConfigurationVariableMainMode(ushort address, byte cv31, byte cv32, ushort index,
            byte value)
        {
            CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackDigitalMain;
            var errorCounter = 0;
            while (errorCounter < 4)
            {
                errorCounter++;
                try
                {
                    if (index > 256 && index < 897)
                    {
                        await CommandStation.DccConfigurationVariablePomModeWrite(address, 31, cv31);
                        await CommandStation.DccConfigurationVariablePomModeWrite(address, 32, cv32);
                    }

                    return (await CommandStation.DccConfigurationVariablePomModeWrite(address, index, value)).Value;
                }
                catch (Exception e)
                {
                    await Task.Delay(300);
                }
            }

            return 0;
        }

        /// <summary>
        /// Programming-track write with the same verify-then-write handling of CV31 and CV32 and
        /// the same 4-attempt retry.
        /// </summary>
        public async Task<byte> WriteConfigurationVariableProgMode(byte cv31, byte cv32, ushort index, byte value)
        {
            CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackDigitalProg;
            var errorCounter = 0;
            while (errorCounter < 4)
            {
                errorCounter++;
                try
                {
                    if (index > 256 && index < 897)
                    {
                        if (!await CommandStation.DccConfigurationVariableProgModeVerify(31, cv31))
                        {
                            await CommandStation.DccConfigurationVariableProgModeWrite(31, cv31);
                        }

                        if (!await CommandStation.DccConfigurationVariableProgModeVerify(32, cv32))
                        {
                            await CommandStation.DccConfigurationVariableProgModeWrite(32, cv32);
                        }
                    }

                    return (await CommandStation.DccConfigurationVariableProgModeWrite(index, value)).Value;
                }
                catch (Exception e)
                {
                    await Task.Delay(300);
                }
            }

            return 0;
        }

        /// <summary>
        /// Reads several bytes at once in XPOM mode. Here CV31 and CV32 go to the device together
        /// with the index, with no separate writes.
        /// </summary>
        public async Task<byte[]> ReadConfigurationVariableXpomMode(ushort address, byte cv31, byte cv32, byte index)
        {
            // The 500 ms settling pause is taken only when the track was not already in digital
            // main mode, so repeated reads do not wait each time.
            if (CommandStation.PowerMode != (int)eCommandStationPowerMode.TrackDigitalMain)
            {
                CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackDigitalMain;
                await Task.Delay(500);
            }

            var errorCounter = 0;
            while (errorCounter < 4)
            {
                errorCounter++;
                try
                {
                    return (await CommandStation.DccConfigurationVariableXPomModeRead(address, cv31, cv32,
                        index)).Value;
                }
                catch (Exception e)
                {
                    await Task.Delay(300);
                }
            }

            // After 4 failed attempts the result is four zero bytes, not null.
            return new byte[4];
        }

        /// <summary>
        /// Sets digital main mode on every call with no settling pause, unlike the XPOM read. It
        /// returns the device's reply, or four zero bytes after 4 failures.
        /// </summary>
        public async Task<byte[]> WriteConfigurationVariableXpomMode(ushort address, byte cv31, byte cv32, byte index,
            byte[] values)
        {
            CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackDigitalMain;
            var errorCounter = 0;
            while (errorCounter < 4)
            {
                errorCounter++;
                try
                {
                    return (await CommandStation.DccConfigurationVariableXPomModeWrite(address, cv31, cv32, index,
                        values)).Value;
                }
                catch (Exception e)
                {
                    await Task.Delay(300);
                }
            }

            return new byte[4];
        }

        #endregion

        #region ITester

        /// <summary>
        /// The tester counts as present only when the device lists the tester in
        /// AvailableExtensions.
        /// </summary>
        public bool HasTester =>
            Array.IndexOf(CommandStation.AvailableExtensions, eDrateViaProgrammerExtensions.DrateViaTester) > -1;

        /// <summary>
        /// The getter reflects only the tester auto-send flag, not the power mode.
        /// </summary>
        public bool IsTesterEnabled
        {
            get => CommandStation.IsAutoSendTester;
            set
            {
                if (value)
                {
                    // Enabling switches to the analog track and turns on automatic sending of both
                    // voltage and tester data.
                    CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackAnalog;
                    CommandStation.IsAutoSendVoltage = true;
                    CommandStation.IsAutoSendTester = true;
                }
                else
                {
                    // Disabling cuts power and stops tester auto-send. Voltage auto-send is left
                    // as it was.
                    CommandStation.PowerMode = (int)eCommandStationPowerMode.PowerOff;
                    CommandStation.IsAutoSendTester = false;
                }
            }
        }

        /// <summary>
        /// Maps directly to the device's DccSusiState flag without changing the power mode.
        /// </summary>
        public bool IsTesterNem651Enabled
        {
            get => CommandStation.DccSusiState;
            set => CommandStation.DccSusiState = value;
        }

        public event EventHandler<TesterAuxiliaryStateChangedArgs> TesterAuxiliaryStateChanged;

        /// <summary>
        /// Protected virtual so that subclasses can override how the event is raised.
        /// </summary>
        protected virtual void OnTesterAuxiliaryStateChanged(TesterAuxiliaryStateChangedArgs e)
        {
            TesterAuxiliaryStateChanged?.Invoke(this, e);
        }

        public event EventHandler<TesterMotorStateChangedArgs> TesterMotorStateChanged;
                                                  
        protected virtual void OnTesterMotorStateChanged(TesterMotorStateChangedArgs e)
        {
            TesterMotorStateChanged?.Invoke(this, e);
        }

        #endregion

        #region IFirmware

        /// <summary>
        /// Always true; whether an update actually exists is reported by FirmwareUpdateAvailable.
        /// </summary>
        public bool HasFirmwareUpdate => true;

        /// <summary>
        /// Every get queries the device synchronously through InternalGetFirmware and blocks until
        /// it answers. Only the programmer version is listed.
        /// </summary>
        public KeyValuePair<string, string>[] FirmwareVersionCurrent
        {
            get
            {
                var versions = AsyncHelpers.RunSync(async () => await CommandStation.InternalGetFirmware());
                return new[]
                {
                    new KeyValuePair<string, string>("SmartProgrammer", versions.Programmer.ToString())
                };
            }
        }

        /// <summary>
        /// The first get blocks while the online version is fetched. Later gets return the stored
        /// array, which CheckFirmwareUpdateAvailable may have replaced.
        /// </summary>
        public string[] FirmwareUpdateAvailable
        {
            get
            {
                if (!isFirmwareUpdateAvailableChecked)
                {
                    firmwareUpdateAvailable = AsyncHelpers.RunSync(async () =>
                    {
                        // The flag is set inside the lambda before the fetch, so a later get does
                        // not repeat the request.
                        isFirmwareUpdateAvailableChecked = true;
                        var version = await SoftwareVersion.GetSoftwareVersion(SmartProgrammerDevice.DrateViaProgrammerSoftwareId);
                        if (version != null && !version.Version.Equals("0.0.0.0") && IsNewerThanProgrammer(version.Version))
                        {
                            return new[] { version.Version };
                        }

                        return new string[0];
                    });
                }

                return firmwareUpdateAvailable;
            }
            // The private setter raises property-change notification through SetProperty, which
            // the getter's first-time lazy fill does not do.
            private set => SetProperty(ref firmwareUpdateAvailable, value);
        }

        /// <summary>An update is one newer than the programmer's own firmware (major.minor, as the programmer tells it).</summary>
        private bool IsNewerThanProgrammer(string version) =>
            Version.TryParse(version, out var offered) && new Version(offered.Major, offered.Minor) > new Version(CommandStation.Firmware.Programmer.Major, CommandStation.Firmware.Programmer.Minor);

        /// <summary>
        /// Returns at once and checks in the background. The online version is fetched only while
        /// availableFirmware is null, and once stored it is reused. The property is set only when a
        /// newer version is found; an older result never clears it. The try covers only the call to
        /// Task.Run, not exceptions inside the task.
        /// </summary>
        public void CheckFirmwareUpdateAvailable()
        {
            try
            {
                _ = Task.Run(async () =>
                {
                    if (availableFirmware == null)
                    {
                        availableFirmware = await SoftwareVersion.GetSoftwareVersion(SmartProgrammerDevice.DrateViaProgrammerSoftwareId);
                    }

                    if (availableFirmware != null && IsNewerThanProgrammer(availableFirmware.Version))
                    {
                        FirmwareUpdateAvailable = new[] { availableFirmware.Version };
                    }
                });
            }
            catch (Exception e)
            {
            }
        }

        #endregion

        #region IManagedCars

        /// <summary>
        /// SetProperty raises change notification. Changing this value does not clear an already
        /// built managedCars cache.
        /// </summary>
        public bool UseManagedCars
        {
            get => useManagedCars;
            set => SetProperty(ref useManagedCars, value);
        }

        public bool HasManagedCars => UseManagedCars;

        /// <summary>
        /// Builds the cache on first use from CommandStation.Cars. If UseManagedCars is false at
        /// that moment, the cache is an empty list until add or remove sets it to null. Each call
        /// returns a new array copy.
        /// </summary>
        public IManagedCar[] GetManagedCars()
        {
            if (managedCars == null)
            {
                managedCars = new List<IManagedCar>();
                if (UseManagedCars)
                {
                    foreach (var car in CommandStation.Cars)
                    {
                        managedCars.Add(new DrateViaProgrammerManagedCar(this, car));
                    }
                }
            }

            return managedCars.ToArray();
        }

        /// <summary>
        /// Blocks the caller for the whole detection and setup: the fixed delays alone add up to
        /// 5000 ms (500 + 1500 + 1500 + 1500) plus the device work. The address string serves as
        /// both name and Id of the new locomotive.
        /// </summary>
        public IManagedCar AddManagedCar(ushort address)
        {
            var newCar = new Locomotive(CommandStation, address.ToString(), null) { Id = address.ToString() };
            // The activity HUD is queued on the UI thread without waiting, so detection below
            // starts without waiting for the HUD to appear. Its delay does not hold up this
            // method.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                BrilaTor.Models.App.OnShowHud(this,
                    new ShowHudEventArgs
                    {
                        HudType = ShowHudEventArgs.eHudType.Activity,
                        Message = BrilaTor.Translation.Translation.GetTranslation("process.initializeDecoder")
                    });
                await Task.Delay(500);
            });

            AsyncHelpers.RunSync(async () =>
            {
                await Task.Delay(500);
                await newCar.DetectDecoder();
                // Power is cut after detection and before the mode for reading CVs is chosen, with
                // a 1500 ms pause for the track to settle.
                CommandStation.PowerMode = (int)eCommandStationPowerMode.PowerOff;
                await Task.Delay(1500);
                // A ZendalixIntelliDrive decoder reads all its CVs with power off and then gets
                // the analog track. Any other decoder goes to the programming track.
                if (newCar.Decoder as BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive != null)
                {
                    await (newCar.Decoder as BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive).ReadAllCv();
                    CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackAnalog;
                    await Task.Delay(1500);
                    // Turning on automatic CV reading happens only after the new power mode has
                    // had 1500 ms to settle.
                    newCar.Decoder.AutomaticReadConfigurationVariable = true;
                }
                else
                {
                    CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackDigitalProg;
                    await Task.Delay(1500);
                    newCar.Decoder.AutomaticReadConfigurationVariable = true;
                }

                await newCar.InitRailcom();
            });

            // Names from product information fill in only functions whose name is empty and whose
            // RailCom icon matches the catalogue entry. The name check and the written name both
            // use newCar's decoder.
            string decoderId = newCar.Decoder.SolderaArticleNumber;
            if (!string.IsNullOrEmpty(decoderId))
            {
                var decoderInfo = AsyncHelpers.RunSync(() => SolderaProductInformation.GetProductInformation(decoderId));
                if (decoderInfo != null)
                {
                    for (byte i = 0; i < newCar.Decoder.Functions.Count; i++)
                    {
                        if (newCar.Decoder.Functions[i].Name.IsEmpty && decoderInfo.Functionkeys.ContainsKey($"F{newCar.Decoder.Functions[i].Number}") && decoderInfo.Functionkeys[$"F{newCar.Decoder.Functions[i].Number}"].IconRailcom == (byte)newCar.Decoder.Functions[i].RailcomIcon)
                        {
                            newCar.Decoder.Functions[i].Name = decoderInfo.Functionkeys[$"F{newCar.Decoder.Functions[i].Number}"].Name;
                        }
                    }
                }
            }
            
            
            // The managed wrapper is created before the car joins CommandStation.Cars. Clearing
            // the cache afterwards makes the next GetManagedCars include the new car.
            var result = new DrateViaProgrammerManagedCar(this, newCar);
            CommandStation.Cars.Add(newCar);
            managedCars = null;
            OnNewCarDetected(new EventArgs());
            // Stores the updated car list and then leaves the track in analog mode, whichever mode
            // detection used.
            AsyncHelpers.RunSync(async () =>
            {
                await StoreDrateViaProgrammerDetails();
                CommandStation.PowerMode = (int)eCommandStationPowerMode.TrackAnalog;
                await Task.Delay(1500);
            });
            // The HUD is removed only after storage and the final mode switch have finished.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnRemoveHud(this, new EventArgs()); });
            return result;
        }

        /// <summary>
        /// The argument must be a DrateViaProgrammerManagedCar; any other IManagedCar
        /// implementation throws InvalidCastException at the cast.
        /// </summary>
        public void RemoveManagedCar(IManagedCar managedCar)
        {
            CommandStation.Cars.Remove(((DrateViaProgrammerManagedCar)managedCar).Car);
            managedCars = null;
        }

        public event EventHandler<EventArgs> NewCarDetected;

        private void OnNewCarDetected(EventArgs e)
        {
            NewCarDetected?.Invoke(this, e);
        }

        #endregion

        #region IManagedAccessories

        /// <summary>
        /// Unlike cars, accessories are always listed, with no switch to turn the list off. The
        /// cache is built once and cleared by add or remove.
        /// </summary>
        public IManagedAccessory[] GetManagedAccessories()
        {
            if (managedAccessories == null)
            {
                managedAccessories = new List<IManagedAccessory>();
                foreach (var accesory in CommandStation.Accessories)
                {
                    managedAccessories.Add(new DrateViaProgrammerManagedAccessory(this, accesory));
                }
            }

            return managedAccessories.ToArray();
        }

        /// <summary>
        /// The address is given to the new switch's decoder and its Id stays empty. The station
        /// details are stored synchronously before the wrapper is returned.
        /// </summary>
        public IManagedAccessory AddManagedAccessory(ushort address)
        {
            var newAccessory = new Switch(CommandStation, address.ToString()) { Id = string.Empty };
            newAccessory.Decoder.Address = address;
            CommandStation.Accessories.Add(newAccessory);
            managedAccessories = null;
            AsyncHelpers.RunSync(async () => await StoreDrateViaProgrammerDetails());
            return new DrateViaProgrammerManagedAccessory(this, newAccessory);
        }

        /// <summary>
        /// Accepts only DrateViaProgrammerManagedAccessory; other implementations fail at the cast.
        /// </summary>
        public void RemoveManagedAccessory(IManagedAccessory managedAccessory)
        {
            CommandStation.Accessories.Remove(((DrateViaProgrammerManagedAccessory)managedAccessory).Accessory);
            managedAccessories = null;
        }

        #endregion

        #region ISusi

        /// <summary>
        /// Reads enabled only when a device is selected and the track's power mode equals that
        /// device's mode. Enabling writes that mode and disabling writes 0. With no device
        /// selected, enabling writes the value of PowerOff.
        /// </summary>
        public bool IsSusiEnabled
        {
            get => susiSelectedDevice != 0 && CommandStation.PowerMode == (int)susiSelectedDevice;
            set => CommandStation.PowerMode = (ushort)(value ? susiSelectedDevice : 0);
        }

        /// <summary>
        /// The programmer is always offered; the tester is added only when HasTester is true.
        /// </summary>
        public KeyValuePair<object, string>[] GetSusiAvailableDevices()
        {
            var devices = new List<KeyValuePair<object, string>>
            {
                new(eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer, "SmartProgrammer")
            };
            if (HasTester)
            {
                devices.Add(new KeyValuePair<object, string>(eDrateViaProgrammerSusiPowerDevice.DrateViaTester,
                    "SmartTester"));
            }

            return devices.ToArray();
        }

        /// <summary>
        /// Choosing a device only records it; the power mode changes only when IsSusiEnabled is
        /// set.
        /// </summary>
        public KeyValuePair<object, string>? SusiSelectedDevice
        {
            get
            {
                return susiSelectedDevice switch
                {
                    eCommandStationPowerMode.SusiMain => new KeyValuePair<object, string>(
                        eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer, "SmartProgrammer"),
                    eCommandStationPowerMode.SusiSecondary => new KeyValuePair<object, string>(
                        eDrateViaProgrammerSusiPowerDevice.DrateViaTester, "SmartTester"),
                    _ => null
                };
            }
            set
            {
                // Null leaves PowerOff as the selection. The Key must unbox to
                // eDrateViaProgrammerSusiPowerDevice, and any value other than the tester selects
                // the programmer.
                susiSelectedDevice = eCommandStationPowerMode.PowerOff;
                if (value.HasValue)
                {
                    if ((eDrateViaProgrammerSusiPowerDevice)value.Value.Key == eDrateViaProgrammerSusiPowerDevice.DrateViaTester)
                    {
                        susiSelectedDevice = eCommandStationPowerMode.SusiSecondary;
                    }
                    else
                    {
                        susiSelectedDevice = eCommandStationPowerMode.SusiMain;
                    }
                }
            }
        }

        /// <summary>
        /// The getter wraps the device's stored requested speed. The setter sends a new value only
        /// while SUSI is enabled and otherwise ignores it.
        /// </summary>
        public Speed SusiRequestedSpeed
        {
            get => new Speed(CommandStation.SusiRequestedSpeed);
            set
            {
                if (IsSusiEnabled)
                {
                    AsyncHelpers.RunSync(async () =>
                        await CommandStation.SusiSetRequestedSpeed(value.ToByte()));
                }
            }
        }

        /// <summary>
        /// Same rule as the requested speed: writes reach the device only while SUSI is enabled,
        /// and the call blocks until the device replies.
        /// </summary>
        public Speed SusiCurrentSpeed
        {
            get => new Speed(CommandStation.SusiSpeed);
            set
            {
                if (IsSusiEnabled)
                {
                    AsyncHelpers.RunSync(async () => await CommandStation.SusiSetSpeed(value.ToByte()));
                }
            }
        }

        #endregion

        #endregion
    }
}
