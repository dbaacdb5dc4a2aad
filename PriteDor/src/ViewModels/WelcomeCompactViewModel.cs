/*
 * Runs the welcome screen: it keeps lists of discovered programmers and measure cars, the recent
 * project files and the notification toolbar state, and it offers the commands that start every
 * main workflow. Setting IsLoaded to true subscribes to the static discovery and notification
 * events, reloads the recent files in the background and creates the commands. Setting it to false
 * unsubscribes and stops discovery. The decoder commands share one pattern: they push a
 * ConnectDrateViaProgrammerPage and wait for its SmartProgrammerConnected event. On that event
 * they connect, deal with firmware prompts, then build a temporary Locomotive in App.TemporaryCar
 * and replace the connect page with an editor or throttle page. Work that needs a dialog answer
 * waits on a CancellationTokenSource wait handle, which the main-thread dialog callback signals by
 * cancelling the source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Cars.SolderaMeasureCar;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Translation;
using PriteDor.Enums;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using PriteDor.ViewModels.Common;
using PriteDor.Views;
using PriteDor.Views.Common;
using PriteDor.Views.Create;
using PriteDor.Views.Debugger;
using Xamarin.Forms;
using static BrilaTor.Files.MaterialDesignIcon;
using BrilaTor.Extensions;
using BrilaTor.Models.CommandStations;
using ConnectDrateViaProgrammerViewModel = PriteDor.ViewModels.Common.ConnectDrateViaProgrammerViewModel;
using ConfigurationVariable = BrilaTor.Models.Decoders.ConfigurationVariable;
using ZendalixIntelliDrive = BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive;
using DrateViaDecoderXP5_1 = BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1;

namespace PriteDor.ViewModels
{
    /// <summary>
    /// View model behind the welcome page. Its state comes from static events, from the shared
    /// Datastore settings and from the App object's StartupArguments and TemporaryCar.
    /// </summary>
    public class WelcomeCompactViewModel : BaseViewModel
    {
        #region Defines
        /// <summary>
        /// Only SmartMeasureCars and this collection are added to, by the two discovery handlers
        /// below. Their combined count decides CommandStationsPanelVisible.
        /// </summary>
        public ObservableCollection<iCommandStation>                    CommandStations            { get; private set; } = new ObservableCollection<iCommandStation>();
        /// <summary>
        /// Filled by SmartMeasureCar_SmartMeasureCarFound while the page is loaded, alongside
        /// CommandStations.
        /// </summary>
        public ObservableCollection<SmartMeasureCar>                    SmartMeasureCars           { get; private set; } = new ObservableCollection<SmartMeasureCar>();
        /// <summary>
        /// Cleared and refilled from the file manager service each time IsLoaded becomes true.
        /// Entries are added on the main thread because the collection is bound to the view.
        /// </summary>
        public ObservableCollection<string>                             RecentlyUsedFiles          { get; private set; } = new ObservableCollection<string>();
        /// <summary>
        /// Backing field for ToolbarItemNotificationText. It stays empty until
        /// Notification_Refreshed runs for the first time, which happens when the page loads.
        /// </summary>
        private string                                                  toolbarItemNotificationText   = string.Empty;
        /// <summary>
        /// Backing field for ToolbarItemNotificationIcon. It is set together with the text field in
        /// Notification_Refreshed.
        /// </summary>
        private string                                                  toolbarItemNotificationIcon   = string.Empty;

        #endregion.

        #region Constructors.
        /// <summary>
        /// Constructor.
        /// </summary>
        public WelcomeCompactViewModel()
        {
            // The page title comes from the translation table rather than a literal string.
            Title = Translation.GetTranslation("info.welcome", false);
            // The subscription is made once, in the constructor, and lasts as long as the
            // application object. The project-file check that it triggers does nothing unless
            // IsLoaded is true at that moment.
            Application.Current.PropertyChanged += ((object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
            {
                // Only a change of the StartupArguments property is acted on. Every other property
                // name falls through the switch and is ignored.
                switch (e.PropertyName)
                {
                    case "StartupArguments":
                        CheckStartUpArgumentsForProjectFile();
                        break;
                }
            });
        }

        #endregion.

        #region Methodes.
        /// <summary>
        /// Adds a found measure car to the bound list. CommandStationsPanelVisible has no backing
        /// field, so its change has to be announced by name here for the panel to reappear.
        /// </summary>
        private void SmartMeasureCar_SmartMeasureCarFound(object sender, SmartMeasureCarFoundEventArgs e)
        {
            SmartMeasureCars.Add(e.MeasureCar);
            OnPropertyChanged("CommandStationsPanelVisible");
        }

        /// <summary>
        /// Adds a found programmer to CommandStations. It raises the computed
        /// CommandStationsPanelVisible in the same way as the measure car handler.
        /// </summary>
        private void DrateViaProgrammer_DrateViaProgrammerFound(object sender, BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammerFoundEventArgs e)
        {
            CommandStations.Add(e.DrateViaProgrammer);
            OnPropertyChanged("CommandStationsPanelVisible");
        }

        /// <summary>
        /// Reads the unread notifications and sets the toolbar icon and text from their count. It
        /// is used as the NotificationUpdated handler and is also called directly on load with a
        /// null sender.
        /// </summary>
        private async void Notification_Refreshed(object sender, System.EventArgs e)
        {
            var results = await Notification.GetUnReadedNotifications();

            // With zero unread items the plain icon and translated label are used. With 3 unread
            // items the active icon is shown and the text becomes "- 3 -".
            if (results.Length == 0)
            {
                ToolbarItemNotificationIcon = GetMaterialDesignIconPath(MaterialDesignIconCategory.notification, "notifications_none", eIconColor.black);
                ToolbarItemNotificationText = Translation.GetTranslation("toolbar.notification", false);
            }
            else
            {
                ToolbarItemNotificationIcon = GetMaterialDesignIconPath(MaterialDesignIconCategory.notification, "notifications_active", eIconColor.black);
                ToolbarItemNotificationText = $"- {results.Length} -";
            }
        }

        /// <summary>
        /// Acts as the load/unload switch of the page: true wires events and commands, false
        /// unwires them.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }

            set
            {
                // The base value is stored first, so the CheckStartUpArgumentsForProjectFile call
                // further down already sees IsLoaded as true and is not skipped.
                base.IsLoaded = value;

                if (value)
                {
                    GC.Collect();
                    // The list is emptied before the background reload, so repeated loads do not
                    // pile up duplicate paths.
                    RecentlyUsedFiles.Clear();
                    // The service lookup and LastOpenFiles run on the thread pool. If no
                    // ILocomotiveProgrammingFileManager is registered, the lookup gives null and
                    // the list simply stays empty.
                    Task.Run(async () =>
                    {
                        var fileManager = DependencyService.Get<ILocomotiveProgrammingFileManager>();
                        if (fileManager != null)
                        {
                            var openFiles = await fileManager.LastOpenFiles();
                            foreach (string path in openFiles)
                            {
                                // Each path is queued to the main thread on its own. Because the
                                // foreach variable is fresh in each iteration, every queued lambda
                                // adds its own path, in the order the service returned them.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    RecentlyUsedFiles.Add(path);
                                });
                            }
                        }
                    });
                    // These events are static, so the handlers hold this view model until they are
                    // removed. The matching removals in the unload branch keep exactly one
                    // subscription per load cycle.
                    BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DrateViaProgrammerFound += DrateViaProgrammer_DrateViaProgrammerFound;
                    SmartMeasureCar.SmartMeasureCarFound += SmartMeasureCar_SmartMeasureCarFound;
                    Notification.NotificationUpdated += Notification_Refreshed;
                    // New command instances are created on every load. Apart from
                    // ToggleApplicationMode, they are assigned through setters that call
                    // SetProperty, so bound controls pick up the new instance.
                    TestDecoderCommand = new Command(OnTestDecoderCommand);
                    ProgramDecoderCommand = new Command(OnProgramDecoderCommand);
                    ProjectCommand = new Command(OnProjectCommand);
                    ProjectLoadCommand = new Command(OnProjectLoadCommand);
                    ProjectOpenCommand = new Command(OnProjectOpenCommand);
                    ProjectCloneCommand = new Command(OnProjectCloneCommand);
                    ToggleApplicationMode = new Command(OnToggleApplicationMode);
                    EditAutomaticModeCommand = new Command(OnEditAutomaticModeCommand);
                    // Sets the toolbar immediately instead of waiting for the next
                    // NotificationUpdated event.
                    Notification_Refreshed(null, new System.EventArgs());
                    // Opens a project file passed at startup that arrived before the page was
                    // loaded. The IsLoaded guard inside now passes.
                    CheckStartUpArgumentsForProjectFile();
                }
                else
                {
                    // Method-group conversions of the same method on the same instance compare
                    // equal, so these removals detach the delegates that were added on load.
                    BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DrateViaProgrammerFound -= DrateViaProgrammer_DrateViaProgrammerFound;
                    SmartMeasureCar.SmartMeasureCarFound -= SmartMeasureCar_SmartMeasureCarFound;
                    Notification.NotificationUpdated -= Notification_Refreshed;
                    // The commands are cleared while the page is unloaded, so bound controls have
                    // no command until the next load creates them again.
                    TestDecoderCommand = null;
                    ProgramDecoderCommand = null;
                    ProjectCommand = null;
                    ProjectLoadCommand = null;
                    ProjectOpenCommand = null;
                    ProjectCloneCommand = null;
                    ToggleApplicationMode = null;
                    EditAutomaticModeCommand = new Command(OnEditAutomaticModeCommand);


                    // Stop programmer discover services.
                    BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DiscoverDrateViaProgrammerStop();

                    // Stop SmartMeasureCars discover services.
                    SmartMeasureCar.DiscoverStop();
                }
            }
        }

        /// <summary>
        /// Resolves true at once when Datastore.EnableUpdate is set. Otherwise it asks on the main
        /// thread whether to update the product database. Continue replaces the MainPage with
        /// UpdatingDatabasePage and resolves false. The other button resolves to canSkip, so with
        /// the default true the caller goes on, and with false it stops.
        /// </summary>
        public Task<bool> CheckFirstUpdateStart(bool canSkip = true)
        {

            // The TaskCompletionSource lets the method return a task at once while a pool thread
            // waits for the dialog. Every path below sets its result exactly once.
            TaskCompletionSource<bool> result = new TaskCompletionSource<bool>();
            Task.Run(() =>
            {
                if (!Datastore.EnableUpdate)
                {
                    // Written by the main-thread callback before it cancels cts. The read after
                    // the wait therefore sees the user's answer.
                    bool response = false;
                    // Used only as a one-shot signal: cancelling it sets the token's WaitHandle,
                    // which releases the waiting worker.
                    var cts = new CancellationTokenSource();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The second button reads "skip" when canSkip is true and "cancel"
                        // otherwise. Only the label changes; the result is decided below.
                        var r = await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.updateProductDatabaseStartupTitle", false), Translation.GetTranslation("dialog.updateProductDatabaseStartupMessage", false), Translation.GetTranslation("dialog.continue", false), Translation.GetTranslation(canSkip ? "dialog.skip" : "dialog.cancel", false));
                        response = r;
                        cts.Cancel();
                    });

                    // Blocks the pool thread, not the UI thread, until the dialog has closed and
                    // cts was cancelled.
                    WaitHandle.WaitAll(new WaitHandle[] { cts.Token.WaitHandle });

                    if (response)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Assigning MainPage replaces the whole navigation stack with the
                            // update page, so the caller must not navigate further. That is why
                            // false is returned next.
                            Application.Current.MainPage = new NavigationPage(new UpdatingDatabasePage(false));
                        });
                        result.SetResult(false);
                        return;
                    }
                    // For example, with canSkip false the dialog shows "cancel" and pressing it
                    // resolves false, so OnProjectLoadCommand pushes nothing.
                    result.SetResult(canSkip);
                    return;
                }
                result.SetResult(true);
            });
            return result.Task;
        }

        /// <summary>
        /// Opens the first startup argument that names an existing file as a project, but only
        /// while the page is loaded. The path is removed from StartupArguments before loading, so a
        /// later call does not open the same file a second time.
        /// </summary>
        private void CheckStartUpArgumentsForProjectFile()
        {
            if (IsLoaded)
            {
                string openProjectPath = string.Empty;
                // Arguments are checked in order and the first one for which File.Exists is true
                // wins. For ["--flag", "a.proj"] where only a.proj exists, openProjectPath becomes
                // "a.proj".
                foreach (string arg in ((App)Application.Current).StartupArguments)
                {
                    if (File.Exists(arg))
                    {
                        openProjectPath = arg;
                        break;
                    }
                }

                // No existing file among the arguments leaves openProjectPath empty, and nothing
                // is changed or opened.
                if (!string.IsNullOrEmpty(openProjectPath))
                {
                    var args = new List<string>();
                    args.AddRange(((App)Application.Current).StartupArguments);
                    // Only the chosen path is removed. List.Remove drops its first occurrence and
                    // leaves all other arguments in their order.
                    args.Remove(openProjectPath);

                    ((App)Application.Current).StartupArguments = args.ToArray();

                    // Loading runs on the thread pool. The HUD is queued on the main thread first
                    // and the worker waits 100 ms before it starts reading the file.
                    Task.Run(async () =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs() { Message = Translation.GetTranslation("process.loading", false) });
                        });
                        await Task.Delay(100);


                        using (var stream = File.OpenRead(openProjectPath))
                        {
                            if (stream != null)
                            {
                                // Clears the guard of OnProjectCommand, so the project action
                                // sheet can be opened again after this load.
                                isOnProjectCommandRunning = false;
                                // Nothing is pushed when LoadFromSteam returns null.
                                var file = LocomotiveProgrammingFile.LoadFromSteam(stream);
                                GC.Collect();
                                if (file != null)
                                {
                                    await Task.Delay(300);
                                    Page page = null;


                                    // Expert mode gets the full MainPage. Every other mode gets
                                    // MainCompactPage, both wrapping the same ProjectFile.
                                    if (Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                                    {
                                        page = new MainPage(new ProjectFile(file));
                                    }
                                    else
                                    {
                                        page = new MainCompactPage(new ProjectFile(file));
                                    }

                                    // The page is constructed on the worker thread. Only the
                                    // navigation push is marshalled to the main thread.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Application.Current.MainPage.Navigation.PushAsync(page);
                                    });
                                }
                            }
                        }
                    });
                }
            }
        }

        #endregion.

        #region Commands
        /// <summary>
        /// Bound command for testing a decoder. It is null while the page is unloaded.
        /// </summary>
        public ICommand TestDecoderCommand
        {
            get
            {
                return testDecoderCommand;
            }

            private set
            {
                SetProperty(ref testDecoderCommand, value);
            }
        }
        private ICommand testDecoderCommand;

        /// <summary>
        /// After the update check passes, it subscribes to a fresh
        /// ConnectDrateViaProgrammerViewModel and pushes its page. When a programmer is chosen, the
        /// handler connects, handles a pending programmer firmware update, or else opens the
        /// throttle view in place of the connect page.
        /// </summary>
        private async void OnTestDecoderCommand()
        {
            if (await CheckFirstUpdateStart())
            {
                var connectDrateViaProgrammerViewModel = new ConnectDrateViaProgrammerViewModel();
                // A new view model is created on every run, so handlers from earlier runs are not
                // attached to this one.
                connectDrateViaProgrammerViewModel.SmartProgrammerConnected += async (object sender, ConnectDrateViaProgrammerViewModel.DrateViaProgrammerViewModel e) =>
                {
                    // If connecting fails, the HUD is removed and the navigation stack is popped
                    // to its root page.
                    if (!await e.DrateViaProgrammer.Connect())
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                        });
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ((App)Application.Current).MainPage.Navigation.PopToRootAsync();
                        });
                    }
                    else
                    {
                        // Captures the top page at this moment, before anything else is pushed, so
                        // it can be removed once the next page is on the stack.
                        Page currentPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];
                        if (e.DrateViaProgrammer.IsFirmwareUpdateAvailable)
                        {
                            var cts = new CancellationTokenSource();
                            bool installUpdate = false;
                            // With a network listener connection only an information dialog is
                            // shown. installUpdate stays false, so no firmware page follows.
                            if (e.DrateViaProgrammer.CommandStation.Connection is DrateViaProgrammerNetworkListener)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareUpdatePspRequiredTitle", false), Translation.GetTranslation("dialog.firmwareUpdatePspRequiredMessage", false), Translation.GetTranslation("dialog.ok", false));
                                    cts.Cancel();
                                });
                            }
                            else
                            {
                                // Other connections get an Install/Cancel choice, and the answer
                                // is stored in installUpdate before cts is cancelled.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                    installUpdate = await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareUpdatePspRequiredTitle", false), Translation.GetTranslation("dialog.drateViaProgrammerUpdateMessage", false), Translation.GetTranslation("dialog.install", false), Translation.GetTranslation("dialog.cancel", false));
                                    cts.Cancel();
                                });
                            }

                            // Blocks the thread running the handler until the dialog callback has
                            // cancelled cts. This guarantees installUpdate is final before it is
                            // read.
                            WaitHandle.WaitAll(new WaitHandle[] { cts.Token.WaitHandle });

                            // Install pushes FirmwarePage and removes the captured page, so Back
                            // skips the connect page. Cancel leaves the navigation unchanged.
                            if (installUpdate)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new FirmwarePage(e.DrateViaProgrammer));
                                    Application.Current.MainPage.Navigation.RemovePage(currentPage);
                                });
                            }
                        }
                        else
                        {
                            // Turned off before the MasterViewModel is built from this programmer.
                            e.DrateViaProgrammer.UseManagedCars = false;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Android clears the shared toolbar items and pushes the master
                                // page modally. An iPhone gets MasterIosPage. Every other platform
                                // pushes MasterPage on the normal stack. In each case the captured
                                // page is then removed.
                                if (Device.RuntimePlatform == "Android")
                                {
                                    ToolbarItemsViewModel.GetInstance().ToolbarItems.Clear();
                                    await Application.Current.MainPage.Navigation.PushModalAsync(new MasterPage(new MasterViewModel(e.DrateViaProgrammer, "throttle", null)));
                                }
                                else if (Device.RuntimePlatform == "iOS" && Device.Idiom == TargetIdiom.Phone)
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new MasterIosPage(new MasterViewModel(e.DrateViaProgrammer, "throttle", null)));
                                }
                                else
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new MasterPage(new MasterViewModel(e.DrateViaProgrammer, "throttle", null)));
                                }
                                Application.Current.MainPage.Navigation.RemovePage(currentPage);
                            });
                        }
                    }
                };
                var connectPage = new ConnectDrateViaProgrammerPage(connectDrateViaProgrammerViewModel);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.Navigation.PushAsync(connectPage);
                });
            }
        }

        /// <summary>
        /// Toolbar label: the translated notification text, or the unread count framed by dashes.
        /// It is set only by Notification_Refreshed.
        /// </summary>
        public string ToolbarItemNotificationText

        {
            get
            {
                return toolbarItemNotificationText;
            }

            set
            {
                SetProperty(ref toolbarItemNotificationText, value);
            }
        }
        /// <summary>
        /// Icon path matching the text: "notifications_none" with no unread items,
        /// "notifications_active" otherwise.
        /// </summary>
        public string ToolbarItemNotificationIcon
        {
            get
            {
                return toolbarItemNotificationIcon;
            }

            set
            {
                SetProperty(ref toolbarItemNotificationIcon, value);
            }
        }

        /// <summary>
        /// Computed on each read. For 1 programmer and 0 measure cars it gives true; with both
        /// lists empty it gives false. The discovery handlers raise its change by name.
        /// </summary>
        public bool CommandStationsPanelVisible
        {
            get { return (CommandStations.Count +SmartMeasureCars.Count) > 0; }
        }

        /// <summary>
        /// Bound command for the full decoder programming flow. It is created on load and cleared
        /// on unload.
        /// </summary>
        public ICommand ProgramDecoderCommand
        {
            get
            {
                return programDecoderCommand;
            }

            private set
            {
                SetProperty(ref programDecoderCommand, value);
            }
        }
        private ICommand programDecoderCommand;

        /// <summary>
        /// After the update check, it pushes the connect page. Once a programmer connects, it
        /// probes CV 1 of a temporary Locomotive, first with RailCom and then on the programming
        /// track. If that fails, it tries a SUSI probe for the SolderaSoundModul4_1 editor.
        /// Otherwise it reads the address, detects and loads the decoder model, runs model-specific
        /// steps and RailCom setup, and replaces the connect page with an editor. Failure or
        /// cancellation pops back instead.
        /// </summary>
        private async void OnProgramDecoderCommand()
        {
            if (await CheckFirstUpdateStart())
            {
                // One source is shared by the whole flow. The HUD cancel button cancels it, and
                // the flow also cancels it itself to move into the SUSI probe or to end early. It
                // is replaced once further down.
                var cts = new CancellationTokenSource();
                var connectDrateViaProgrammerViewModel = new ConnectDrateViaProgrammerViewModel();
                connectDrateViaProgrammerViewModel.SmartProgrammerConnected += async (object sender, ConnectDrateViaProgrammerViewModel.DrateViaProgrammerViewModel e) =>
                {
                    // A failed connection only removes the HUD. The connect page stays, so the
                    // user can choose again.
                    if (!await e.DrateViaProgrammer.Connect())
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                        });
                    }
                    else
                    {
                        Page currentPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];

                        // This branch behaves like the one in OnTestDecoderCommand, except that
                        // declining, or the information-only dialog, ends with a Disconnect.
                        if (e.DrateViaProgrammer.IsFirmwareUpdateAvailable)
                        {
                            var ctsFirmwareUpdate = new CancellationTokenSource();
                            bool installUpdate = false;
                            if (e.DrateViaProgrammer.CommandStation.Connection is DrateViaProgrammerNetworkListener)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {

                                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareUpdatePspRequiredTitle", false), Translation.GetTranslation("dialog.firmwareUpdatePspRequiredMessage", false), Translation.GetTranslation("dialog.ok", false));
                                    ctsFirmwareUpdate.Cancel();
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                    installUpdate = await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareUpdatePspRequiredTitle", false), Translation.GetTranslation("dialog.drateViaProgrammerUpdateMessage", false), Translation.GetTranslation("dialog.install", false), Translation.GetTranslation("dialog.cancel", false));
                                    ctsFirmwareUpdate.Cancel();
                                });
                            }

                            // Blocks until the dialog callback cancels ctsFirmwareUpdate, so
                            // installUpdate is final when it is tested.
                            WaitHandle.WaitAll(new WaitHandle[] { ctsFirmwareUpdate.Token.WaitHandle });

                            if (installUpdate)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new FirmwarePage(e.DrateViaProgrammer));
                                    Application.Current.MainPage.Navigation.RemovePage(currentPage);
                                });
                            }
                            else
                            {
                                // Reached after Cancel or after the network-listener notice. The
                                // programmer is released because no decoder work follows.
                                await e.DrateViaProgrammer.Disconnect();
                            }
                        }
                        else
                        {
                            e.DrateViaProgrammer.UseManagedCars = false;
                            // The HUD can be cancelled. The handler captures the variable cts, not
                            // its current object, so after cts is replaced further down the button
                            // cancels the new source.
                            var showHudEventArgs = new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.discoverDecoder", false), CanCancel = true };
                            showHudEventArgs.Canceled += (sender1, e1) =>
                            {
                                cts.Cancel();
                            };
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // The connect page title mirrors the HUD text for as long as the
                                // probing runs.
                                connectDrateViaProgrammerViewModel.Title = showHudEventArgs.Message;
                                BrilaTor.Models.App.OnShowHud(this, showHudEventArgs);
                            });

                            await Task.Delay(300);

                            e.DrateViaProgrammer.UseManagedCars = false;

                            ((App)Application.Current).TemporaryCar = new Locomotive(e.DrateViaProgrammer.CommandStation, "", null);
                            // On the station, as the throttle puts its car, so a speed set on the car reaches the track.
                            e.DrateViaProgrammer.CommandStation.AddCar(((App)Application.Current).TemporaryCar);

                            // Check if a decoder is connected.
                            bool decoderFound = false;
                            ((App)Application.Current).TemporaryCar.Decoder.IsSupportingRailcom = true;
                            // Track power is switched on before the first read. At this point the
                            // temporary decoder is marked as supporting RailCom.
                            e.DrateViaProgrammer.TrackPowerState = true;

                            // ConfigurationVariable for CV 1 of the temporary decoder, in the same
                            // (0, 0, number) form used for CVs 29, 17 and 18 below. A null Value
                            // is treated as 0 by the loops.
                            var cv1 = new ConfigurationVariable(((App)Application.Current).TemporaryCar.Decoder, 0, 0, 1, null);
                            await cv1.Read();

                            // Up to two more reads while the value is 0 and the HUD is not
                            // cancelled. For example, reads of 0 and 0 count 2 to 1 to 0, RailCom
                            // support is switched off and the loop ends. A nonzero read ends the
                            // loop with RailCom left on.
                            int errorCounter = 2;
                            while ((cv1.Value ?? 0) == 0 && !cts.IsCancellationRequested)
                            {
                                await cv1.Read();
                                errorCounter--;
                                if (errorCounter == 0)
                                {
                                    ((App)Application.Current).TemporaryCar.Decoder.IsSupportingRailcom = false;
                                    break;
                                }
                            }

                            // The programming track is enabled for the second round of reads.
                            e.DrateViaProgrammer.IsProgramingTrackEnabled = true;

                            // Up to four more reads while CV 1 stays 0. If all four return 0,
                            // decoderFound is set and cts is cancelled, which leads into the SUSI
                            // probe below. A nonzero read ends the loop with neither set.
                            errorCounter = 4;
                            while ((cv1.Value ?? 0) == 0 && !cts.IsCancellationRequested)
                            {
                                await cv1.Read();
                                errorCounter--;
                                if (errorCounter == 0)
                                {
                                    decoderFound = true;
                                    cts.Cancel();
                                }
                            }

                            // Entered only when the four reads ran out. A HUD cancel before that
                            // leaves decoderFound false and skips this block. The source is
                            // replaced so that later cancellation checks start from a fresh state.
                            if (cts.IsCancellationRequested && decoderFound)
                            {
                                cts = new CancellationTokenSource();

                                // Power is switched off and then the code pauses before switching to
                                // direct programming mode.
                                e.DrateViaProgrammer.CommandStation.PowerMode = (ushort)eCommandStationPowerMode.PowerOff;
                                // Results of the SUSI probe. They stay null unless one of the read
                                // attempts below succeeds, and both must be set for the sound
                                // module path.
                                Nullable<byte> toolwerkEgrsValue = null;
                                Nullable<eDrateViaProgrammerSusiPowerDevice> ausgangValue = null;
                                await Task.Delay(500);
                                e.DrateViaProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;

                                await Task.Delay(300);
                                // The first attempt runs only when the station lists
                                // ProgrammingHardwareSUSI004 among its extensions. It sets
                                // SusiDevice to Short and waits 2 s before trying.
                                if (Array.IndexOf(e.DrateViaProgrammer.CommandStation.AvailableExtensions, eDrateViaProgrammerExtensions.ProgrammingHardwareSUSI004) >= 0)
                                {
                                    e.DrateViaProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.Short;
                                    await Task.Delay(2000);
                                    errorCounter = 3;
                                    // Up to three tries, each writing 0 to SUSI CV 124 and then
                                    // reading SUSI CV 3. An exception in either call is swallowed
                                    // and counts as a failed try. For example, two failures then a
                                    // success leave errorCounter at 0 with the value stored.
                                    while (errorCounter > 0 && !cts.IsCancellationRequested)
                                    {
                                        errorCounter--;
                                        try
                                        {
                                            await Task.Delay(100);
                                            KeyValuePair<byte, byte> toolwerkResponse = await e.DrateViaProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 0);
                                            await Task.Delay(100);
                                            // Get the current ToolweakValue.
                                            toolwerkResponse = await e.DrateViaProgrammer.CommandStation.SusiConfigurationVariableRead(3);
                                            // The read value is taken from the pair's Value, and
                                            // the power device that produced it is recorded with
                                            // it.
                                            toolwerkEgrsValue = toolwerkResponse.Value;
                                            ausgangValue = eDrateViaProgrammerSusiPowerDevice.Short;
                                            break;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }

                                // Power is off between the two attempts. The second attempt runs
                                // only if the first one stored nothing, including when the
                                // extension was not listed.
                                e.DrateViaProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                                if (!toolwerkEgrsValue.HasValue)
                                {
                                    // The second attempt uses SusiDevice Off and then re-enters
                                    // programming mode with the same 2 s settle time.
                                    e.DrateViaProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.Off;

                                    await Task.Delay(300);
                                    e.DrateViaProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                                    await Task.Delay(2000);
                                    errorCounter = 3;
                                    // Here the write and the read are guarded separately, so a
                                    // failing write does not prevent the read in the same try.
                                    // Only a successful read ends the loop early.
                                    while (errorCounter > 0 && !cts.IsCancellationRequested)
                                    {
                                        errorCounter--;
                                        try
                                        {
                                            await Task.Delay(100);
                                            await e.DrateViaProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 0);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        try
                                        {
                                            await Task.Delay(100);
                                            // Get the current ToolweakValue.
                                            KeyValuePair<byte, byte> toolwerkResponse = await e.DrateViaProgrammer.CommandStation.SusiConfigurationVariableRead(3);
                                            toolwerkEgrsValue = toolwerkResponse.Value;
                                            ausgangValue = eDrateViaProgrammerSusiPowerDevice.Off;
                                            break;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                                // Power is switched off after probing, whatever the outcome.
                                e.DrateViaProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                                await Task.Delay(300);
                                // The sound module path needs exactly 162 and a recorded power
                                // device. A null toolwerkEgrsValue compares as not equal, so a
                                // failed probe never enters it.
                                if (toolwerkEgrsValue == 162 && ausgangValue.HasValue)
                                {
                                    // The model lookup with these two fixed identifiers is awaited
                                    // before the sound module object is created.
                                    await DecoderModel.GetDecoderModel("A2000000", "24165000");
                                    // The top page is captured again, because the stack may have
                                    // changed since currentPage was taken.
                                    var currentPage1 = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];
                                    var solderaSound = new BrilaTor.Models.Decoders.DecoderModels.SolderaSoundModul4_1(((App)Application.Current).TemporaryCar, ausgangValue.Value);
                                    _ = solderaSound.SolderaArticleNumber;
                                    // The module is wrapped in the PriteDor page model and shown
                                    // in MainPage, whatever the interface mode.
                                    var contentPage1 = new MainPage(new PriteDor.Models.Implementions.SolderaSoundModul4_1(solderaSound));

                                    Device.BeginInvokeOnMainThread((async () =>
                                    {
                                        await ((App)Application.Current).MainPage.Navigation.PushAsync(contentPage1);
                                    }));

                                    // The push is queued first. After 100 ms the removal of the
                                    // captured page is queued, so the new page is on the stack
                                    // before the old one goes.
                                    await Task.Delay(100);
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Application.Current.MainPage.Navigation.RemovePage(currentPage1);
                                        });
                                        await Task.Delay(100);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    // Returns here, so none of the address, detection or RailCom
                                    // steps below run for this module.
                                    return;
                                }

                                // A probe that found no matching value cancels the fresh source,
                                // so the flow ends in the no-decoder branch below.
                                cts.Cancel();
                            }

                            // Reached after a HUD cancel or a failed probe. Track power goes off
                            // and the connect page is popped. The no-decoder dialog appears only
                            // when errorCounter is 0 at that moment, as after exhausted SUSI
                            // tries. A cancel partway through a loop leaves it above 0 and shows
                            // nothing.
                            if (cts.IsCancellationRequested)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    e.DrateViaProgrammer.TrackPowerState = false;
                                    await ((App)Application.Current).MainPage.Navigation.PopAsync();
                                    await Task.Delay(100);
                                    if (errorCounter == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.noDecoderFoundTitle", false), Translation.GetTranslation("dialog.noDecoderFoundProgramMessage", false), Translation.GetTranslation("dialog.ok", false));
                                    }
                                });
                            }
                            else
                            {
                                // When bit value 32 of CV 29 is set, the address is built from CVs
                                // 17 and 18 with ConvertLongAddress. For example, CV 29 = 34 gives
                                // 34 & 32 = 32, so the long form is used, while CV 29 = 6 uses CV
                                // 1. A null CV 29 makes the test false, and an unread CV 1 falls
                                // back to 3.
                                var invert = new ConfigurationVariable(((App)Application.Current).TemporaryCar.Decoder, 0, 0, 29, 0);
                                await invert.Read();
                                if ((invert.Value & 32) > 0)
                                {
                                    ConfigurationVariable cvAddressHigh = new ConfigurationVariable(((App)Application.Current).TemporaryCar.Decoder, 0, 0, 17, 0);
                                    await cvAddressHigh.Read();
                                    ConfigurationVariable cvAddressLow = new ConfigurationVariable(((App)Application.Current).TemporaryCar.Decoder, 0, 0, 18, 0);
                                    await cvAddressLow.Read();
                                    ((App)Application.Current).TemporaryCar.Decoder.Address = iDecoder.ConvertLongAddress(cvAddressHigh.Value.GetValueOrDefault(), cvAddressLow.Value.GetValueOrDefault());
                                    cvAddressHigh = null;
                                    cvAddressLow = null;
                                }
                                else
                                {
                                    ((App)Application.Current).TemporaryCar.Decoder.Address = cv1.Value.GetValueOrDefault(3);
                                }
                                ((App)Application.Current).TemporaryCar.Id = ((App)Application.Current).TemporaryCar.Decoder.Address.ToString();

                                // Cancellation is checked between the slow steps. Each check pops
                                // the connect page and skips the rest.
                                if (cts.IsCancellationRequested)
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        ((App)Application.Current).MainPage.Navigation.PopAsync();
                                    });
                                }
                                else
                                {
                                    // Detection runs with the shared source, so the HUD cancel
                                    // button can interrupt it.
                                    await ((App)Application.Current).TemporaryCar.DetectDecoder(cts);

                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        // The HUD and page title switch to the "initialize
                                        // decoder" message while the model loads.
                                        showHudEventArgs.Message = Translation.GetTranslation("process.initializeDecoder", false);
                                        connectDrateViaProgrammerViewModel.Title = showHudEventArgs.Message;
                                    });
                                    GC.Collect();
                                    GC.Collect();
                                    await Task.Delay(300);
                                    // The loaded model is what the editor page is later built
                                    // from. After loading, reads happen automatically and writes
                                    // happen only when Datastore.IsWriteCvDirectEnabled is set.
                                    var decoderModel = BaseDecoder.Load(((App)Application.Current).TemporaryCar.Decoder);

                                    ((App)Application.Current).TemporaryCar.Decoder.AutomaticReadConfigurationVariable = true;
                                    ((App)Application.Current).TemporaryCar.Decoder.AutomaticWriteConfigurationVariable = Datastore.IsWriteCvDirectEnabled;

                                    if (cts.IsCancellationRequested)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            ((App)Application.Current).MainPage.Navigation.PopAsync();
                                        });
                                    }
                                    else
                                    {
                                        // ZendalixIntelliDrive decoders read their block CVs, and
                                        // a cancel during that read pops and returns. Other
                                        // decoders go through the DrateViaDecoderXP5_1 firmware
                                        // check and the programming power mode below.
                                        if (((App)Application.Current).TemporaryCar.Decoder is ZendalixIntelliDrive)
                                        {
                                            await (((App)Application.Current).TemporaryCar.Decoder as ZendalixIntelliDrive).ReadBlockCvs(cts);
                                            if (cts.IsCancellationRequested)
                                            {
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    ((App)Application.Current).MainPage.Navigation.PopAsync();
                                                });
                                                return;
                                            }
                                            ((App)Application.Current).TemporaryCar.Decoder.AutomaticReadConfigurationVariable = true;
                                        }
                                        else
                                        {
                                            if (((App)Application.Current).TemporaryCar.Decoder is DrateViaDecoderXP5_1)
                                            {
                                                var drateViaDecoderXp5 = ((App)Application.Current).TemporaryCar.Decoder as DrateViaDecoderXP5_1;
                                                if (new Version(drateViaDecoderXp5.FirmwareVersionString) < new Version(1, 1, 14, 0))
                                                {
                                                    var dialogCts = new CancellationTokenSource();
                                                    bool installUpdate = false;
                                                    string versionReleaseNotes = String.Empty;
                                                    // The release notes are fetched before the dialog
                                                    // and appended after two newlines, but only when a
                                                    // non-empty translation exists.
                                                    var result = await SoftwareVersion.GetSoftwareVersion(drateViaDecoderXp5.Model.FirmwareId);

                                                    if (result != null && result.ReleaseNotes != null && !string.IsNullOrEmpty(result.ReleaseNotes.Translation))
                                                    {
                                                        versionReleaseNotes = "\n\n" + result.ReleaseNotes.Translation;
                                                    }

                                                    bool skipUpdate = false;
                                                    Device.BeginInvokeOnMainThread(
                                                        async () =>
                                                        {
                                                            BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                                            await Task.Delay(100);

                                                            // On the "dev" update channel an action sheet offers
                                                            // Install and Skip next to Cancel. Every other
                                                            // channel shows a two-button Install/Cancel alert,
                                                            // which has no skip option.
                                                            if (Datastore.UpdateChannel.Equals("dev"))
                                                            {
                                                                var options = new string[]
                                                                {
                                                                    Translation.GetTranslation("dialog.install", false),
                                                                    Translation.GetTranslation("dialog.skip", false)
                                                                };
                                                                var action = await Application.Current.MainPage.DisplayActionSheet(
                                                                    Translation.GetTranslation("dialog.firmwareUpdateRequiredTitle", false),
                                                                    Translation.GetTranslation("dialog.cancel", false),
                                                                    null,
                                                                    options);

                                                                // Install sets installUpdate. Skip sets skipUpdate
                                                                // only. Cancel or any other result leaves both
                                                                // false.
                                                                if (string.Equals(action, Translation.GetTranslation("dialog.install", false)))
                                                                {
                                                                    installUpdate = true;
                                                                }
                                                                else if (string.Equals(action, Translation.GetTranslation("dialog.skip", false)))
                                                                {
                                                                    installUpdate = false;
                                                                    skipUpdate = true;
                                                                }
                                                                else
                                                                {
                                                                    installUpdate = false;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                installUpdate = await Application.Current.MainPage.DisplayAlert(
                                                                Translation.GetTranslation("dialog.firmwareUpdateRequiredTitle", false),
                                                                Translation.GetTranslation("dialog.firmwareUpdateRequired2Message", false) + versionReleaseNotes,
                                                                Translation.GetTranslation("dialog.install", false),
                                                                Translation.GetTranslation("dialog.cancel", false));
                                                            }
                                                            dialogCts.Cancel();
                                                        });

                                                    // Blocks until the dialog callback cancels
                                                    // dialogCts. With a single handle, WaitAny and
                                                    // WaitAll wait the same way.
                                                    WaitHandle.WaitAny(new WaitHandle[] { dialogCts.Token.WaitHandle });

                                                    // During the update the HUD is shown again. Changes
                                                    // of ProgressStateInfo are copied to it on the main
                                                    // thread, and Finish removes it.
                                                    if (installUpdate)
                                                    {
                                                        Device.BeginInvokeOnMainThread(() =>
                                                        {
                                                            BrilaTor.Models.App.OnShowHud(this, showHudEventArgs);
                                                        });

                                                        var state = new ProgressStateInfo() { Message = Translation.GetTranslation("progress.initialize", false) };
                                                        state.PropertyChanged += (sender1, e1) =>
                                                        {
                                                            Device.BeginInvokeOnMainThread(() =>
                                                            {
                                                                showHudEventArgs.Message = state.Message;
                                                                showHudEventArgs.Progress = state.Progress;
                                                            });
                                                        };
                                                        state.Finish += (sender1, e1) =>
                                                        {
                                                            BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                                        };

                                                        await drateViaDecoderXp5.UpdateFirmware(state);
                                                    }

                                                    // Unless Skip was chosen, the flow is cancelled
                                                    // here, including after a finished install, so no
                                                    // editor opens. Skip continues with the current
                                                    // firmware.
                                                    if (!skipUpdate)
                                                    {
                                                        cts.Cancel();
                                                    }
                                                }
                                            }

                                            // When not cancelled, the station switches to
                                            // TrackDigitalProg and waits 1.5 s before automatic
                                            // reads are turned on again.
                                            if (!cts.IsCancellationRequested)
                                            {
                                                e.DrateViaProgrammer.CommandStation.PowerMode = (ushort)eCommandStationPowerMode.TrackDigitalProg;
                                                await Task.Delay(1500);
                                                ((App)Application.Current).TemporaryCar.Decoder.AutomaticReadConfigurationVariable = true;
                                            }
                                        }

                                        // RailCom setup runs only when no earlier step has
                                        // cancelled the flow.
                                        if (!cts.IsCancellationRequested)
                                        {
                                            await ((App)Application.Current).TemporaryCar.InitRailcom(cts);
                                        }

                                        // A cancel at this stage pops the connect page and
                                        // disconnects the programmer.
                                        if (cts.IsCancellationRequested)
                                        {
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                ((App)Application.Current).MainPage.Navigation.PopAsync();
                                            });
                                            await e.DrateViaProgrammer.Disconnect();
                                        }
                                        else
                                        {
                                            string ada = ((App)Application.Current).TemporaryCar.Decoder.SolderaArticleNumber;
                                            await Task.Delay(300);

                                            ContentPage contentPage = null;

                                            // Default mode opens MainCompactPage and every other
                                            // mode opens MainPage, both built from the loaded
                                            // decoder model.
                                            if (Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Default)
                                            {
                                                contentPage = new MainCompactPage(decoderModel);
                                            } else
                                            {
                                                contentPage = new MainPage(decoderModel);
                                            }
                                            

                                            // The push is queued, and after 100 ms the removal of
                                            // the captured connect page is queued, so Back returns
                                            // past it.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await ((App)Application.Current).MainPage.Navigation.PushAsync(contentPage);
                                            });

                                            await Task.Delay(100);
                                            try
                                            {
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    Application.Current.MainPage.Navigation.RemovePage(currentPage);
                                                });
                                                await Task.Delay(100);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                };

                // The connect page is pushed last, after the handler is attached, so no
                // SmartProgrammerConnected event can arrive before the subscription.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new ConnectDrateViaProgrammerPage(connectDrateViaProgrammerViewModel));
                });
                await Task.Delay(100);
            }
        }

        /// <summary>
        /// Bound command that opens the project action sheet.
        /// </summary>
        public ICommand ProjectCommand
        {
            get
            {
                return projectCommand;
            }

            private set
            {
                SetProperty(ref projectCommand, value);
            }
        }
        private ICommand projectCommand;
        /// <summary>
        /// Guard against opening the project action sheet twice. It is set when the sheet opens and
        /// cleared on dismissal, on an unmatched choice, by the Load, Open and Clone handlers, and
        /// by the startup-file load.
        /// </summary>
        private bool isOnProjectCommandRunning;

        /// <summary>
        /// Shows Load, Open and Clone as choices. The Load label changes to its offline text when
        /// Datastore.IsProjectFileFullCacheEnabled is set. The choice is matched against the same
        /// label variables, so the wording and the dispatch cannot drift apart.
        /// </summary>
        private async void OnProjectCommand()
        {
            if (!isOnProjectCommandRunning)
            {
                isOnProjectCommandRunning = true;
                var options = new List<string>();

                string optionProjectLoad = Translation.GetTranslation("dialog.wdywtdLoadProject", false);
                if (Datastore.IsProjectFileFullCacheEnabled)
                {
                    optionProjectLoad = Translation.GetTranslation("dialog.wdywtdLoadProjectOffline", false);
                }
                options.Add(optionProjectLoad);
                string optionProjectOpen = Translation.GetTranslation("dialog.wdywtdOpenProject", false);
                options.Add(optionProjectOpen);
                string optionProjectClone = Translation.GetTranslation("dialog.wdywtdCloneProject", false);
                options.Add(optionProjectClone);
                var action = await Application.Current.MainPage.DisplayActionSheet(Translation.GetTranslation("dialog.wdywtdTitle", false), Translation.GetTranslation("dialog.cancel", false), null, options.ToArray());
                // A null or empty answer, as from a dismissed sheet, clears the guard and returns.
                if (string.IsNullOrEmpty(action))
                {
                    isOnProjectCommandRunning = false;
                    return;
                }

                if (action.Equals(optionProjectLoad))
                {
                    // The guard stays set here. Each executed command clears it itself: Load and
                    // Clone at their start, Open after the file picker returns.
                    ProjectLoadCommand.Execute(null);
                    return;
                }
                else if (action.Equals(optionProjectOpen))
                {
                    ProjectOpenCommand.Execute(null);
                    return;
                }
                else if (action.Equals(optionProjectClone))
                {
                    ProjectCloneCommand.Execute(null);
                    return;
                }
                // Any other answer, such as the cancel button's text, matches none of the labels
                // and clears the guard here.
                isOnProjectCommandRunning = false;
            }
        }

        public ICommand ProjectLoadCommand
        {
            get
            {
                return projectLoadCommand;
            }

            private set
            {
                SetProperty(ref projectLoadCommand, value);
            }
        }
        private ICommand projectLoadCommand;

        /// <summary>
        /// Passes canSkip false, so the template page opens only when Datastore.EnableUpdate is
        /// already set. The update dialog's Continue replaces the page and Cancel stops.
        /// </summary>
        private async void OnProjectLoadCommand()
        {
            isOnProjectCommandRunning = false;
            if (await CheckFirstUpdateStart(false))
            {
                await Application.Current.MainPage.Navigation.PushAsync(new BeginWithTemplatePage());
            }
        }

        public ICommand ProjectOpenCommand
        {
            get
            {
                return projectOpenCommand;
            }

            private set
            {
                SetProperty(ref projectOpenCommand, value);
            }
        }
        private ICommand projectOpenCommand;

        /// <summary>
        /// Opens a project file chosen through the IFileAccess service. When no service is
        /// registered, nothing happens.
        /// </summary>
        private void OnProjectOpenCommand()
        {
            var dependencyInstance = DependencyService.Get<IFileAccess>();
            if (dependencyInstance != null)
            {
                Task.Run(async () =>
                {
                    // The telemetry entry is written before the picker opens, so it is logged even
                    // when the user picks nothing.
                    Telemetry.CreateEntry("app.openFile", null);
                    var stream = await dependencyInstance.OpenFileAndGetStream(FilePickerOptions.ProjectFileOpen);
                    GC.Collect();
                    // The guard is cleared once the picker returns, whether or not a stream came
                    // back.
                    isOnProjectCommandRunning = false;
                    if (stream != null)
                    {
                        var file = LocomotiveProgrammingFile.LoadFromSteam(stream);
                        // The stream is disposed once LoadFromSteam returns, before the result is
                        // checked.
                        stream.Dispose();
                        GC.Collect();
                        GC.Collect();
                        if (file != null)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // The HUD appears only after a file has loaded, then 300 ms pass
                                // before the page is built.
                                BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs() { Message = Translation.GetTranslation("process.loading", false), HudType = ShowHudEventArgs.eHudType.Activity });
                            });
                            await Task.Delay(300);
                            Page page = null;


                            // Same rule as the startup path: Expert mode gets MainPage, every
                            // other mode gets MainCompactPage.
                            if (Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                            {
                                page = new MainPage(new ProjectFile(file));
                            }
                            else
                            {
                                page = new MainCompactPage(new ProjectFile(file));
                            }

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(page);
                            });
                        }
                    }
                });
            }
        }

        public ICommand ProjectCloneCommand
        {
            get
            {
                return projectCloneCommand;
            }

            private set
            {
                SetProperty(ref projectCloneCommand, value);
            }
        }
        private ICommand projectCloneCommand;

        /// <summary>
        /// Clones a decoder's settings into a new project without the update check. After a
        /// programmer connects, it reads CV 1 until it is nonzero, detects and loads the decoder,
        /// fills missing names from product data, then replaces the connect page with an editor.
        /// </summary>
        private async void OnProjectCloneCommand()
        {
            isOnProjectCommandRunning = false;
            // The HUD cancel button cancels this source. It is the only way the CV 1 loop below
            // ends early.
            var cts = new CancellationTokenSource();
            var connectDrateViaProgrammerViewModel = new ConnectDrateViaProgrammerViewModel();
            connectDrateViaProgrammerViewModel.SmartProgrammerConnected += async (object sender, ConnectDrateViaProgrammerViewModel.DrateViaProgrammerViewModel e) =>
            {
                await e.DrateViaProgrammer.Connect();
                var showHudEventArgs = new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.discoverDecoder", false), CanCancel = true };
                showHudEventArgs.Canceled += (sender1, e1) =>
                {
                    cts.Cancel();
                };
                Device.BeginInvokeOnMainThread(() =>
                {
                    connectDrateViaProgrammerViewModel.Title = showHudEventArgs.Message;
                    BrilaTor.Models.App.OnShowHud(this, showHudEventArgs);
                });

                await Task.Delay(300);
                // The top page is captured 300 ms after the HUD was queued, so that it can be
                // removed after the editor is pushed.
                Page currentPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];

                e.DrateViaProgrammer.UseManagedCars = false;

                // Create temporarly automotive decoder for configuration programming.
                ((App)Application.Current).TemporaryCar = new Locomotive(e.DrateViaProgrammer.CommandStation, "3", null);

                // The temporary car starts with the id "3". The id and address may be corrected
                // below once the block CVs are read.
                var cv1 = new ConfigurationVariable(((App)Application.Current).TemporaryCar.Decoder, 0, 0, 1, 0);
                await cv1.Read();

                // Repeats the read until CV 1 is nonzero or the HUD is cancelled. A null Value
                // makes the comparison false, so an unread value also ends the loop.
                while (cv1.Value == 0 && !cts.IsCancellationRequested)
                {
                    await cv1.Read();
                }

                if (cts.IsCancellationRequested)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ((App)Application.Current).MainPage.Navigation.PopAsync();
                    });
                }
                else
                {
                    // Detection and model loading mirror the program flow. Automatic reading is
                    // turned on, and direct writes follow Datastore.IsWriteCvDirectEnabled.
                    await ((App)Application.Current).TemporaryCar.DetectDecoder(cts);
                    var decoderModel = BaseDecoder.Load(((App)Application.Current).TemporaryCar.Decoder);
                    ((App)Application.Current).TemporaryCar.Decoder.AutomaticReadConfigurationVariable = true;
                    ((App)Application.Current).TemporaryCar.Decoder.AutomaticWriteConfigurationVariable = Datastore.IsWriteCvDirectEnabled;
                    if (cts.IsCancellationRequested)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ((App)Application.Current).MainPage.Navigation.PopAsync();
                        });
                    }
                    else
                    {
                        if (((App)Application.Current).TemporaryCar.Decoder is ZendalixIntelliDrive)
                        {
                            // The block read reports success separately from cancellation. A
                            // cancel pops and returns; a failed read only skips the address
                            // correction.
                            bool blockCvsRead = await (((App)Application.Current).TemporaryCar.Decoder as ZendalixIntelliDrive).ReadBlockCvs(cts);
                            if (cts.IsCancellationRequested)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    ((App)Application.Current).MainPage.Navigation.PopAsync();
                                });
                                return;
                            }

                            if (blockCvsRead)
                            {
                                // Uses the stored values instead of new reads. Bit value 32 of CV
                                // 29 selects the long address from CVs 17 and 18, otherwise CV 1
                                // is used. Missing values count as 0.
                                byte invert = ((App)Application.Current).TemporaryCar.Decoder.GetConfigurationVariableStorage(0, 0, 29).Decoder.GetValueOrDefault();
                                ushort address = 0;
                                if ((invert & 32) > 0)
                                {
                                    byte cvAddressHigh = ((App)Application.Current).TemporaryCar.Decoder.GetConfigurationVariableStorage(0, 0, 17).Decoder.GetValueOrDefault();
                                    byte cvAddressLow = ((App)Application.Current).TemporaryCar.Decoder.GetConfigurationVariableStorage(0, 0, 18).Decoder.GetValueOrDefault();
                                    address = iDecoder.ConvertLongAddress(cvAddressHigh, cvAddressLow);
                                }
                                else
                                {
                                    address = ((App)Application.Current).TemporaryCar.Decoder.GetConfigurationVariableStorage(0, 0, 1).Decoder.GetValueOrDefault();
                                }
                                // The address and id are changed only for a nonzero address that
                                // differs from the current one. For example, a stored CV 1 of 3
                                // matching Address 3 changes nothing.
                                if (address > 0 && address != ((App)Application.Current).TemporaryCar.Decoder.Address)
                                {
                                    ((App)Application.Current).TemporaryCar.Id = address.ToString();
                                    ((App)Application.Current).TemporaryCar.Decoder.Address = address;
                                }
                            }
                            ((App)Application.Current).TemporaryCar.Decoder.AutomaticReadConfigurationVariable = true;
                        }
                        else
                        {
                            // Non-block decoders switch to TrackDigitalProg power and wait 1.5 s
                            // before automatic reads resume.
                            e.DrateViaProgrammer.CommandStation.PowerMode = (ushort)eCommandStationPowerMode.TrackDigitalProg;
                            await Task.Delay(1500);
                            ((App)Application.Current).TemporaryCar.Decoder.AutomaticReadConfigurationVariable = true;
                        }

                        await ((App)Application.Current).TemporaryCar.InitRailcom(cts);

                        if (cts.IsCancellationRequested)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                ((App)Application.Current).MainPage.Navigation.PopAsync();
                            });
                        }
                        else
                        {

                            // Product data is fetched only for a non-empty article number.
                            // AsyncHelpers.RunSync makes this thread wait for the lookup.
                            if (!string.IsNullOrEmpty(((App)Application.Current).TemporaryCar.Decoder.SolderaArticleNumber))
                            {
                                var solderaProdukt = AsyncHelpers.RunSync(() =>
                                {
                                    return SolderaProductInformation.GetProductInformation(((App)Application.Current).TemporaryCar.Decoder.SolderaArticleNumber);
                                });

                                if (solderaProdukt != null)
                                {
                                    // A function gets the product name only if its own name is
                                    // empty, a key "F" plus its number exists (for example "F0"
                                    // for number 0), and the product's RailCom icon equals the
                                    // decoder's.
                                    for (byte i = 0; i < ((App)Application.Current).TemporaryCar.Decoder.Functions.Count; i++)
                                    {
                                        if (((App)Application.Current).TemporaryCar.Decoder.Functions[i].Name.IsEmpty && solderaProdukt.Functionkeys.ContainsKey(string.Format("F{0}", ((App)Application.Current).TemporaryCar.Decoder.Functions[i].Number)))
                                        {
                                            if (solderaProdukt.Functionkeys[string.Format("F{0}", ((App)Application.Current).TemporaryCar.Decoder.Functions[i].Number)].IconRailcom == (byte)((App)Application.Current).TemporaryCar.Decoder.Functions[i].RailcomIcon)
                                            {
                                                ((App)Application.Current).TemporaryCar.Decoder.Functions[i].Name = solderaProdukt.Functionkeys[string.Format("F{0}", ((App)Application.Current).TemporaryCar.Decoder.Functions[i].Number)].Name;
                                            }
                                        }
                                    }
                                    if (solderaProdukt.IsSound)
                                    {
                                        // Sound slots S1 to S32 are checked by key. An empty slot
                                        // name is filled from the product data, and an exception
                                        // for any slot is ignored so the loop goes on with the
                                        // next one.
                                        for (byte i = 1; i<33; i++)
                                        {
                                            if (solderaProdukt.Soundslots.ContainsKey(string.Format("S{0}", i)))
                                            {
                                                try
                                                {
                                                    var slot = ((App)Application.Current).TemporaryCar.Decoder as ISoundDecoder;
                                                    var soundslot = slot.GetSoundslot(i);
                                                    if (soundslot != null)
                                                    {
                                                        if (soundslot.Name.IsEmpty)
                                                        {
                                                            soundslot.Name = solderaProdukt.Soundslots[string.Format("S{0}", i)];
                                                        }
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The editor is chosen as in the program flow: Default mode gets
                            // MainCompactPage, every other mode gets MainPage. The captured
                            // connect page is then removed.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Default)
                                {
                                    await ((App)Application.Current).MainPage.Navigation.PushAsync(new MainCompactPage(decoderModel));
                                }
                                else
                                {
                                    await ((App)Application.Current).MainPage.Navigation.PushAsync(new MainPage(decoderModel));
                                }

                                Application.Current.MainPage.Navigation.RemovePage(currentPage);
                            });
                        }
                    }
                }
            };

                // Pushed after the handler is attached. The method awaits only the push, not the
                // cloning, which runs later in the handler.
                await Application.Current.MainPage.Navigation.PushAsync(new ConnectDrateViaProgrammerPage(connectDrateViaProgrammerViewModel));
        }

        /// <summary>
        /// Auto-property holding the mode toggle command. It is assigned on load and cleared on
        /// unload.
        /// </summary>
        public ICommand ToggleApplicationMode
        {
            get;
            private set;
        }

        /// <summary>
        /// Read from Datastore on every access, so it follows any change of that setting once
        /// ApplicationMode is raised.
        /// </summary>
        public eUserInterfaceMode ApplicationMode
        {
            get { return Datastore.ApplicationUserInterfaceMode; }
        }
        /// <summary>
        /// Switching to Expert needs a yes in a confirmation dialog, while switching back to
        /// Default happens at once. Both paths raise ApplicationMode, ApplicationModeText and
        /// ApplicationModeIcon so the bindings read them again.
        /// </summary>
        private void OnToggleApplicationMode()
        {
            if (Datastore.ApplicationUserInterfaceMode != eUserInterfaceMode.Expert)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.settingsModeExpertTitle", false), Translation.GetTranslation("dialog.settingsModeExpertQuestion", false), Translation.GetTranslation("dialog.yes", false), Translation.GetTranslation("dialog.no", false)))
                    {
                        Datastore.ApplicationUserInterfaceMode = eUserInterfaceMode.Expert;
                        Datastore.ApplicationUserInterfaceMode = eUserInterfaceMode.Expert;
                        OnPropertyChanged("ApplicationMode");
                        OnPropertyChanged("ApplicationModeText");
                        OnPropertyChanged("ApplicationModeIcon");
                    }
                });
            }
            else
            {
                Datastore.ApplicationUserInterfaceMode = eUserInterfaceMode.Default;
                Datastore.ApplicationUserInterfaceMode = eUserInterfaceMode.Default;
                OnPropertyChanged("ApplicationMode");
                OnPropertyChanged("ApplicationModeText");
                OnPropertyChanged("ApplicationModeIcon");
            }
        }

        /// <summary>
        /// Names the mode the toggle would switch to: in Expert it shows the basic label, otherwise
        /// the expert label.
        /// </summary>
        public string ApplicationModeText
        {
            get
            {
                if (ApplicationMode == eUserInterfaceMode.Expert)
                {
                    return Translation.GetTranslation("toolbar.modeBasic", false);
                }
                else
                {
                    return Translation.GetTranslation("toolbar.modeExpert", false);
                }
            }
        }

        /// <summary>
        /// An open lock while in Expert mode, a closed lock otherwise.
        /// </summary>
        public string ApplicationModeIcon
        {
            get
            {
                if (ApplicationMode == eUserInterfaceMode.Expert)
                {
                    return GetMaterialDesignIconPath(MaterialDesignIconCategory.action, "lock_open", eIconColor.black);
                }
                else
                {
                    return GetMaterialDesignIconPath(MaterialDesignIconCategory.action, "lock", eIconColor.black);
                }
            }
        }

        /// <summary>
        /// Bound command for opening the automatic-mode editor.
        /// </summary>
        public ICommand EditAutomaticModeCommand
        {
            get
            {
                return editAutomaticModeCommand;
            }

            private set
            {
                SetProperty(ref editAutomaticModeCommand, value);
            }
        }
        private ICommand editAutomaticModeCommand;

        /// <summary>
        /// Follows the same connect and firmware pattern as OnTestDecoderCommand, but runs the
        /// handler body on the thread pool. It opens the master view with "shuttle" instead of
        /// "throttle".
        /// </summary>
        private async void OnEditAutomaticModeCommand()
        {
            if (await CheckFirstUpdateStart())
            {
                var connectDrateViaProgrammerViewModel = new ConnectDrateViaProgrammerViewModel();
                connectDrateViaProgrammerViewModel.SmartProgrammerConnected += async (object sender, ConnectDrateViaProgrammerViewModel.DrateViaProgrammerViewModel e) =>
                {

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.loading", false) });
                    });
                    Page page = null;
                    // Awaiting Task.Run keeps the connect, the firmware wait and the page building
                    // off the main thread.
                    await Task.Run(async () =>
                    {
                        if (!await e.DrateViaProgrammer.Connect())
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                            });
                        }
                        else
                        {
                            Page currentPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];
                            if (e.DrateViaProgrammer.IsFirmwareUpdateAvailable)
                            {
                                var cts = new CancellationTokenSource();
                                bool installUpdate = false;
                                if (e.DrateViaProgrammer.CommandStation.Connection is DrateViaProgrammerNetworkListener)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                        await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareUpdatePspRequiredTitle", false), Translation.GetTranslation("dialog.firmwareUpdatePspRequiredMessage", false), Translation.GetTranslation("dialog.ok", false));
                                        cts.Cancel();
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                        installUpdate = await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareUpdatePspRequiredTitle", false), Translation.GetTranslation("dialog.drateViaProgrammerUpdateMessage", false), Translation.GetTranslation("dialog.install", false), Translation.GetTranslation("dialog.cancel", false));
                                        cts.Cancel();
                                    });
                                }

                                // Runs on a pool thread inside Task.Run, and waits for the dialog
                                // callback to cancel cts before installUpdate is read.
                                WaitHandle.WaitAll(new WaitHandle[] { cts.Token.WaitHandle });

                                if (installUpdate)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Application.Current.MainPage.Navigation.PushAsync(new FirmwarePage(e.DrateViaProgrammer));
                                        Application.Current.MainPage.Navigation.RemovePage(currentPage);
                                    });
                                }
                            }
                            else
                            {
                                e.DrateViaProgrammer.UseManagedCars = false;
                                // An iPhone gets MasterIosPage; every other platform gets
                                // MasterPage. The page is built on the worker thread.
                                if (Device.RuntimePlatform == "iOS" && Device.Idiom == TargetIdiom.Phone)
                                {
                                    page = new MasterIosPage(new MasterViewModel(e.DrateViaProgrammer, "shuttle", null));
                                }
                                else {
                                    page = new MasterPage(new MasterViewModel(e.DrateViaProgrammer, "shuttle", null));
                                }

                                if (page != null)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // Android pushes the page modally, while other platforms
                                        // use the normal stack.
                                        if (Device.RuntimePlatform == "Android")
                                        {
                                            await ((App)Application.Current).MainPage.Navigation.PushModalAsync(page);
                                        }
                                        else
                                        {
                                            await ((App)Application.Current).MainPage.Navigation.PushAsync(page);
                                        }

                                        // Removing the captured page runs in the same main-thread
                                        // callback, so this catch does see its exceptions. The HUD
                                        // is removed afterwards either way.
                                        try
                                        {
                                            ((App)Application.Current).MainPage.Navigation.RemovePage(currentPage);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                    });
                                }
                            }
                        }
                    });

                };

                // The connect page is pushed after the handler is attached, so the handler
                // receives the user's programmer choice.
                await Application.Current.MainPage.Navigation.PushAsync(new ConnectDrateViaProgrammerPage(connectDrateViaProgrammerViewModel));
            }
        }
        #endregion
    }
}
