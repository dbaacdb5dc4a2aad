/*
 * Lists programmers found by a background discovery and connects to one that the user picks or,
 * when direct connect is on and exactly one is found, connects to it on its own. Setting IsLoaded
 * to true clears the list and runs RefreshListCommand on a new thread. The refresh shows a
 * cancellable activity HUD, stops any earlier discovery, clears the static list of available
 * programmers, then subscribes to the static found event and starts discovery. Each found event
 * adds a nested item view model to SmartProgrammers on the main thread. Connecting stops
 * discovery, connects, clears locomotives, may set the voltage on a first connection and then
 * raises SmartProgrammerConnected.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Translation;
using PriteDor.Views;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Linq;
using Xamarin.Forms;
using BrilaTor.EventArgs;
using BrilaTor.Models;
using static BrilaTor.EventArgs.ShowHudEventArgs;
using System;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;

namespace PriteDor.ViewModels.Common
{
    public class ConnectDrateViaProgrammerViewModel : BaseViewModel
    {
        /// <summary>
        /// Set to true when a connection attempt starts for a chosen item, so later found events no
        /// longer trigger an automatic connect; this class only ever sets it to true.
        /// </summary>
        private bool isConnecting;

        /// <summary>
        /// Items are added on the main thread by the found handler, and refresh, cancel and unload
        /// clear the list; HasSmartProgrammers and HasNoSmartProgrammers are derived from its
        /// count.
        /// </summary>
        public ObservableCollection<DrateViaProgrammerViewModel> SmartProgrammers { get; } = new ObservableCollection<DrateViaProgrammerViewModel>();

        public ConnectDrateViaProgrammerViewModel()
        {
            RefreshListCommand = new Command(OnRefreshListCommand);
            ConnectToSmartProgrammerCommand = new Command<DrateViaProgrammerViewModel>(OnConnectToSmartProgrammerCommand);

            this.Title = Translation.GetTranslation("title.connectDrateViaProgrammer");
        }

        /// <summary>
        /// Either value first clears SmartProgrammers. True sets the isLoaded field directly
        /// instead of going through base.IsLoaded, so this setter raises the IsLoaded and Title
        /// notifications itself. False hands the teardown to a background task and then assigns
        /// base.IsLoaded.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }
            set
            {
                SmartProgrammers.Clear();

                if (value)
                {
                    // The refresh runs on its own thread after a 100 ms delay, so the setter
                    // returns without waiting for discovery to begin.
                    var startDiscoverThraed = new Thread(async () =>
                    {
                        await Task.Delay(100);

                        RefreshListCommand.Execute(null);
                    });
                    startDiscoverThraed.Start();

                    this.isLoaded = true;

                    OnPropertyChanged("IsLoaded");
                    OnPropertyChanged("Title");
                }
                else
                {
                    // The HUD is removed on the main thread at once, but the handler is detached
                    // and discovery stopped only after 300 ms. A programmer found within that
                    // window can still be added, and the final clear then removes it.
                    Task.Run(async () =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            App.OnRemoveHud(this, new System.EventArgs());
                        });

                        await Task.Delay(300);
                        DrateViaProgrammer.DrateViaProgrammerFound -= DrateViaProgrammer_DrateViaProgrammerFound;
                        DrateViaProgrammer.DiscoverDrateViaProgrammerStop();
                        Device.BeginInvokeOnMainThread(() => SmartProgrammers.Clear());
                    });

                    base.IsLoaded = false;
                }
            }
        }

        /// <summary>
        /// The whole body runs on the main thread because it changes the bound collection, IsBusy
        /// and the HUD.
        /// </summary>
        private void DrateViaProgrammer_DrateViaProgrammerFound(object sender, DrateViaProgrammerFoundEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var smartProgrammerViewModel = new DrateViaProgrammerViewModel(this, new Models.Implementions.DrateViaProgrammer(e.DrateViaProgrammer));
                this.SmartProgrammers.Add(smartProgrammerViewModel);

                // Both properties are computed from SmartProgrammers.Count, so each add has to
                // raise their change notifications explicitly.
                OnPropertyChanged("HasSmartProgrammers");
                OnPropertyChanged("HasNoSmartProgrammers");

                // The first programmer found ends the busy state and removes the discovery HUD.
                IsBusy = false;
                App.OnRemoveHud(this, new System.EventArgs());

                //Falls das direkte Verbinden aktiviert ist und nur ein DrateViaProgrammer gefunden wurde, dann direkt verbinden
                Task.Delay(100);
                // For example, with direct connect on, the first programmer found makes Count 1
                // and connects at once. One found later makes Count 2 and does not connect, and
                // isConnecting blocks a repeat once a connect has started.
                if (Models.Datastore.IsSmartProgrammerConnectDirect && SmartProgrammers.Count == 1 && !isConnecting)
                {
                    ConnectToSmartProgrammerCommand.Execute(smartProgrammerViewModel);
                }
            });
        }

        #region "Refresh"

        public ICommand RefreshListCommand { get; }
        /// <summary>
        /// The steps run in this order: detach, stop, clear, then attach and start. Removing a
        /// handler that is not attached does nothing, so this path leaves the handler attached once
        /// even when a refresh runs again.
        /// </summary>
        private async void OnRefreshListCommand()
        {
            var showHudEventArgs = new ShowHudEventArgs()
            {
                HudType = eHudType.Activity,
                Message = Translation.GetTranslation("process.discoverSmartProgrammer"),
                CanCancel = true
            };

            // Cancelling tears discovery down and pops a page. It uses the Detail of a FlyoutPage
            // on top of the modal stack when there is one, otherwise the main page.
            showHudEventArgs.Canceled += delegate (object sender, System.EventArgs e)
            {
                DrateViaProgrammer.DrateViaProgrammerFound -= DrateViaProgrammer_DrateViaProgrammerFound;
                DrateViaProgrammer.DiscoverDrateViaProgrammerStop();
                DrateViaProgrammer.ClearAvailableDrateViaProgrammers();
                SmartProgrammers.Clear();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PopAsync();
                });
            };

            // Both are posted to the main thread and run in the order they were posted, so IsBusy
            // is set before the HUD appears.
            Device.BeginInvokeOnMainThread(() =>
            {
                IsBusy = true;
            });

            Device.BeginInvokeOnMainThread(() =>
            {
                App.OnShowHud(this, showHudEventArgs);
            });

            await Task.Delay(100);

            DrateViaProgrammer.DrateViaProgrammerFound -= DrateViaProgrammer_DrateViaProgrammerFound;
            DrateViaProgrammer.DiscoverDrateViaProgrammerStop();
            DrateViaProgrammer.ClearAvailableDrateViaProgrammers();
            Device.BeginInvokeOnMainThread(() => SmartProgrammers.Clear());

            await Task.Delay(100);

            System.GC.Collect();

            // The handler is attached before discovery starts, so a programmer reported at once is
            // not missed.
            DrateViaProgrammer.DrateViaProgrammerFound += DrateViaProgrammer_DrateViaProgrammerFound;
            DrateViaProgrammer.DiscoverDrateViaProgrammer();
        }
        #endregion

        #region "Connection"
        public ICommand ConnectToSmartProgrammerCommand { get; }
        /// <summary>
        /// The argument may be null; then the only listed item is used if exactly one exists. With
        /// zero or several items, nothing happens beyond stopping discovery.
        /// </summary>
        private void OnConnectToSmartProgrammerCommand(DrateViaProgrammerViewModel smartProgrammerViewModel)
        {

            Task.Run(async () =>
            {
                DrateViaProgrammer.DrateViaProgrammerFound -= DrateViaProgrammer_DrateViaProgrammerFound;
                DrateViaProgrammer.DiscoverDrateViaProgrammerStop();

                if (smartProgrammerViewModel == null && SmartProgrammers.Count == 1)
                {
                    smartProgrammerViewModel = SmartProgrammers[0];
                }

                if (smartProgrammerViewModel != null)
                {
                    // From this point on, the found handler no longer connects automatically.
                    isConnecting = true;
                    ((App)Application.Current).TemporaryCar = null;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        App.OnShowHud(this, new ShowHudEventArgs() { HudType = eHudType.Activity, Message = Translation.GetTranslation("process.commandStationConnecting") });
                    });

                    // Any failure here, including Connect returning false, which is turned into an
                    // exception, removes the HUD, shows the connection-lost alert and pops to the
                    // root page.
                    try
                    {
                        //Verbinden
                        if (!await smartProgrammerViewModel.DrateViaProgrammer.Connect())
                        {
                            throw new Exception();
                        }

                        //Clear all RailroadTypes
                        await smartProgrammerViewModel.DrateViaProgrammer.CommandStation.DccClearAllLocomotives();

                        //Voltage
                        if (smartProgrammerViewModel.DrateViaProgrammer.IsFirstConnection)
                        {
                            var setting = await smartProgrammerViewModel.DrateViaProgrammer.CommandStation.SettingGetVoltage();
                            // Runs only on a first connection. For example, a reported maximum of
                            // 900 triggers the call with 1600 and 1620, while 1000 or more leaves
                            // the setting unchanged.
                            if (setting.DccVoltageMaximum < 1000)
                            {
                                await smartProgrammerViewModel.DrateViaProgrammer.CommandStation.SettingSetVoltageDcc(1600, 1620, false);
                            }
                        }                                               

                        await Task.Delay(100);

                        //Connection
                        OnSmartProgrammerConnected(smartProgrammerViewModel);
                    }
                    catch (Exception)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            App.OnRemoveHud(this, new System.EventArgs());
                            // The message key is built from the runtime type name, so a subclass
                            // looks up its own text; for this class it is
                            // dialog.connectionLostConnectDrateViaProgrammerViewModelMessage.
                            await ((App)Application.Current).MainPage.DisplayAlert(Translation.GetTranslation("dialog.connectionLostTitle"), Translation.GetTranslation("dialog.connectionLost" + this.GetType().Name + "Message"), Translation.GetTranslation("dialog.ok"));
                            await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PopToRootAsync();
                        });
                    }
                }
            });
        }

        #region "SmartProgrammerConnected"
        public event System.EventHandler<DrateViaProgrammerViewModel> SmartProgrammerConnected;
        /// <summary>
        /// Called from the background connect task, not from the main thread, so subscribers must
        /// marshal UI work themselves; the connecting HUD is not removed here on success.
        /// </summary>
        protected virtual void OnSmartProgrammerConnected(DrateViaProgrammerViewModel e)
        {
            SmartProgrammerConnected?.Invoke(this, e);
        }
        #endregion
        #endregion

        public bool HasSmartProgrammers { get { return (this.SmartProgrammers.Count > 0); } }
        public bool HasNoSmartProgrammers { get { return (this.SmartProgrammers.Count == 0); } }

        /// <summary>
        /// Wraps one found programmer for the list. Its own command passes itself to the master's
        /// connect command, so a tap on an item and an automatic connect use the same routine.
        /// </summary>
        public class DrateViaProgrammerViewModel : BaseViewModel
        {
            public Models.Implementions.DrateViaProgrammer DrateViaProgrammer { get; }
            public ConnectDrateViaProgrammerViewModel MasterViewModel { get; private set; }



            public DrateViaProgrammerViewModel(ConnectDrateViaProgrammerViewModel masterViewModel, Models.Implementions.DrateViaProgrammer drateViaProgrammer)
            {
                this.MasterViewModel = masterViewModel;
                this.DrateViaProgrammer = drateViaProgrammer;
                ConnectToSmartProgrammerCommand = new Command(OnConnectToSmartProgrammerCommand);

                Title = DrateViaProgrammer.Name;

                IsLoaded = true;
            }

            public string Connector
            {
                // Reads through CommandStation and Connection, so both must be non-null whenever
                // this is bound.
                get { return DrateViaProgrammer.CommandStation.Connection.Identifier; }
            }
            public string Name
            {
                get { return this.DrateViaProgrammer.Name; }
            }

            public ICommand ConnectToSmartProgrammerCommand { get; }
            private void OnConnectToSmartProgrammerCommand()
            {
                this.MasterViewModel.ConnectToSmartProgrammerCommand.Execute(this);
            }
        }
    }

}
