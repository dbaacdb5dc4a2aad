/*
 * Finds programmer devices through the static discovery event on DrateViaProgrammer, wraps each
 * one in a nested child view model, and lists them for selection. Setting IsLoaded to true
 * subscribes to the found event and runs the refresh command. The refresh shows a cancellable HUD,
 * empties the list, disconnects the current selection and restarts discovery. Each found device
 * becomes a child that connects in the background, reads firmware, extensions and SSID,
 * disconnects, and then raises change notifications, including the master's
 * IsFirmwareUpdateAvailable. The master's commands forward to the selected child. Setting IsLoaded
 * to false unsubscribes, removes the HUD, clears the list and stops discovery.
 */
using PriteDor.Views.Debugger;
using PriteDor.Views.Information;
using Xamarin.Forms;
using BrilaTor.Translation;
using BrilaTor.EventArgs;
using BrilaTor.Models;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PriteDor.ViewModels.Information;

namespace PriteDor.ViewModels.Common
{
    public class SettingsPspViewModel : BaseViewModel
    {
        #region Classes
        /// <summary>
        /// Child view model for one found device. Title starts as the device name and is replaced
        /// by the WiFi SSID once Load succeeds. Its commands open configuration pages after
        /// connecting.
        /// </summary>
        public class DrateViaProgrammerViewModel : BaseViewModel
        {
            #region Propertys
            public Models.Implementions.DrateViaProgrammer DrateViaProgrammer { get; }

            public SettingsPspViewModel MasterViewModel { get; private set; }

            /// <summary>
            /// Connector, Firmware and Extensions start empty and are filled by Load on a
            /// background thread. Their change notifications are raised afterwards on the main
            /// thread.
            /// </summary>
            public string Connector { get; private set; } = string.Empty;

            public string Firmware { get; private set; } = string.Empty;

            public string Extensions { get; private set; } = string.Empty;
            #endregion
            public DrateViaProgrammerViewModel(SettingsPspViewModel masterViewModel, Models.Implementions.DrateViaProgrammer drateViaProgrammer)
            {
                this.MasterViewModel = masterViewModel;
                this.DrateViaProgrammer = drateViaProgrammer;
                this.Title = this.DrateViaProgrammer.Name;

                // These commands accept a view model parameter but always act on this instance;
                // the master executes them with null.
                SmartProgrammerUpdateFirmwareCommand = new Command<DrateViaProgrammerViewModel>(OnSmartProgrammerUpdateFirmwareCommand);
                SmartProgrammerEditWiFiCommand = new Command<DrateViaProgrammerViewModel>(OnSmartProgrammerEditWiFiCommand);
                SmartProgrammerEditPowerCommand = new Command<DrateViaProgrammerViewModel>(OnSmartProgrammerEditPowerCommand);

                // IsLoaded is set before the load finishes, so the master's
                // SelectedDrateViaProgrammer setter accepts this item as soon as it is
                // listed.
                this.IsLoaded = true;

                // Load runs on the thread pool, so the constructor returns at once; results appear
                // later through property change notifications.
                _ = Task.Run(() => { return this.Load(); });
            }
            #region Methods
            /// <summary>
            /// Reads the connection identifier before connecting, so Connector is filled even when
            /// the connection fails. Every field read needs a live connection, and the device is
            /// disconnected again before the method returns. The method always returns true,
            /// whatever the outcome.
            /// </summary>
            private async Task<bool> Load()
            {
                this.Connector = this.DrateViaProgrammer.CommandStation.Connection.Identifier;

                try
                {
                    if (!await this.DrateViaProgrammer.Connect())
                    {
                        // Throwing sends a failed Connect down the same catch path as an exception
                        // thrown by the device code.
                        throw new Exception();
                    }

                    this.Firmware = this.DrateViaProgrammer.Firmware;
                    this.IsFirmwareUpdateAvailable = this.DrateViaProgrammer.IsFirmwareUpdateAvailable;
                    // For example, extensions A and B give "A\nB"; an empty list gives "", which
                    // is then shown as "-".
                    this.Extensions = string.Join("\n", this.DrateViaProgrammer.ConnectedExtensionsList);
                    if (string.IsNullOrEmpty(this.Extensions))
                    {
                        this.Extensions = "-";
                    }

                    this.Title = this.DrateViaProgrammer.WiFiInfrastructureSsid;

                    // The device stays disconnected after loading; each command reconnects before
                    // opening its page.
                    await this.DrateViaProgrammer.Disconnect();
                }
                catch (Exception)
                {
                    // Load runs off the main thread, so the UI work is queued there. The alert's
                    // message key includes the runtime type name, here
                    // "dialog.connectionLostDrateViaProgrammerViewModelMessage", and afterwards
                    // navigation returns to the root page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                        await ((App)App.Current).MainPage.DisplayAlert(Translation.GetTranslation("dialog.connectionLostTitle"), Translation.GetTranslation($"dialog.connectionLost{GetType().Name}Message"), Translation.GetTranslation("dialog.ok"));
                        await ((App)App.Current).MainPage.Navigation.PopToRootAsync();
                    });
                }

