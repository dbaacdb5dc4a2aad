/*
 * Shows a fixed list of decoder firmware entries and flashes the chosen one through a connected
 * programmer. Each entry's install command pushes a connect page. When the connect page's view
 * model reports a connected programmer, an async handler picks a flashing routine by the entry's
 * Type string. Each routine shares the same pattern: a ProgressStateInfo whose changes are copied
 * into the ShowHudEventArgs handed to the HUD, a timed sequence of power modes, then one or two
 * firmware transfers. The firmware bytes come from a SoftwareVersion that is looked up once per
 * entry by FirmwareId and then cached.
 */
using BrilaTor;
using BrilaTor.Models.DataStore;
using PriteDor.Views.Common;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Input;
using System.Linq;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Common
{
    /// <summary>
    /// Holds the catalogue that the emergency update page binds to; it has no behaviour beyond
    /// building the list.
    /// </summary>
    public class FirmwareUpdateDirectViewModel : BaseViewModel
    {
        /// <summary>
        /// Getter-only, so the collection instance never changes after construction; only its
        /// contents could. Being observable lets a bound list see the items added in the
        /// constructor.
        /// </summary>
        public ObservableCollection<FirmwareUpdateViewModel> FirmwareUpdates { get; } = new ObservableCollection<FirmwareUpdateViewModel>();

        /// <summary>
        /// Sets the page title from a translation key, then adds fourteen entries in display order.
        /// The Type string of each entry decides which branch of OnInstallUpdateCommand runs.
        /// </summary>
        public FirmwareUpdateDirectViewModel()
        {
            Title = BrilaTor.Translation.Translation.GetTranslation("title.settingsEmergencyUpdate");

            // "IntelliDrive2smallLowVoltage" and "IntelliDrive2LowVoltage" are matched by
            // StartsWith("IntelliDrive2"), so these entries take the same single-file V1 rail path
            // as the plain "IntelliDrive2" entries further down.
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000046400",
                Title = "SOLDERA SmartDecoder 4.1 NEM 651",
                Type = "IntelliDrive2smallLowVoltage"
            });
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000056403",
                Title = "SOLDERA SmartDecoder 4.1 NEM 652",
                Type = "IntelliDrive2LowVoltage"
            });
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000056404",
                Title = "SOLDERA SmartDecoder 4.1 NEM652 + mfx",
                Type = "IntelliDrive2LowVoltage"
            });
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000046402",
                Title = "SOLDERA SmartDecoder 4.1 NEXT18",
                Type = "IntelliDrive2LowVoltage"
            });
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000046405",
                Title = "SOLDERA SmartDecoder 4.1 NEXT18 Sound",
                Type = "IntelliDrive2LowVoltage"
            });
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000046401",
                Title = "SOLDERA SmartDecoder 4.1 PLUX12",
                Type = "IntelliDrive2LowVoltage"
            });
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000056402",
                Title = "SOLDERA SmartDecoder 4.1 PLUX16 + mfx",
                Type = "IntelliDrive2"
            });
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000056400",
                Title = "SOLDERA SmartDecoder 4.1 PLUX22",
                Type = "IntelliDrive2"
            });
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000056401",
                Title = "SOLDERA SmartDecoder 4.1 PLUX22 + mfx",
                Type = "IntelliDrive2"
            });
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000036125",
                Title = "SOLDERA SmartDecoder 4.1 G",
                Type = "IntelliDrive2"
            });
            // Both XP5_1 entries take the single-image V2 rail path, which passes 0 as the id
            // argument and true as an extra flag.
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000056500",
                Title = "SOLDERA SmartDecoder XP 5.1",
                Type = "XP5_1"
            });
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "03692708-1350-b040-cdd3-000000056505",
                Title = "SOLDERA SmartDecoder XP 5.1 G",
                Type = "XP5_1"
            });
            // SolderaLocoPic types take the two-image flash with the main and boot ids.
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "2aa3345a-a8e3-bce2-093b-000000051450",
                Title = "#51450 EN 57",
                Type = "SolderaLocoPic"
            });
            // Type must equal "SolderaLocoPic" exactly, because the handler compares with
            // string.Equals, which is case-sensitive.
            FirmwareUpdates.Add(new FirmwareUpdateViewModel()
            {
                FirmwareId = "2aa3345a-a8e3-bce2-093b-000000097230",
                Title = "#97230 Giruno",
                Type = "SolderaLocoPic"
            });

        }

        /// <summary>
        /// One row of the list. Type selects the update routine and FirmwareId selects the firmware
        /// to fetch. The command drives the whole connect, flash and report sequence for this row.
        /// </summary>
        public class FirmwareUpdateViewModel : BaseViewModel
        {
            /// <summary>
            /// The default "none" is not "psp", so an entry left at this value still opens the
            /// connect page. Once connected it matches no branch and flashes nothing.
            /// </summary>
            public string Type { get; set; } = "none";
            /// <summary>
            /// Read only when Firmware is first accessed, so it should be set before anything reads
            /// Firmware or FirmwareVersion.
            /// </summary>
            public string FirmwareId { get; set; } = string.Empty;

            public FirmwareUpdateViewModel()
            {
                // Created without a canExecute delegate, so the command is always enabled and may
                // be started again while an update is still running.
                InstallUpdateCommand = new Command(OnInstallUpdateCommand);
                // Set directly in the constructor; this view model has no loading step of its own.
                IsLoaded = true;
            }

            /// <summary>
            /// Assigned once in the constructor and bound by the view to start the update for this
            /// row.
            /// </summary>
            public ICommand InstallUpdateCommand { get; }

            /// <summary>
            /// For any Type other than "psp", this builds a connect view model, subscribes the
            /// update routine to its SmartProgrammerConnected event, and pushes the connect page.
            /// Nothing is flashed here. The work runs later, when the event fires, and the lambda
            /// reads Type and Firmware from this instance at that time.
            /// </summary>
            private void OnInstallUpdateCommand()
            {
                if (!Type.Equals("psp"))
                {
                    var vm = new ConnectDrateViaProgrammerViewModel();
                    // The handler is an async lambda on an event, so whoever raises the event is
                    // not held up past the handler's first await. Everything after that runs on
                    // its own.
                    vm.SmartProgrammerConnected += async (sender, e) => {

                    // If the programmer fails to connect, any HUD is removed and the navigation
                    // stack is popped back to its root before returning. No power mode is changed
                    // in that case.
                    if (!await e.DrateViaProgrammer.Connect())
                    {
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            // Close Modal
                            BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                        });

                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The navigation target is the Detail page of a FlyoutPage on top of
                            // the modal stack if there is one, otherwise MainPage. The same
                            // expression is used for every push and pop in this handler.
                            await ((Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as Xamarin.Forms.FlyoutPage)?.Detail ?? Xamarin.Forms.Application.Current.MainPage).Navigation.PopToRootAsync();
                        });

                        return;
                    }

                    // Applied for every connected type before branching, including types that
                    // match none of the branches below.
                    e.DrateViaProgrammer.UseManagedCars = false;

                    if (!Type.Equals("psp"))
                    {
                        // Two-image V2 rail update: power cycle, switch to programming mode, flash
                        // two images, then run a result sequence on the programmer.
                        if (Type.Equals("SolderaLocoPic"))
                        {
                            // Show Progress Modal
                            var progressState = new BrilaTor.Models.ProgressStateInfo()
                            {
                                Message = BrilaTor.Translation.Translation.GetTranslation("progress.initialize")
                            };
                            // The HUD starts at progress 1 with the initialize message. The same
                            // object is passed to OnShowHud, so later changes made to it by the
                            // PropertyChanged handler are visible to whoever holds that reference.
                            var hudEventArgs = new BrilaTor.EventArgs.ShowHudEventArgs()
                            {
                                HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Progress,
                                Progress = 1,
                                Message = progressState.Message
                            };

                            // Any property change copies both Message and Progress, whichever one
                            // changed, keeping the HUD arguments in step with progressState.
                            progressState.PropertyChanged += (sender1, e1) =>
                            {
                                hudEventArgs.Message = progressState.Message;
                                hudEventArgs.Progress = progressState.Progress;
                            };

                            // On the UI thread, the connect page is popped first, then after 300
                            // ms the progress HUD is shown in its place.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ((Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as Xamarin.Forms.FlyoutPage)?.Detail ?? Xamarin.Forms.Application.Current.MainPage).Navigation.PopAsync();

                                await System.Threading.Tasks.Task.Delay(300);

                                BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
                            });

                            // This 600 ms wait on the worker side outlasts the 300 ms wait inside
                            // the queued UI action. As a result, the HUD is normally up before the
                            // progress messages start changing.
                            await System.Threading.Tasks.Task.Delay(600);

                            // Starts false, so an exception at any step inside the try leaves it
                            // false and the failure path below runs.
                            bool response = false;

                            try
                            {
                                 // This message is replaced a few statements later by the
                                 // discharge message, so it is visible only briefly.
                                 progressState.Message = BrilaTor.Translation.Translation.GetTranslation("process.updating");                                                                        

                                // Power sequence: off, wait 8 s, RailAuto, wait 500 ms, switch to
                                // programming mode, wait 500 ms. About 9 s pass before any
                                // firmware data is fetched.
                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;

                                progressState.Message = BrilaTor.Translation.Translation.GetTranslation("process.dischargeEnergyStorage");
                                await System.Threading.Tasks.Task.Delay(8000); // wait 8 s to discharge the 2 x 1000 µF e-caps

                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.RailAuto;
                                // ON 500ms
                                await System.Threading.Tasks.Task.Delay(500);
                                await e.DrateViaProgrammer.CommandStation.UpdateRailV2Mode(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerRailUpdateV2Mode.RailFirmwareUpdateModeProgramming);
                                // OFF 500ms
                                await System.Threading.Tasks.Task.Delay(500);

                                // The first read of Firmware triggers the synchronous lookup by
                                // FirmwareId; later reads reuse the cached SoftwareVersion.
                                var fileBytesMain = await Firmware.GetData();
                                // The main image is flashed first, then the boot image with the
                                // second id. Both flashes must succeed for the update to count
                                // as successful.
                                response = await e.DrateViaProgrammer.CommandStation.UpdateRailV2UpdateDecoderFirmware(fileBytesMain, 12345, progressState);
                                // OFF 500ms
                                await System.Threading.Tasks.Task.Delay(500);

                                var fileBytesBoot = await Firmware.GetData();
                                // The update call is evaluated before && response, so the boot
                                // flash runs even when the main flash failed. For example, main
                                // false and boot true gives false; both true gives true.
                                response = await e.DrateViaProgrammer.CommandStation.UpdateRailV2UpdateDecoderFirmware(fileBytesBoot, 12346, progressState) && response;
                                // After the 5 s wait the rail is powered off, ending the flashing
                                // sequence.
                                await System.Threading.Tasks.Task.Delay(5000); // Wait 5s                                    

                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;

                            }
                            catch (Exception)
                            {

                            }

                            // Queued after the try/catch, so the HUD is removed whether the update
                            // succeeded, failed or threw.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                            {
                                // Close Modal
                                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                            });

                            // Gives the queued HUD removal time to run before the result sequence
                            // and any alert.
                            await System.Threading.Tasks.Task.Delay(300);

                            // On failure the programmer runs its WrongFirmware sequence and then
                            // an error alert is shown. On success the PutInService sequence runs
                            // instead, and no alert is shown.
                            if (!response)
                            {
                                await e.DrateViaProgrammer.CommandStation.InternalSequence(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSequence.WrongFirmware);

                                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(BrilaTor.Translation.Translation.GetTranslation("dialog.updateErrorTitle"),
                                            BrilaTor.Translation.Translation.GetTranslation("dialog.updateErrorMessage"),
                                            BrilaTor.Translation.Translation.GetTranslation("dialog.ok"));
                                });
                            }
                            else
                            {
                                await e.DrateViaProgrammer.CommandStation.InternalSequence(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSequence.PutInService);

                            }

                        }
                        else if (Type.Equals("XP5_1"))
                        {
                            // Show Progress Modal
                            var progressState = new BrilaTor.Models.ProgressStateInfo()
                            {
                                Message = BrilaTor.Translation.Translation.GetTranslation("progress.initialize")
                            };
                            // Same HUD pairing as the two-image path: the PropertyChanged handler
                            // below copies progress into this shared object.
                            var hudEventArgs = new BrilaTor.EventArgs.ShowHudEventArgs()
                            {
                                HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Progress,
                                Progress = 1,
                                Message = progressState.Message
                            };

                            progressState.PropertyChanged += (sender1, e1) =>
                            {
                                hudEventArgs.Message = progressState.Message;
                                hudEventArgs.Progress = progressState.Progress;
                            };

                            // Pops the connect page, waits 300 ms, then shows the HUD, matching
                            // the two-image path.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ((Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as Xamarin.Forms.FlyoutPage)?.Detail ?? Xamarin.Forms.Application.Current.MainPage).Navigation.PopAsync();

                                await System.Threading.Tasks.Task.Delay(300);

                                BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
                            });

                            await System.Threading.Tasks.Task.Delay(600);

                            bool response = false;

                            try
                            {
                                progressState.Message = BrilaTor.Translation.Translation.GetTranslation("process.updating");

                                // Same power sequence as the two-image path: off, 8 s, RailAuto,
                                // 500 ms, programming mode, 500 ms.
                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;

                                progressState.Message = BrilaTor.Translation.Translation.GetTranslation("process.dischargeEnergyStorage");
                                await System.Threading.Tasks.Task.Delay(8000); // wait 8 s to discharge the 2 x 1000 µF e-caps

                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.RailAuto;
                                // ON 500ms
                                await System.Threading.Tasks.Task.Delay(500);
                                await e.DrateViaProgrammer.CommandStation.UpdateRailV2Mode(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerRailUpdateV2Mode.RailFirmwareUpdateModeProgramming);
                                // OFF 500ms
                                await System.Threading.Tasks.Task.Delay(500);

                                var fileBytesMain = await Firmware.GetData();
                                // Unlike the two-image path, only one transfer is made, with 0 as
                                // the id argument and true as a fourth argument. The result of
                                // this single call alone decides success.
                                response = await e.DrateViaProgrammer.CommandStation.UpdateRailV2UpdateDecoderFirmware(fileBytesMain, 0, progressState, true);
                                
                                // After the 5 s wait the rail is powered off.
                                await System.Threading.Tasks.Task.Delay(5000); // Wait 5s   

                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;

                            }
                            catch (Exception)
                            {

                            }

                            // Queued after the try/catch, so it runs on success, failure and
                            // exception alike.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                            {
                                // Close Modal
                                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                            });

                            await System.Threading.Tasks.Task.Delay(300);

                            // Failure runs WrongFirmware and shows the alert; success runs
                            // PutInService.
                            if (!response)
                            {
                                await e.DrateViaProgrammer.CommandStation.InternalSequence(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSequence.WrongFirmware);

                                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(BrilaTor.Translation.Translation.GetTranslation("dialog.updateErrorTitle"),
                                            BrilaTor.Translation.Translation.GetTranslation("dialog.updateErrorMessage"),
                                            BrilaTor.Translation.Translation.GetTranslation("dialog.ok"));
                                });
                            }
                            else
                            {
                                await e.DrateViaProgrammer.CommandStation.InternalSequence(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSequence.PutInService);

                            }
                        }
                        else if (Type.Equals("SolderaSoundModul"))
                        {
                            // Close Modal
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // This branch pops the connect page at once, without a HUD. The
                                // HUD is shown further down only after the device choice is made,
                                // so a cancelled choice leaves no HUD behind.
                                await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PopAsync();

                                await System.Threading.Tasks.Task.Delay(300);
                            });

                            // Select a Software Update Download

                            BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice? deviceSelection = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer;

                            // Array.IndexOf returns -1 when the extension is absent. So the user
                            // is asked to choose a power device only when the programmer reports
                            // the sound module extension; otherwise the programmer is used.
                            if (Array.IndexOf(e.DrateViaProgrammer.CommandStation.AvailableExtensions, BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerExtensions.SolderaSoundModul) >= 0)
                            {
                                // Used as a one-shot signal: the UI action cancels it after the
                                // choice is made, which sets the token's wait handle that this
                                // thread waits on.
                                var cts = new CancellationTokenSource();

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // The two labels are kept in variables so the chosen text can
                                    // be mapped back to a device by string equality.
                                    var strings = new System.Collections.Generic.List<string>();
                                    var pst = BrilaTor.Translation.Translation.GetTranslation("eDrateViaProgrammerExtensions.DrateViaTester");
                                    strings.Add(pst);
                                    var psp = BrilaTor.Translation.Translation.GetTranslation("eDrateViaProgrammerExtensions.DrateViaProgrammer");
                                    strings.Add(psp);

                                    var action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(BrilaTor.Translation.Translation.GetTranslation("dialog.wdywtdTitle"),
                                        BrilaTor.Translation.Translation.GetTranslation("dialog.cancel"),
                                        null,
                                strings.ToArray());

                                    // A null or empty answer clears the selection, which ends the
                                    // branch below. An answer matching neither label leaves
                                    // deviceSelection at the programmer value set before the
                                    // prompt.
                                    if (string.IsNullOrEmpty(action))
                                    {
                                        // canceled
                                        deviceSelection = null;
                                    }
                                    else if (action.Equals(pst))
                                    {
                                        deviceSelection = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice.DrateViaTester;
                                    }
                                    else if (action.Equals(psp))
                                    {
                                        deviceSelection = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer;
                                    }

                                    // Cancelled on every path through this action, so the wait
                                    // below is released once the sheet returns.
                                    cts.Cancel();
                                });

                                // Blocks the current thread until the UI action signals, so
                                // deviceSelection holds the user's answer when it is read next.
                                WaitHandle.WaitAny(new[] { cts.Token.WaitHandle });

                                // Returning here happens before any power mode change or HUD, so
                                // nothing needs undoing.
                                if (!deviceSelection.HasValue)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                // Without the extension there is no choice to make, and the
                                // programmer itself is used.
                                deviceSelection = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer;
                            }

                            // Show Progress
                            var progressState = new BrilaTor.Models.ProgressStateInfo()
                            {
                                Message = BrilaTor.Translation.Translation.GetTranslation("progress.initialize")
                            };
                            var hudEventArgs = new BrilaTor.EventArgs.ShowHudEventArgs()
                            {
                                HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Progress,
                                Progress = 1,
                                Message = progressState.Message
                            };

                            progressState.PropertyChanged += (sender1, e1) =>
                            {
                                hudEventArgs.Message = progressState.Message;
                                hudEventArgs.Progress = progressState.Progress;
                            };

                            // Only shows the HUD; the connect page was already popped at the start
                            // of this branch.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                            {
                                BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
                            });

                            await System.Threading.Tasks.Task.Delay(600);

                            // Initiate SUSI update process

                            bool response = false;

                            try
                            {
                                // Sequence: PswitchBuffer power mode, 500 ms, select the SUSI
                                // device, 500 ms, then fetch and send the firmware bytes.
                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PswitchBuffer;

                                await System.Threading.Tasks.Task.Delay(500);

                                // Value is safe to read here because the null case returned
                                // earlier.
                                e.DrateViaProgrammer.CommandStation.SusiDevice = deviceSelection.Value;

                                await System.Threading.Tasks.Task.Delay(500);

                                var fileBytes = await Firmware.GetData();
                                // The result of this transfer is the only thing that decides
                                // whether the error alert is shown.
                                response = await e.DrateViaProgrammer.CommandStation.SusiUpdateFirmware(fileBytes, progressState);

                                // Power is switched off and the HUD is removed here, and also in
                                // the catch block after an exception.
                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;

                                // A short pause after power-off before the HUD is removed. On this
                                // path, removal happens inside the try rather than after it.
                                await System.Threading.Tasks.Task.Delay(200);

                                // Close Modal
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                                });
                            }
                            catch (Exception)
                            {
                                // Close Modal
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // On an exception the HUD removal is queued first and power is
                                    // switched off second, the reverse of the order used in the
                                    // try.
                                    BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                                });

                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;
                            }

                            // Lets the queued HUD removal run before a possible alert.
                            await System.Threading.Tasks.Task.Delay(300);

                            // Unlike the rail paths, this one runs no programmer sequence on
                            // either outcome; it only shows an alert on failure.
                            if (!response)
                            {
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(BrilaTor.Translation.Translation.GetTranslation("dialog.updateErrorTitle"),
                                        BrilaTor.Translation.Translation.GetTranslation("dialog.updateErrorMessage"),
                                        BrilaTor.Translation.Translation.GetTranslation("dialog.ok"));
                                });
                            }
                        }
                        else if (Type.StartsWith("IntelliDrive2"))
                        {
                            // Show Progress
                            var progressState = new BrilaTor.Models.ProgressStateInfo()
                            {
                                Message = BrilaTor.Translation.Translation.GetTranslation("progress.initialize")
                            };
                            // Same HUD pairing as the other branches: the handler below copies
                            // progress into this object.
                            var hudEventArgs = new BrilaTor.EventArgs.ShowHudEventArgs()
                            {
                                HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Progress,
                                Progress = 1,
                                Message = progressState.Message
                            };

                            progressState.PropertyChanged += (sender1, e1) =>
                            {
                                hudEventArgs.Message = progressState.Message;
                                hudEventArgs.Progress = progressState.Progress;
                            };

                            // Pops the connect page, waits 300 ms, then shows the HUD.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ((Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as Xamarin.Forms.FlyoutPage)?.Detail ?? Xamarin.Forms.Application.Current.MainPage).Navigation.PopAsync();

                                await System.Threading.Tasks.Task.Delay(300);

                                BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
                            });

                            await System.Threading.Tasks.Task.Delay(600);

                            // Initiate Software Update

                            bool response = false;

                            try
                            {
                                // The firmware is fetched and parsed before any power change. If
                                // fetching or Load throws, response stays false and the power mode
                                // is left as it was.
                                var fileBytes = await Firmware.GetData();
                                var firmwareFile = BrilaTor.Files.ZendalixFirmwareFile.Load(fileBytes);

                                progressState.Message = BrilaTor.Translation.Translation.GetTranslation("process.updating");

                                // Sequence: off, wait 2 s, RailIoniki, wait 4 s, then send only
                                // the FirmwareData part of the parsed file.
                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;
                                
                                await System.Threading.Tasks.Task.Delay(2000);

                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.RailIoniki;
                                await System.Threading.Tasks.Task.Delay(4000);

                                response = await e.DrateViaProgrammer.CommandStation.UpdateRailUpdateDecoderFirmwareV1(firmwareFile.FirmwareData, progressState);

                                // Powered off only when the transfer returns; if it throws, the
                                // catch leaves the power mode unchanged.
                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;
                            }
                            catch (Exception)
                            {

                            }

                            // Queued after the try/catch, so the HUD is removed on every outcome.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                            {
                                // Close Modal
                                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                            });

                            await System.Threading.Tasks.Task.Delay(300);

                            // Failure shows the alert only; no programmer sequence runs on this
                            // path.
                            if (!response)
                            {
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(BrilaTor.Translation.Translation.GetTranslation("dialog.updateErrorTitle"),
                                        BrilaTor.Translation.Translation.GetTranslation("dialog.updateErrorMessage"),
                                        BrilaTor.Translation.Translation.GetTranslation("dialog.ok"));
                                });
                            }
                        }
                    }
                    // Ends the handler for every branch. On success no page is pushed or popped
                    // here, so the app stays where the routine's own navigation left it.
                    return;
                        

                    };

                    // The page receives this view model, which raises SmartProgrammerConnected
                    // once a programmer is connected. The handler is already subscribed before the
                    // page is pushed, so that event cannot be missed.
                    var connectPage = new ConnectDrateViaProgrammerPage(vm);
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Pushed on the UI thread onto the same navigation target the handler
                        // later pops from.
                        await ((Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as Xamarin.Forms.FlyoutPage)?.Detail ?? Xamarin.Forms.Application.Current.MainPage).Navigation.PushAsync(connectPage);
                    });
                }
            }
            /// <summary>
            /// Cache for Firmware; it stays null until the first successful lookup.
            /// </summary>
            private SoftwareVersion firmware;
            /// <summary>
            /// Lazily resolves FirmwareId to a SoftwareVersion by running the async lookup
            /// synchronously, so the first read blocks its caller until the lookup finishes. A
            /// non-null result is cached. A null result is not, so every later read repeats the
            /// lookup.
            /// </summary>
            public SoftwareVersion Firmware
            {
                get
                {
                    if(firmware == null)
                    {
                        firmware = BrilaTor.Helpers.AsyncHelpers.RunSync(async () =>
                        {
                            return await SoftwareVersion.GetSoftwareVersion(this.FirmwareId);
                        });                        
                    }
                    return firmware;
                }
            }
            /// <summary>
            /// Reading this also reads Firmware, so a view bound to it triggers the lookup. It
            /// yields null when the lookup returned null.
            /// </summary>
            public string FirmwareVersion
            {
                get
                {
                    return this.Firmware?.Version;
                }
            }
        }
    }
}
