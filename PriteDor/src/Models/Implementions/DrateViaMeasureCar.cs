/*
 * Exposes a SmartMeasureCar through the project's measure-car, Wi-Fi configuration and firmware
 * interfaces. The constructor blocks until the car's connection has been opened. After that,
 * measurement values pass straight through from the car, and the car's change notifications are
 * re-raised to this object's subscribers. Wi-Fi values are loaded from the car once, on the first
 * read of any of them. Setters only change the car object until WiFiStoreConfiguration writes them
 * back. Firmware versions are looked up through SoftwareVersion. InstallFirmwareUpdate downloads
 * an image, or takes one from the caller, and hands it to the car, unless the connection is a
 * UdpTransferClient.
 */
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Cars.SolderaMeasureCar;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using PriteDor.Interfaces.Cars;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Most values live on the wrapped SmartMeasureCar, and this class keeps only a few flags and
    /// caches of its own. Ad-hoc Wi-Fi and signal-power settings are fixed as unsupported.
    /// </summary>
    class DrateViaMeasureCar : IDrateViaMeasureCar, INotifyPropertyChanged, IWiFiConfiguration, IFirmware
    {
        #region INotify
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the event to a local before the null check, so a subscriber removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one. Arrays are
        /// compared by reference, so a newly built array always counts as a change. onChanged runs
        /// after the store and before the notification.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion

        public DrateViaMeasureCar(SmartMeasureCar smartMeasureCar)
        {
            SmartMeasureCar = smartMeasureCar;
            // Blocks the calling thread until Connect completes, so the car's connection has been
            // attempted before any property is read.
            AsyncHelpers.RunSync(async () => { return await SmartMeasureCar.Connection.Connect(); });

            //forward the changed property event
            SmartMeasureCar.PropertyChanged += (sender, e) =>
            {
                var handler = PropertyChanged;
                if (handler == null)
                    return;
                handler(sender, e);
            };

        }

        /// <summary>
        /// Set only by the constructor. Every measurement, Wi-Fi and firmware member below reads
        /// through this instance.
        /// </summary>
        public SmartMeasureCar SmartMeasureCar { get; private set; }

        /// <summary>
        /// Returns Address.
        /// </summary>
        public ushort? Address { get => SmartMeasureCar.Address; }
        /// <summary>
        /// Returns Battery.
        /// </summary>
        public double? Battery { get => SmartMeasureCar.Battery; }

        /// <summary>
        /// Returns Distance.
        /// </summary>
        public ulong? Distance { get => SmartMeasureCar.Distance; }

        /// <summary>
        /// Actual firmware version of the car
        /// </summary>
        public string Firmware { get => SmartMeasureCar.Firmware; }
        /// <summary>
        /// Returns Grade.
        /// </summary>
        public double? Grade { get => SmartMeasureCar.Grade; }

        /// <summary>
        /// Returns the LocAddress.
        /// </summary>
        public ushort? LokAddress { get => SmartMeasureCar.LokAddress; }
        /// <summary>
        /// Returns the automatically generated lok address generation.
        /// </summary>
        public bool? LokAddressAuto { get => SmartMeasureCar.LokAddressAuto; }
        /// <summary>
        /// Returns the Lok Speed.
        /// </summary>
        public ushort? LokSpeed { get => SmartMeasureCar.LokSpeed; }

        /// <summary>
        /// Returns the Radius.
        /// </summary>
        public double? Radius { get => SmartMeasureCar.Radius; }
        /// <summary>
        /// Returns Slope.
        /// </summary>
        public double? Slope { get => SmartMeasureCar.Slope; }
        /// <summary>
        /// Returns the Speed.
        /// </summary>
        public double? Speed { get => SmartMeasureCar.Speed; }

        /// <summary>
        /// Returns the Time.
        /// </summary>
        public string Time { get => SmartMeasureCar.Time; }
        /// <summary>
        /// Returns the Voltage.
        /// </summary>
        public double? Voltage { get => SmartMeasureCar.Voltage; }
        /// <summary>
        /// Wi-Fi configuration is offered only when the connection is not a UdpTransferClient, for
        /// example when the car is reached through another transport.
        /// </summary>
        public bool HasWiFiConfiguration => SmartMeasureCar.Connection is UdpTransferClient ? false : true;
  
        public bool CanWiFiEnabled => false;
        /// <summary>
        /// Reads always yield true, and an assignment only changes the local parameter, so the
        /// stored state never moves.
        /// </summary>
        public bool IsWiFiEnabled { get => true; set => value = true; }

        public bool HasWiFiInfrastructure => true;
        public bool IsWiFiInfrastructureEnabled { get => true; set => value = true; }
        
        /// <summary>
        /// Shared by all six Wi-Fi getters below. The first of them to be read triggers a single
        /// ReadWifiConfiguration for all, and the flag is set whatever that read returns, so later
        /// getters never read again.
        /// </summary>
        private bool wifiConfigurationReaded = false;
        public string WiFiInfrastructureSsid
        {
            get
            {
                if (wifiConfigurationReaded == false)
                {
                    AsyncHelpers.RunSync(async () => { return await SmartMeasureCar.ReadWifiConfiguration(); });
                    wifiConfigurationReaded = true;
                }
                return SmartMeasureCar.WiFiInfrastructureSsid;
            }
            // Changes only the car object's value. Nothing reaches the device until
            // WiFiStoreConfiguration runs.
            set { SmartMeasureCar.WiFiInfrastructureSsid = value; }
        }
        public bool HasWiFiInfrastructureEncryption => true;

        public bool IsWiFiInfrastructureEncryptionEnabled
        {
            // The flag is derived from the passphrase, so it is false for an empty passphrase and
            // true for any other.
            get => WiFiInfrastructureEncryptionPassphrase.Length > 0;
            // Writes only when the state actually flips. Enabling stores a fixed nine-character
            // passphrase, and disabling stores an empty string. An existing non-empty passphrase
            // is therefore kept when true is set again.
            set { if (value != IsWiFiInfrastructureEncryptionEnabled) WiFiInfrastructureEncryptionPassphrase = value ? "123456789" : string.Empty; }
        }

        public string WiFiInfrastructureEncryptionPassphrase
        {
            get
            {
                if (wifiConfigurationReaded == false)
                {
                    AsyncHelpers.RunSync(async () => { return await SmartMeasureCar.ReadWifiConfiguration(); });
                    wifiConfigurationReaded = true;
                }
                return SmartMeasureCar.WiFiInfrastructureEncryptionPassphrase;
            }
            set { SmartMeasureCar.WiFiInfrastructureEncryptionPassphrase = value; }
        }

        public bool HasWiFiInfrastructureChannel => true;

        public bool HasWiFiInfrastructureAutoChannel => true;

        public bool IsWiFiInfrastructureAutoChannel
        {
            get 
            {
                if (wifiConfigurationReaded == false)
                {
                    AsyncHelpers.RunSync(async () => { return await SmartMeasureCar.ReadWifiConfiguration(); });
                    wifiConfigurationReaded = true;
                }
                return SmartMeasureCar.IsWiFiInfrastructureAutoChannel; 
            }
            set { SmartMeasureCar.IsWiFiInfrastructureAutoChannel = value; }
        }

        /// <summary>
        /// Builds a new array of channels 1 through 12 on every read.
        /// </summary>
        public byte[] WiFiInfrastructureChannelOptions { get => new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }; }
        public byte WiFiInfrastructureChannel
        {
            get 
            {
                if (wifiConfigurationReaded == false)
                {
                    AsyncHelpers.RunSync(async () => { return await SmartMeasureCar.ReadWifiConfiguration(); });
                    wifiConfigurationReaded = true;
                }
                return SmartMeasureCar.WiFiInfrastructureChannel;
            }
            set { SmartMeasureCar.WiFiInfrastructureChannel = value; }
        }

        /// <summary>
        /// Ad-hoc mode is reported as unsupported. The auto-properties below only hold values that
        /// nothing in this class reads.
        /// </summary>
        public bool IsWiFiAdHocEnabled { get => false; set => value = false; }
        public bool HasWiFiAdHoc => false;
        public string WiFiAdHocSsid { get; set; } = string.Empty;


        public bool HasWiFiAdHocEncryption => false;
        public bool IsWiFiAdHocEncryptionEnabled { get; set; }
        public string WiFiAdHocEncryptionPassphrase { get; set; } = string.Empty;

        public bool HasWiFiAdHocChannel => false;

        public bool HasWiFiAdHocAutoChannel => false;

        public bool IsWiFiAdHocAutoChannel { get; set; }

        /// <summary>
        /// Empty because ad-hoc channels are not offered.
        /// </summary>
        public byte[] WiFiAdHocChannelOptions { get => new byte[] { }; }
        public byte WiFiAdHocChannel { get; set; } = 0;

        public bool IsWiFiClientEnabled
        {
            // Client mode counts as enabled whenever the client SSID is non-empty.
            get => WiFiClientSsid.Length > 0;
            // Unlike the encryption setters, this one has no change check. Setting true always
            // replaces the SSID, so an SSID of "Home" becomes "WiFi", and setting false clears it.
            set => WiFiClientSsid = value ? "WiFi" : string.Empty;
        }

        public bool HasWiFiClient => true;
        public string WiFiClientSsid 
        { 
            get 
            {
                if (wifiConfigurationReaded == false)
                {
                    AsyncHelpers.RunSync(async () => { return await SmartMeasureCar.ReadWifiConfiguration(); });
                    wifiConfigurationReaded = true;
                }
                return SmartMeasureCar.WiFiClientSsid;
            }
            set { SmartMeasureCar.WiFiClientSsid = value; }
        }

        public bool HasWiFiClientEncryption => true;

        public bool IsWiFiClientEncryptionEnabled
        {
            get => WiFiClientEncryptionPassphrase.Length > 0;
            // Same rule as the infrastructure encryption flag: it writes only on a flip, using the
            // fixed passphrase or an empty string.
            set { if (value != IsWiFiClientEncryptionEnabled) WiFiClientEncryptionPassphrase = value ? "123456789" : string.Empty; }
        }

        public string WiFiClientEncryptionPassphrase
        {
            get 
            {
                if (wifiConfigurationReaded == false)
                {
                    AsyncHelpers.RunSync(async () => { return await SmartMeasureCar.ReadWifiConfiguration(); });
                    wifiConfigurationReaded = true;
                }
                return SmartMeasureCar.WiFiClientEncryptionPassphrase;
            }
            set { SmartMeasureCar.WiFiClientEncryptionPassphrase = value; }
        }

        /// <summary>
        /// Same transport test as HasWiFiConfiguration: updates are offered only when the
        /// connection is not a UdpTransferClient.
        /// </summary>
        public bool HasFirmwareUpdate => SmartMeasureCar.Connection is UdpTransferClient ? false : true;

        /// <summary>
        /// Returns one pair: a translated label for the car and the firmware string the car
        /// reports.
        /// </summary>
        public KeyValuePair<string, string>[] FirmwareVersionCurrent
        {
            get
            {
                return new KeyValuePair<string, string>[]
                {
                    new KeyValuePair<string, string>(Translation.GetTranslation("button.solderaMeasureCar"),
                        SmartMeasureCar.Firmware)
                };
            }
        }

        private bool isFirstFirmwareAvailable = true;
        /// <summary>
        /// Raised to true only inside the FirmwareUpdateAvailable getter, and the private setter
        /// raises no change notification.
        /// </summary>
        public bool IsFirmwareUpdateAvailable { get; private set; }        
        private string[] firmwareAvailable = new string[] { };
        public string[] FirmwareUpdateAvailable
        {
            get
            {
                if (isFirstFirmwareAvailable == true)
                {
                    // The first read runs the lookup synchronously and caches the result in the
                    // backing field directly, bypassing SetProperty, so no notification is raised
                    // here.
                    firmwareAvailable = AsyncHelpers.RunSync(async () =>
                    {
                        // Cleared before the awaited lookup, so every later read returns the
                        // cached array even when the lookup produced an empty one.
                        isFirstFirmwareAvailable = false;
                        //Test auf ein neueres Version
                        var availableVersion = await SoftwareVersion.GetSoftwareVersion(BrilaTor.Models.Cars.SolderaMeasureCar.SmartMeasureCar.DrateViaMeasureCarSoftwareId);
                        if (availableVersion != null && availableVersion.Version.Equals("0.0.0.0") == false)
                        {
                            IsFirmwareUpdateAvailable = true;
                            return new string[] { availableVersion.Version };
                        }
                        //keine neue Version verfügbar
                        return new string[] { };
                    });
                }
                return firmwareAvailable;
            }
            // Used by CheckFirmwareUpdateAvailable and InstallFirmwareUpdate. Each of them assigns
            // a new array, so a notification is always raised.
            private set { SetProperty(ref firmwareAvailable, value); }
        }

        public bool HasWifiSignalPower { get; } = false;
        public byte WifiSignalPower { get; set; } = 0;
        public byte WifiSignalPowerMinimum { get; } = 0;
        public byte WifiSignalPowerMaximum { get; } = 1;
        public double WifiSignalPowerMultiplier { get; } = 1d;
        /// <summary>
        /// Tells the caller to stay on the current screen after the Wi-Fi configuration has been
        /// stored.
        /// </summary>
        public bool AfterStoreConfigurationGoBackToMainScreen => false;

        public async Task<bool> WiFiStoreConfiguration()
        {
            // Sends the Wi-Fi values set through the setters above to the device, and returns the
            // car's result.
            return await SmartMeasureCar.WriteWifiConfiguration();
        }

        /// <summary>
        /// Cached lookup shared by CheckFirmwareUpdateAvailable and InstallFirmwareUpdate, so a
        /// successful lookup is reused. The FirmwareUpdateAvailable getter does its own lookup and
        /// does not use this field.
        /// </summary>
        private SoftwareVersion? availableFirmware = null;

        public void CheckFirmwareUpdateAvailable()
        {
            try
            {
                // Fire-and-forget: the method returns before the lookup finishes, and callers
                // learn the result through the PropertyChanged event raised by the
                // FirmwareUpdateAvailable setter.
                Task.Run(async () =>
                {
                    if (availableFirmware == null)
                    {
                        availableFirmware = await SoftwareVersion.GetSoftwareVersion(BrilaTor.Models.Cars.SolderaMeasureCar.SmartMeasureCar.DrateViaMeasureCarSoftwareId);
                    }
                    if (availableFirmware != null)
                    {
                        FirmwareUpdateAvailable = new string[] { availableFirmware.Version.ToString() };
                    }
                });
            }
            catch (Exception _) { }
        }

        /// <summary>
        /// Install the latest avaible firmware for car.
        /// If data is defined then the data is prefered
        /// </summary>
        public Task<bool> InstallFirmwareUpdate

            (IProgressState progressState, byte[]? data = null)
        {
            // The work runs on the thread pool, and the caller awaits this source's task. It
            // completes with true only when UpdateFirmware has returned without an exception.
            var response = new TaskCompletionSource<bool>();
            Task.Run(async () =>
            {
                try
                {
                // Over a UdpTransferClient nothing is installed. An alert is shown on the main
                // thread instead, and the task ends false through the TrySetResult at the end.
                if (SmartMeasureCar.Connection is UdpTransferClient)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.updateOnlyOverUsbTitle"), Translation.GetTranslation("dialog.updateOnlyOverUsbMessage"), Translation.GetTranslation("dialog.ok"));
                    });
                }
                else
                {
                    byte[]? firmwareData = null;
                    // A caller-supplied image takes precedence, and no version lookup or download
                    // happens then.
                    if (data == null)
                    {
                        if (availableFirmware == null)
                        {
                            availableFirmware =
                                await SoftwareVersion.GetSoftwareVersion(
                                    BrilaTor.Models.Cars.SolderaMeasureCar.SmartMeasureCar
                                        .DrateViaMeasureCarSoftwareId);
                        }

                        if (availableFirmware != null)
                        {
                            // Publishes the version being installed before the download, so the
                            // list matches the image that is fetched.
                            FirmwareUpdateAvailable = new string[]
                                { availableFirmware.Version.ToString() };
                            progressState.Message = Translation.GetTranslation("progress.updateDownload");
                            firmwareData = await availableFirmware.GetData();
                        }
                    }
                    else
                    {
                        firmwareData = data;
                    }

                    // A null image means either the lookup or the download returned nothing. The
                    // result is set to false and the installer is not called.
                    if (firmwareData == null)
                    {
                        progressState.Message = Translation.GetTranslation("progress.error");
                        response.SetResult(false);
                    }
                    else
                    {

                        progressState.Message = Translation.GetTranslation("progress.updateInstall");
                        // The progress object is passed on, so the car can report its own install
                        // progress through it.
                        await SmartMeasureCar.UpdateFirmware(firmwareData, progressState);
                        await Task.Delay(500);
                        // After a half-second pause, raises a change notification under the name
                        // FirmwareCurrent.
                        OnPropertyChanged("FirmwareCurrent");
                        progressState.Message = Translation.GetTranslation("progress.finish");
                        response.SetResult(true);
                    }
                }
                }
                catch (Exception)
                {
                }
                // Takes effect only when no result has been set yet, that is after the UDP alert
                // or after an exception swallowed above. In every other case the earlier SetResult
                // has already completed the task.
                response.TrySetResult(false);
            });
            return response.Task;
        }
    }
}