                // Reached on the failure path too, so notifications are raised even when the
                // fields kept their defaults.
                IsLoaded = true;
                Device.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged("Title");
                    OnPropertyChanged("Connector");
                    OnPropertyChanged("Firmware");
                    OnPropertyChanged("Extensions");
                    // The master's IsFirmwareUpdateAvailable is derived from the selected child's
                    // flag, so the master has to be told, whether or not this child is selected.
                    this.MasterViewModel.OnPropertyChanged("IsFirmwareUpdateAvailable");
                });

                return true;
            }
            #endregion
            #region Propertys
            /// <summary>
            /// Set only by a successful Load; it stays false until then.
            /// </summary>
            public bool IsFirmwareUpdateAvailable { get; private set; } = false;
            #endregion
            #region Commands
            public ICommand SmartProgrammerUpdateFirmwareCommand { get; private set; }

            /// <summary>
            /// Over a network listener connection, only an informational alert is shown and
            /// installUpdate stays false, so nothing is installed. Otherwise the user picks install
            /// or skip. On install, the method connects, pushes FirmwarePage, waits 300 ms, then
            /// starts the page view model's install command.
            /// </summary>
            private async void OnSmartProgrammerUpdateFirmwareCommand(DrateViaProgrammerViewModel smartProgrammerViewModel)
            {
                bool installUpdate = false;
                
                if (this.DrateViaProgrammer.CommandStation.Connection is DrateViaProgrammerNetworkListener)
                {
                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                    await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.drateViaProgrammerUpdateTitle"), Translation.GetTranslation("dialog.drateViaProgrammerUpdateMessageUSB"), Translation.GetTranslation("dialog.ok"));
                }
                else
                {
                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                    installUpdate = await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.drateViaProgrammerUpdateTitle"), Translation.GetTranslation("dialog.drateViaProgrammerUpdateMessage"), Translation.GetTranslation("dialog.install"), Translation.GetTranslation("dialog.skip"));
                }

                if (installUpdate)
                {
                    // The result of Connect is not checked before the firmware page is opened.
                    await this.DrateViaProgrammer.Connect();

                    FirmwarePage page = new FirmwarePage(this.DrateViaProgrammer);
                    await App.Current.MainPage.Navigation.PushAsync(page);
                    await Task.Delay(300);
                    page.ViewModel.InstallUpdateCommand.Execute(null);
                }
            }

            public ICommand SmartProgrammerEditWiFiCommand { get; private set; }

            private async void OnSmartProgrammerEditWiFiCommand(DrateViaProgrammerViewModel smartProgrammerViewModel)
            {
                // Connects first, so the pushed page receives this same device instance already
                // connected.
                await this.DrateViaProgrammer.Connect();

                await App.Current.MainPage.Navigation.PushAsync(new WiFiConfigurationPage(this.DrateViaProgrammer));
            }

            public ICommand SmartProgrammerEditPowerCommand { get; private set; }

            private async void OnSmartProgrammerEditPowerCommand(DrateViaProgrammerViewModel smartProgrammerViewModel)
            {
                await this.DrateViaProgrammer.Connect();

                await App.Current.MainPage.Navigation.PushAsync(new CommandStationProtocolConfigurationPage(this.DrateViaProgrammer, CommandStationProtocolConfigurationViewModel.eConfigurationView.All));
            }
            #endregion
        }
        #endregion
        #region Var
        /// <summary>
        /// Null means nothing is selected; HasSelectedDrateViaProgrammer and
        /// IsFirmwareUpdateAvailable both rely on this.
        /// </summary>
        private DrateViaProgrammerViewModel selectedDrateViaProgrammer = null;
        /// <summary>
        /// Starts true, becomes false when the first device is added, and becomes true again on
        /// each refresh.
        /// </summary>
        private bool isSearchingSmartProgrammers = true;
        #endregion

        #region Propertys
        /// <summary>
        /// In this class, items are added and cleared only inside main-thread callbacks.
        /// </summary>
        public ObservableCollection<DrateViaProgrammerViewModel> SmartProgrammers { get; } = new ObservableCollection<DrateViaProgrammerViewModel>();
        #endregion
        #region Methods
        /// <summary>
        /// Discovery is not started here; it starts when IsLoaded is set to true.
        /// </summary>
        public SettingsPspViewModel()
        {
            RefreshListCommand = new Command(OnRefreshListCommand);
            SmartProgrammerUpdateFirmwareCommand = new Command<DrateViaProgrammerViewModel>(OnSmartProgrammerUpdateFirmwareCommand);
            SmartProgrammerEditWiFiCommand = new Command<DrateViaProgrammerViewModel>(OnSmartProgrammerEditWiFiCommand);
            SmartProgrammerEditPowerCommand = new Command<DrateViaProgrammerViewModel>(OnSmartProgrammerEditPowerCommand);

            Title = Translation.GetTranslation("title.settingsDrateViaProgrammer");
        }

        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }
            set
            {
                if (value)
                {
                    // Subscribing before the refresh makes sure devices reported by the restarted
                    // discovery reach the handler.
                    DrateViaProgrammer.DrateViaProgrammerFound += this.DrateViaProgrammer_DrateViaProgrammerFound;

                    this.RefreshListCommand.Execute(null);
                }
                else
                {
                    // Unsubscribing first stops found events from adding items after the list is
                    // cleared below.
                    DrateViaProgrammer.DrateViaProgrammerFound -= this.DrateViaProgrammer_DrateViaProgrammerFound;

                    // The clear is queued on the main thread after a 300 ms delay, after the HUD
                    // removal has been queued on the main thread.
                    _ = Task.Run(async () =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                        });
                        await Task.Delay(300);

                        Device.BeginInvokeOnMainThread(() => this.SmartProgrammers.Clear());

                        DrateViaProgrammer.DiscoverDrateViaProgrammerStop();
                    });
                }

                // The base value is set last. The refresh started above runs synchronously only
                // until its first await, so its later selection reset sees IsLoaded already true.
                base.IsLoaded = value;
            }
        }

        /// <summary>
        /// May be raised off the main thread. Each event appends one entry without comparing it
        /// against existing ones. The first result clears IsBusy.
        /// </summary>
        private async void DrateViaProgrammer_DrateViaProgrammerFound(object sender, DrateViaProgrammerFoundEventArgs e)
        {
            this.IsBusy = false;

            // Building the child starts its background Load right away.
            DrateViaProgrammerViewModel drateViaProgrammerViewModel = new DrateViaProgrammerViewModel(this, new Models.Implementions.DrateViaProgrammer(e.DrateViaProgrammer));

            Device.BeginInvokeOnMainThread(() =>
            {
                this.SmartProgrammers.Add(drateViaProgrammerViewModel);
                this.IsSearchingSmartProgrammers = false;
                // HasSmartProgrammers and HasNoSmartProgrammers are computed from Count, so they
                // are notified explicitly after the Add.
                OnPropertyChanged("HasSmartProgrammers");
                OnPropertyChanged("HasNoSmartProgrammers");

                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
            });
            await Task.Delay(300);
        }

        /// <summary>
        /// Writes are ignored while IsLoaded is false; for example, a binding that sets a selection
        /// before loading leaves it null. Accepted writes also notify both derived properties.
        /// </summary>
        public DrateViaProgrammerViewModel SelectedDrateViaProgrammer
        {
            get { return this.selectedDrateViaProgrammer; }
            set
            {
                if (IsLoaded)
                {
                    SetProperty(ref this.selectedDrateViaProgrammer, value);
                    OnPropertyChanged("HasSelectedDrateViaProgrammer");
                    OnPropertyChanged("IsFirmwareUpdateAvailable");
                }
            }
        }

        public bool HasSelectedDrateViaProgrammer
        {
            get { return this.SelectedDrateViaProgrammer != null; }
        }

        public bool IsSearchingSmartProgrammers
        {
            get { return this.isSearchingSmartProgrammers; }
            set { SetProperty(ref this.isSearchingSmartProgrammers, value); }
        }
        #endregion
        #region Commands
        public ICommand RefreshListCommand { get; }

        /// <summary>
        /// Order: show the cancellable HUD and clear the list, disconnect and drop the selection,
        /// stop discovery, clear the available devices, then start discovery again. Each step is
        /// separated by a 300 ms pause. Cancelling the HUD unsubscribes from the found event and
        /// pops the page.
        /// </summary>
        private async void OnRefreshListCommand()
        {
            IsBusy = true;

            ShowHudEventArgs showHudEventArgs = new ShowHudEventArgs()
            {
                HudType = ShowHudEventArgs.eHudType.Activity,
                Message = Translation.GetTranslation("process.discoverSmartProgrammer"),
                CanCancel = true
            };
            showHudEventArgs.Canceled += async delegate (object sender, System.EventArgs e)
            {
                DrateViaProgrammer.DrateViaProgrammerFound -= this.DrateViaProgrammer_DrateViaProgrammerFound;
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            };
            Device.BeginInvokeOnMainThread(() =>
            {
                this.IsSearchingSmartProgrammers = true;
                this.SmartProgrammers.Clear();
                OnPropertyChanged("HasSmartProgrammers");
                OnPropertyChanged("HasNoSmartProgrammers");

                BrilaTor.Models.App.OnShowHud(this, showHudEventArgs);
            });
            await Task.Delay(300);

            // The selected device is disconnected before the reference is dropped, so no
            // connection is left open by a device that is no longer listed.
            if (HasSelectedDrateViaProgrammer)
            {
                await this.SelectedDrateViaProgrammer.DrateViaProgrammer.Disconnect();
                this.SelectedDrateViaProgrammer = null;
                await Task.Delay(300);
            }

            DrateViaProgrammer.DiscoverDrateViaProgrammerStop();
            await Task.Delay(300);

            DrateViaProgrammer.ClearAvailableDrateViaProgrammers();
            await Task.Delay(300);

            DrateViaProgrammer.DiscoverDrateViaProgrammer();
        }

        /// <summary>
        /// False when nothing is selected; otherwise it mirrors the selected child's flag, which
        /// stays false until that child has loaded.
        /// </summary>
        public bool IsFirmwareUpdateAvailable
        {
            get { return HasSelectedDrateViaProgrammer && this.SelectedDrateViaProgrammer.IsFirmwareUpdateAvailable; }
        }

        public ICommand SmartProgrammerUpdateFirmwareCommand { get; private set; }

        /// <summary>
        /// The parameter is ignored; the command is forwarded to the selected child only when an
        /// update is available.
        /// </summary>
        private void OnSmartProgrammerUpdateFirmwareCommand(DrateViaProgrammerViewModel smartProgrammerViewModel)
        {
            if (IsFirmwareUpdateAvailable)
            {
                SelectedDrateViaProgrammer.SmartProgrammerUpdateFirmwareCommand.Execute(null);
            }
        }

        public ICommand SmartProgrammerEditWiFiCommand { get; private set; }

        private void OnSmartProgrammerEditWiFiCommand(DrateViaProgrammerViewModel smartProgrammerViewModel)
        {
            if (HasSelectedDrateViaProgrammer)
            {
                SelectedDrateViaProgrammer.SmartProgrammerEditWiFiCommand.Execute(null);
            }
        }

        public ICommand SmartProgrammerEditPowerCommand { get; private set; }

        private void OnSmartProgrammerEditPowerCommand(DrateViaProgrammerViewModel smartProgrammerViewModel)
        {
            if (HasSelectedDrateViaProgrammer)
            {
                SelectedDrateViaProgrammer.SmartProgrammerEditPowerCommand.Execute(null);
            }
        }

        /// <summary>
        /// HasSmartProgrammers and HasNoSmartProgrammers are always opposites, both based on Count.
        /// </summary>
        public bool HasSmartProgrammers
        {
            get { return this.SmartProgrammers.Count > 0; }
        }

        public bool HasNoSmartProgrammers
        {
            get { return this.SmartProgrammers.Count == 0; }
        }
        #endregion
    }
}
