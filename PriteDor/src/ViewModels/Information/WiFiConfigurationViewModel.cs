/*
 * Binds a WiFi settings screen to an IWiFiConfiguration object. Almost every property reads
 * straight through to it, and setters write back only while IsLoaded is true, some also gated by a
 * capability flag such as HasWiFiAdHoc or CanWiFiEnabled. The mode and encryption flags depend on
 * the master WiFi switch, so setters re-announce the related properties, some at once and some
 * after a short delay on a background task. The store command shows a HUD and saves through
 * WiFiStoreConfiguration. For configurations flagged AfterStoreConfigurationGoBackToMainScreen, it
 * asks first and then returns to the root page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.Interfaces;
using PriteDor.Interfaces.CommandStation;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Information
{
    public class WiFiConfigurationViewModel : BaseViewModel
    {
        /// <summary>
        /// The configuration being edited. Every property and the store command dereference it, so
        /// it must be set for any of them to work.
        /// </summary>
        public IWiFiConfiguration CurrentObject { get; private set; }

        public WiFiConfigurationViewModel(IWiFiConfiguration currentObject)
            : base()
        {
            CurrentObject = currentObject;
            StoreConfigurationCommand = new Command(OnStoreConfigurationCommand);
            Title = BrilaTor.Translation.Translation.GetTranslation("title.wifiConfiguration");

        }

        #region Commands


        public ICommand StoreConfigurationCommand { get; private set; }
        /// <summary>
        /// The whole flow is posted to the main thread, where the alert dialog, HUD events and
        /// navigation run. In both branches any exception from WiFiStoreConfiguration is caught and
        /// discarded, so the user sees no error and the HUD is still removed.
        /// </summary>
        private async void OnStoreConfigurationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Configurations with this flag get a confirmation dialog first. Choosing cancel
                // changes nothing and shows no HUD.
                if (CurrentObject.AfterStoreConfigurationGoBackToMainScreen)
                {
                    if (await Application.Current.MainPage.DisplayAlert(BrilaTor.Translation.Translation.GetTranslation("dialog.storeWifiConfigurationBackToMainTitle"),
                        BrilaTor.Translation.Translation.GetTranslation("dialog.storeWifiConfigurationBackToMainMessage"),
                        BrilaTor.Translation.Translation.GetTranslation("dialog.continue"),
                        BrilaTor.Translation.Translation.GetTranslation("dialog.cancel")))
                    {
                        BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs
                        {
                            HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Default,
                            Message = BrilaTor.Translation.Translation.GetTranslation("dialog.save")
                        });
                        // Keeps the HUD on screen for 500 ms before the save starts.
                        await Task.Delay(500);
                        // The save is started on the thread pool and not awaited. The list
                        // clearing, navigation and HUD removal below therefore go ahead while it
                        // may still be running.
                        _ = Task.Run(async () =>
                        {
                            try
                            {
                                await CurrentObject.WiFiStoreConfiguration();
                            }
                            catch (Exception)
                            {
                            }
                        });
                        BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.ClearAvailableDrateViaProgrammers();
                        await Application.Current.MainPage.Navigation.PopToRootAsync();
                        // After the pop to the root page, the HUD stays for another 500 ms before
                        // it is removed.
                        await Task.Delay(500);
                        BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                    }
                }
                else // simple save
                {
                    BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs
                    {
                        HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Default,
                        Message = BrilaTor.Translation.Translation.GetTranslation("dialog.save")
                    });
                    await Task.Delay(500);
                    // Unlike the path above, this store is awaited; an exception it throws is
                    // caught so that the removal of the HUD still runs.
                    try
                    {
                        await CurrentObject.WiFiStoreConfiguration();
                    }
                    catch (Exception)
                    {
                    }
                    // The HUD stays 500 ms after the save has finished or failed, then it is
                    // removed.
                    await Task.Delay(500);
                    BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                }
            });
        }


        #endregion


        /// <summary>
        /// IsWiFiEnabled reads false until IsLoaded is true. After loading, it is announced again
        /// 200 ms later on a background task, so bindings pick up the real value.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }

            set
            {
                base.IsLoaded = value;
                _ = Task.Run(async () =>
                {
                    await Task.Delay(200);
                    OnPropertyChanged("IsWiFiEnabled");
                });
            }
        }

        public bool CanWiFiEnabled
        {
            get
            {
                return CurrentObject.CanWiFiEnabled;
            }
        }


        /// <summary>
        /// Reports false before loading. A configuration that cannot switch WiFi (CanWiFiEnabled
        /// false) is shown as enabled, whatever CurrentObject.IsWiFiEnabled holds.
        /// </summary>
        public bool IsWiFiEnabled
        {
            get
            {
                if (IsLoaded)
                {
                    if (!CanWiFiEnabled)
                    {
                        return true;
                    }

                    return CurrentObject.IsWiFiEnabled;
                }
                return false;
            }
            // The write is skipped unless the screen is loaded and WiFi is switchable, but the
            // notification always runs, so a bound switch re-reads the getter's value. The three
            // mode flags follow after 300 ms, because their getters include this switch.
            set
            {
                if (IsLoaded && CanWiFiEnabled)
                {
                    CurrentObject.IsWiFiEnabled = value;
                }
                _ = Task.Run(async () =>
                {
                    OnPropertyChanged("IsWiFiEnabled");
                    await Task.Delay(300);
                    OnPropertyChanged("IsWiFiInfrastructureEnabled");
                    OnPropertyChanged("IsWiFiAdHocEnabled");
                    OnPropertyChanged("IsWiFiClientEnabled");
                });
            }
        }


        public bool AfterStoreConfigurationGoBackToMainScreen
        {
            get
            {
                return CurrentObject.AfterStoreConfigurationGoBackToMainScreen;
            }
        }


        public bool HasSignalPower
        {
            get
            {
                return CurrentObject.HasWifiSignalPower;
            }
        }


        /// <summary>
        /// The setter casts to byte, so only values from 0 to 255 fit. The property is announced
        /// even when nothing was written, so the control falls back to the stored value.
        /// </summary>
        public int SignalPower
        {
            get
            {
                return CurrentObject.WifiSignalPower;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.WifiSignalPower = (byte)value;
                }
                OnPropertyChanged("SignalPower");
            }
        }

        /// <summary>
        /// The minimum, maximum and multiplier are plain pass-throughs; the SignalPower setter does
        /// not apply this range itself.
        /// </summary>
        public int SignalPowerMinimum
        {
            get
            {
                return CurrentObject.WifiSignalPowerMinimum;
            }
        }
        public int SignalPowerMaximum
        {
            get
            {
                return CurrentObject.WifiSignalPowerMaximum;
            }
        }

        public double SignalPowerMultiplier
        {
            get
            {
                return CurrentObject.WifiSignalPowerMultiplier;
            }
        }

        public bool HasWiFiInfrastructure
        {
            get
            {
                return CurrentObject.HasWiFiInfrastructure;
            }
        }

        public bool HasWiFiAdHoc
        {
            get
            {
                return CurrentObject.HasWiFiAdHoc;
            }
        }

        public bool HasWiFiClient
        {
            get
            {
                return CurrentObject.HasWiFiClient;
            }
        }


        /// <summary>
        /// True only when the screen-level switch, the stored WiFi flag and the stored
        /// infrastructure flag are all set. For example, with CanWiFiEnabled false and a stored
        /// IsWiFiEnabled of false, the master switch shows on but this mode shows off.
        /// </summary>
        public bool IsWiFiInfrastructureEnabled
        {
            get
            {
                return IsWiFiEnabled && CurrentObject.IsWiFiEnabled && CurrentObject.IsWiFiInfrastructureEnabled;
            }
            // Unlike the AdHoc and client setters, these four notifications are raised at once on
            // the caller's thread, with no delay.
            set
            {
                if (IsLoaded && HasWiFiInfrastructure)
                {
                    CurrentObject.IsWiFiInfrastructureEnabled = value;
                }
                OnPropertyChanged("IsWiFiEnabled");
                OnPropertyChanged("IsWiFiInfrastructureEnabled");
                OnPropertyChanged("IsWiFiAdHocEnabled");
                OnPropertyChanged("IsWiFiClientEnabled");
            }
        }

        public bool IsWiFiAdHocEnabled
        {
            get
            {
                return IsWiFiEnabled && CurrentObject.IsWiFiEnabled && CurrentObject.IsWiFiAdHocEnabled;
            }
            // The AdHoc flag is announced at once on a background task, and the other flags are
            // announced 300 ms later.
            set
            {
                if (IsLoaded && HasWiFiAdHoc)
                {
                    CurrentObject.IsWiFiAdHocEnabled = value;
                }
                _ = Task.Run(async () =>
                {
                    OnPropertyChanged("IsWiFiAdHocEnabled");
                    await Task.Delay(300);
                    OnPropertyChanged("IsWiFiEnabled");
                    OnPropertyChanged("IsWiFiInfrastructureEnabled");
                    OnPropertyChanged("IsWiFiClientEnabled");
                    OnPropertyChanged("IsWiFiClientEnabled");
                });
            }
        }


        public bool IsWiFiClientEnabled
        {
            get
            {
                return IsWiFiEnabled && CurrentObject.IsWiFiEnabled && CurrentObject.IsWiFiClientEnabled;
            }
            // After 300 ms every mode flag is announced, plus client encryption, whose getter
            // requires the client mode to be on.
            set
            {
                if (IsLoaded && HasWiFiClient)
                {
                    CurrentObject.IsWiFiClientEnabled = value;
                }
                _ = Task.Run(async () =>
                {
                    await Task.Delay(300);
                    OnPropertyChanged("IsWiFiEnabled");
                    OnPropertyChanged("IsWiFiInfrastructureEnabled");
                    OnPropertyChanged("IsWiFiAdHocEnabled");
                    OnPropertyChanged("IsWiFiClientEnabled");
                    OnPropertyChanged("IsWiFiClientEncryptionEnabled");
                });
            }
        }

        /// <summary>
        /// As with the other text fields, edits made before loading are neither stored nor
        /// announced.
        /// </summary>
        public string WiFiInfrastructureSsid
        {
            get
            {
                return CurrentObject.WiFiInfrastructureSsid;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.WiFiInfrastructureSsid = value;
                    OnPropertyChanged("WiFiInfrastructureSsid");
                }
            }
        }
        public bool HasWiFiInfrastructureEncryption
        {
            get
            {
                return CurrentObject.HasWiFiInfrastructureEncryption;
            }
        }
        /// <summary>
        /// Reads false for configurations without infrastructure encryption, whatever is stored.
        /// Changing it re-announces the passphrase, because the passphrase setter depends on this
        /// flag.
        /// </summary>
        public bool IsWiFiInfrastructureEncryptionEnabled
        {
            get
            {
                if (!HasWiFiInfrastructureEncryption)
                {
                    return false;
                }

                return CurrentObject.IsWiFiInfrastructureEncryptionEnabled;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.IsWiFiInfrastructureEncryptionEnabled = value;
                    OnPropertyChanged("IsWiFiInfrastructureEncryptionEnabled");
                    OnPropertyChanged("WiFiInfrastructureEncryptionPassphrase");
                }
            }
        }
        /// <summary>
        /// Passphrase edits are stored only while encryption is on. With encryption off, the typed
        /// text is dropped without a notification.
        /// </summary>
        public string WiFiInfrastructureEncryptionPassphrase
        {
            get
            {
                return CurrentObject.WiFiInfrastructureEncryptionPassphrase;
            }
            set
            {
                if (IsLoaded && IsWiFiInfrastructureEncryptionEnabled)
                {
                    CurrentObject.WiFiInfrastructureEncryptionPassphrase = value;
                    OnPropertyChanged("WiFiInfrastructureEncryptionPassphrase");
                }
            }
        }

        public bool HasWiFiInfrastructureChannel
        {
            get
            {
                return CurrentObject.HasWiFiInfrastructureChannel;
            }
        }
        public bool HasWiFiInfrastructureAutoChannel
        {
            get
            {
                return CurrentObject.HasWiFiInfrastructureAutoChannel;
            }
        }
        /// <summary>
        /// Reads false when auto channel is unsupported, which makes
        /// IsWifiInfrastructureManualChannel true. The setter re-announces the manual flag, the
        /// channel labels and the selected index.
        /// </summary>
        public bool IsWiFiInfrastructureAutoChannel
        {
            get
            {
                if (!HasWiFiInfrastructureAutoChannel)
                {
                    return false;
                }

                return CurrentObject.IsWiFiInfrastructureAutoChannel;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.IsWiFiInfrastructureAutoChannel = value;
                    OnPropertyChanged("IsWiFiInfrastructureAutoChannel");
                    OnPropertyChanged("IsWifiInfrastructureManualChannel");
                    OnPropertyChanged("WiFiInfrastructureChannelItemsSource");
                    OnPropertyChanged("WiFiInfrastructureChannelOptionSelectedIndex");
                }
            }
        }
        public bool IsWifiInfrastructureManualChannel
        {
            get
            {
                return !IsWiFiInfrastructureAutoChannel;
            }
        }
        /// <summary>
        /// Builds one label per entry of WiFiInfrastructureChannelOptions, in the same order, so
        /// label i matches the options[i] used by the index setter.
        /// </summary>
        public string[] WiFiInfrastructureChannelItemsSource
        {
            get
            {
                var channels = new System.Collections.Generic.List<string>();
                foreach (var channel in CurrentObject.WiFiInfrastructureChannelOptions)
                {
                    channels.Add(string.Format("Kanal {0}", channel));
                }
                return channels.ToArray();
            }
        }

        /// <summary>
        /// The getter looks for the position i where i + 1 equals the stored channel; for example,
        /// channel 6 with 13 options gives 5, and a channel of 0 or past the option count gives -1.
        /// The setter stores options[value]. An index outside the array throws, the exception is
        /// caught, and the channel stays unchanged.
        /// </summary>
        public int WiFiInfrastructureChannelOptionSelectedIndex
        {
            get
            {
                var options = CurrentObject.WiFiInfrastructureChannelOptions;
                for (int i = 0; i < options.Length; i++)
                {
                    if (i + 1 == CurrentObject.WiFiInfrastructureChannel)
                    {
                        return i;
                    }
                }
                return -1;
            }
            set
            {
                if (IsLoaded)
                {
                    var options = CurrentObject.WiFiInfrastructureChannelOptions;
                    try
                    {
                        CurrentObject.WiFiInfrastructureChannel = options[value];
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
            }
        }



        public string WiFiAdHocSsid
        {
            get
            {
                return CurrentObject.WiFiAdHocSsid;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.WiFiAdHocSsid = value;
                    OnPropertyChanged("WiFiAdHocSsid");
                }
            }
        }
        public bool HasWiFiAdHocEncryption
        {
            get
            {
                return CurrentObject.HasWiFiAdHocEncryption;
            }
        }
        /// <summary>
        /// Same gating as the infrastructure encryption flag, applied to the AdHoc mode.
        /// </summary>
        public bool IsWiFiAdHocEncryptionEnabled
        {
            get
            {
                if (!HasWiFiAdHocEncryption)
                {
                    return false;
                }

                return CurrentObject.IsWiFiAdHocEncryptionEnabled;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.IsWiFiAdHocEncryptionEnabled = value;
                    OnPropertyChanged("IsWiFiAdHocEncryptionEnabled");
                    OnPropertyChanged("WiFiAdHocEncryptionPassphrase");
                }
            }
        }
        public string WiFiAdHocEncryptionPassphrase
        {
            get
            {
                return CurrentObject.WiFiAdHocEncryptionPassphrase;
            }
            set
            {
                if (IsLoaded && IsWiFiAdHocEncryptionEnabled)
                {
                    CurrentObject.WiFiAdHocEncryptionPassphrase = value;
                    OnPropertyChanged("WiFiAdHocEncryptionPassphrase");
                }
            }
        }

        public bool HasWiFiAdHocChannel
        {
            get
            {
                return CurrentObject.HasWiFiAdHocChannel;
            }
        }
        public bool HasWiFiAdHocAutoChannel
        {
            get
            {
                return CurrentObject.HasWiFiAdHocAutoChannel;
            }
        }
        /// <summary>
        /// Works like the infrastructure auto channel flag. The setter re-announces the AdHoc
        /// manual flag, the labels and the selected index.
        /// </summary>
        public bool IsWiFiAdHocAutoChannel
        {
            get
            {
                if (!HasWiFiAdHocAutoChannel)
                {
                    return false;
                }

                return CurrentObject.IsWiFiAdHocAutoChannel;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.IsWiFiAdHocAutoChannel = value;
                    OnPropertyChanged("IsWiFiAdHocAutoChannel");
                    OnPropertyChanged("IsWifiAdHocManualChannel");
                    OnPropertyChanged("WiFiAdHocChannelItemsSource");
                    OnPropertyChanged("WiFiAdHocChannelOptionSelectedIndex");
                }
            }
        }
        public bool IsWifiAdHocManualChannel
        {
            get
            {
                return !IsWiFiAdHocAutoChannel;
            }
        }
        public string[] WiFiAdHocChannelItemsSource
        {
            get
            {
                var channels = new System.Collections.Generic.List<string>();
                foreach (var channel in CurrentObject.WiFiAdHocChannelOptions)
                {
                    channels.Add(string.Format("Kanal {0}", channel));
                }
                return channels.ToArray();
            }
        }

        /// <summary>
        /// Here the position is compared with the stored channel directly: channel 2 with at least
        /// three options gives 2, and a negative channel or one at or past the option count gives
        /// -1. The setter picks options[value] and ignores an out-of-range index in the same way.
        /// </summary>
        public int WiFiAdHocChannelOptionSelectedIndex
        {
            get
            {
                var options = CurrentObject.WiFiAdHocChannelOptions;
                for (int i = 0; i < options.Length; i++)
                {
                    if (i == CurrentObject.WiFiAdHocChannel)
                    {
                        return i;
                    }
                }
                return -1;
            }
            set
            {
                if (IsLoaded)
                {
                    var options = CurrentObject.WiFiAdHocChannelOptions;
                    try
                    {
                        CurrentObject.WiFiAdHocChannel = options[value];
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
            }
        }


        public string WiFiClientSsid
        {
            get
            {
                return CurrentObject.WiFiClientSsid;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.WiFiClientSsid = value;
                    OnPropertyChanged("WiFiClientSsid");
                }
            }
        }
        public bool HasWiFiClientEncryption
        {
            get
            {
                return CurrentObject.HasWiFiClientEncryption;
            }
        }
        /// <summary>
        /// Reads false unless the configuration has client encryption and IsWiFiClientEnabled is
        /// true, which in turn needs the master switch. The setter announces this flag and the
        /// passphrase even when the write was skipped, so the control re-reads the getter.
        /// </summary>
        public bool IsWiFiClientEncryptionEnabled
        {
            get
            {
                if (!HasWiFiClientEncryption || !IsWiFiClientEnabled)
                {
                    return false;
                }

                return CurrentObject.IsWiFiClientEncryptionEnabled;
            }
            set
            {
                if (IsLoaded && IsWiFiClientEnabled)
                {
                    CurrentObject.IsWiFiClientEncryptionEnabled = value;
                }
                OnPropertyChanged("IsWiFiClientEncryptionEnabled");
                OnPropertyChanged("WiFiClientEncryptionPassphrase");
            }
        }
        /// <summary>
        /// Stored only while client encryption reads true, which also requires the client mode to
        /// be on. Otherwise the input is dropped without a notification.
        /// </summary>
        public string WiFiClientEncryptionPassphrase
        {
            get
            {
                return CurrentObject.WiFiClientEncryptionPassphrase;
            }
            set
            {
                if (IsLoaded && IsWiFiClientEncryptionEnabled)
                {
                    CurrentObject.WiFiClientEncryptionPassphrase = value;
                    OnPropertyChanged("WiFiClientEncryptionPassphrase");
                }
            }
        }

    }
}
