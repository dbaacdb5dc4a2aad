/*
 * Drives the throttle screen for one temporary locomotive, held in the App's TemporaryCar, through
 * whatever connection object is passed in: a command station, programming track, SUSI port or
 * tester. Loading the view wires event handlers and, when no locomotive exists yet, creates one at
 * address 3 and starts address detection. Unloading removes those handlers and turns track power
 * off. Address detection reads the decoder's address CVs on the main track, then on the
 * programming track, and then hands over to decoder detection. Decoder detection rebuilds
 * TemporaryCar, identifies the decoder and fills in names from product data. Speed, direction and
 * function buttons read and write that shared TemporaryCar, while the voltage and power texts
 * mirror command station events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using PriteDor.Controls;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using PriteDor.Views;
using PriteDor.Views.CV;
using PriteDor.Views.Throttle;
using Xamarin.Forms;
using ISusi = PriteDor.Interfaces.CommandStation.ISusi;
using ZendalixIntelliDrive = BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive;
using DrateViaDecoderXP5_1 = BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1;
using SolderaFunctionDecoder56124 = BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124;

namespace PriteDor.ViewModels.Throttle
{
    /// <summary>
    /// Most members cast CurrentObject to a specific interface or to DrateViaProgrammer at the
    /// point of use, so which features work depends on which of those types the passed object
    /// implements.
    /// </summary>
    public class ThrottleLocomotiveViewModel : BaseViewModel
    {
        #region [Properties]

        /// <summary>
        /// Set only in the constructor; every command and property talks to the hardware through
        /// this object.
        /// </summary>
        public object CurrentObject { get; private set; }

        #endregion

        #region [Constructor]

        /// <summary>
        /// Backing text for CarAddress. It starts at "3", the same address used for the default
        /// locomotive created on first load. Several paths write this field directly and raise the
        /// change themselves, which bypasses the setter's car-replacement logic.
        /// </summary>
        private string carAddress = "3";

        /// <summary>
        /// Hooks the command station events only when CurrentObject is an ICommandStation, then
        /// builds every command the view binds to.
        /// </summary>
        public ThrottleLocomotiveViewModel(object currentObject)
        {
            this.CurrentObject = currentObject;

            if (this.CurrentObject is ICommandStation)
            {
                (this.CurrentObject as ICommandStation).PowerModeChanged +=
                    (sender, e) =>
                    {
                        // TrackPowerState and VoltageText are both computed on read, so raising
                        // their names makes bound views fetch fresh values after a power-mode
                        // change.
                        this.OnPropertyChanged(
                            nameof(this.TrackPowerState));
                        this.OnPropertyChanged(nameof(this.VoltageText));
                    };

                (this.CurrentObject as ICommandStation).TrackPowerStateChanged += (sender, e) =>
                {
                    // Both readings are scaled down before storing. VoltageText is raised
                    // explicitly afterwards because it is derived from both fields.
                    this.SetProperty(ref this.voltage, e.Voltage / 100);
                    this.SetProperty(ref this.current, e.Current / 1000);
                    this.OnPropertyChanged(nameof(this.VoltageText));
                };
            }

            this.Title = Translation.GetTranslation("title.throttleDigitalLoco");

            // The detection commands are also executed from code (the load timer, the retry dialog
            // and the end of address detection), not only from the view.
            this.EditCurrentCarDecoderCommand = new Command(this.ExecuteEditCurrentCarDecoderCommand);
            this.DetectLocoAddressCommand = new Command(this.OnDetectLocoAddressCommand);
            this.DetectLocoDecoderCommand = new Command(this.OnDetectLocoDecoderCommand);
            this.ToogleTrackPowerState = new Command(this.ExecuteToogleTrackPowerState);

            this.SpeedStopCommand = new Command(this.OnSpeedStopCommand);
            this.ToggleDirectionCommand = new Command(this.OnToggleDirectionCommand);

            this.ToggleTesterNem651StateCommand = new Command(this.OnToggleTesterNem651StateCommand);
        }

        /// <summary>
        /// When the App replaces TemporaryCar, the RealSpeed handler is attached to the new car.
        /// Removing before adding keeps at most one subscription on that car, even if this fires
        /// repeatedly.
        /// </summary>
        private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(App.TemporaryCar)))
            {
                (Xamarin.Forms.Application.Current as App).TemporaryCar.PropertyChanged -=
                    this.TemporaryCar_PropertyChanged;
                (Xamarin.Forms.Application.Current as App).TemporaryCar.PropertyChanged +=
                    this.TemporaryCar_PropertyChanged;
            }
        }

        /// <summary>
        /// Mirrors the car's measured speed into RealSpeed, whose setter also refreshes SpeedText;
        /// every other property name is ignored.
        /// </summary>
        private void TemporaryCar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is iCar && e.PropertyName.Equals(nameof(iCar.RealSpeed)))
            {
                this.RealSpeed = (sender as iCar).RealSpeed;
            }
        }

        #endregion

        #region [IsLoaded]

        /// <summary>
        /// Loading and unloading wire and unwire the App, car and station handlers. The base value
        /// is stored only at the end, so setters gated on IsLoaded still see the old state while
        /// this body runs.
        /// </summary>
        public override bool IsLoaded
        {
            get => base.IsLoaded;

            set
            {
                // The App handler is removed before being added, so loading twice in a row still
                // leaves one subscription.
                if (value)
                {
                    (Xamarin.Forms.Application.Current as App).PropertyChanged -= this.App_PropertyChanged;
                    (Xamarin.Forms.Application.Current as App).PropertyChanged += this.App_PropertyChanged;

                    // Seeds voltage and current from the station's last known readings, so the
                    // text is correct before the first TrackPowerStateChanged event arrives.
                    if (this.CurrentObject is ICurrentStateInformation)
                    {
                        this.voltage = (this.CurrentObject as ICurrentStateInformation).CurrentOutputVoltage;
                        this.current = (this.CurrentObject as ICurrentStateInformation).CurrentOutputCurrent;
                        Device.BeginInvokeOnMainThread(() => { this.OnPropertyChanged(nameof(this.VoltageText)); });
                    }

                    // First entry without a car: a default locomotive at address 3 is created on
                    // the BaseCommandStation's inner station and registered with AddCar, so
                    // Functions has a decoder to read.
                    if ((Xamarin.Forms.Application.Current as App).TemporaryCar == null)
                    {
                        (Xamarin.Forms.Application.Current as App).TemporaryCar = new Locomotive(
                            (this.CurrentObject as BaseCommandStation).CommandStation,
                            "3");
                        (this.CurrentObject as BaseCommandStation).CommandStation.AddCar((Xamarin.Forms.Application.Current as App).TemporaryCar);
                        this.OnPropertyChanged(nameof(this.Functions));

                        // Busy is shown during the 300 ms wait; address detection sets it again
                        // and clears it when it finishes.
                        this.IsBusy = true;

                        // Returning false makes the timer fire only once, and the command is
                        // posted to the main thread.
                        Device.StartTimer(TimeSpan.FromMilliseconds(300),
                            () =>
                            {
                                Device.BeginInvokeOnMainThread(() => { this.DetectLocoAddressCommand.Execute(null); });
                                return false;
                            });
                    }
                    else if (this.CurrentObject is DrateViaProgrammer)
                    {
                        // Taken when a car already exists and the connection is a
                        // DrateViaProgrammer: the view resumes control of that car without
                        // detecting it again, and the address is treated as confirmed.
                        this.CarAddressHasChanged = false;
                        (Xamarin.Forms.Application.Current as App).TemporaryCar.PropertyChanged +=
                            this.TemporaryCar_PropertyChanged;

                        // Written to the field rather than through the CarAddress setter, so
                        // restoring the existing address cannot replace or readdress the car.
                        this.carAddress = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Address
                            .ToString();
                        this.OnPropertyChanged(nameof(this.Functions));
                        this.OnPropertyChanged(nameof(this.CarAddress));
                        this.OnPropertyChanged(nameof(this.CarAddressHasChanged));

                        (this.CurrentObject as DrateViaProgrammer).CommandStation.IsAutoSendLoco = true;
                        (this.CurrentObject as DrateViaProgrammer).TrackPowerState = true;
                        (this.CurrentObject as DrateViaProgrammer).PropertyChanged += this.CommandStation_PropertyChanged;

                        // Re-assigning the current true value pushes it to the tester again and
                        // raises the change notification; a false value is left as it is.
                        if (this.IsTesterNem651Enabled)
                        {
                            this.IsTesterNem651Enabled = true;
                        }

                        (this.CurrentObject as ICommandStation).ShortCircuitOccurred +=
                            this.CommandStation_ShortCircuitOccurred;
                    }
                }
                else
                {
                    (Xamarin.Forms.Application.Current as App).PropertyChanged -= this.App_PropertyChanged;

                    // The car may still be null if loading never created one, hence the check
                    // before detaching.
                    if ((Xamarin.Forms.Application.Current as App).TemporaryCar != null)
                    {
                        (Xamarin.Forms.Application.Current as App).TemporaryCar.PropertyChanged -=
                            this.TemporaryCar_PropertyChanged;
                    }

                    (this.CurrentObject as ICommandStation).TrackPowerState = false;

                    // Undoes the automatic sending and the property forwarding that the load
                    // branch enabled for a DrateViaProgrammer.
                    if (this.CurrentObject is DrateViaProgrammer)
                    {
                        (this.CurrentObject as DrateViaProgrammer).CommandStation.IsAutoSendLoco = false;
                        (this.CurrentObject as DrateViaProgrammer).PropertyChanged -= this.CommandStation_PropertyChanged;
                    }

                    (this.CurrentObject as ICommandStation).ShortCircuitOccurred -=
                        this.CommandStation_ShortCircuitOccurred;
                }

                // Stored last, so the Speed, Direction and CarAddress setters used during this
                // body still see the previous loaded state.
                base.IsLoaded = value;
            }
        }

        #endregion

        #region [VoltageText]

        /// <summary>
        /// Filled from TrackPowerStateChanged or, on load, from ICurrentStateInformation; exposed
        /// read-only through Voltage and Current.
        /// </summary>
        private decimal voltage;
        private decimal current;

        public decimal Voltage
        {
            get => this.voltage;
        }

        public decimal Current
        {
            get => this.current;
        }

        /// <summary>
        /// Readings are shown only outside the Default UI mode, with power on and a positive
        /// voltage. For example, 14.5 and 0.25 give "14.50 V" and "0.250 A" on two lines; otherwise
        /// the translated off label is used.
        /// </summary>
        public string VoltageText
        {
            get
            {
                if (this.HasVoltageText && this.TrackPowerState && this.Voltage > decimal.Zero)
                {
                    return $"{this.Voltage:0.00} V\n{this.Current:0.000} A";
                }
                else
                {
                    return Translation.GetTranslation("label.off");
                }
            }
        }

        /// <summary>
        /// True in every user-interface mode except Default, which hides the readings.
        /// </summary>
        public bool HasVoltageText
        {
            get => (PriteDor.Models.Datastore.ApplicationUserInterfaceMode !=
                    PriteDor.Enums.eUserInterfaceMode.Default);
        }

        /// <summary>
        /// The alert is posted to the main thread because Xamarin.Forms pages must be shown from
        /// there.
        /// </summary>
        private void CommandStation_ShortCircuitOccurred(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.shortCircuitTitle"),
                    Translation.GetTranslation("dialog.shortCircuitMessage"), Translation.GetTranslation("dialog.ok"));
            });
        }

        /// <summary>
        /// Forwards the DrateViaProgrammer's tester flag change so views bound to
        /// IsTesterNem651Enabled refresh; this handler is attached only in the DrateViaProgrammer
        /// load branch.
        /// </summary>
        private void CommandStation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DrateViaProgrammer.IsTesterNem651Enabled))
            {
                this.OnPropertyChanged(nameof(this.IsTesterNem651Enabled));
            }
        }

        #endregion

        #region [DetectLocoAddress]

        public Command DetectLocoAddressCommand { get; private set; }

        /// <summary>
        /// Runs the whole search on a background task. It reads the address CVs on the main track,
        /// then on the programming track, then probes SUSI devices. A found address starts decoder
        /// detection; a SUSI hit switches to the SUSI throttle page; if nothing is found, a retry
        /// dialog is shown.
        /// </summary>
        private void OnDetectLocoAddressCommand()
        {
            Task.Run(async () =>
            {
                this.IsBusy = true;
                // Each cast may yield null; everything except the final dialog requires both a
                // programming track and CV access.
                IProgramingTrack programingTrack = this.CurrentObject as IProgramingTrack;
                ICommandStation commandStation = this.CurrentObject as ICommandStation;
                ISusi susiTrack = this.CurrentObject as ISusi;
                IConfigurationVariable configurationVariable = this.CurrentObject as IConfigurationVariable;

                if (programingTrack != null && configurationVariable != null)
                {
                    // Cancelled by the HUD's cancel button; each loop checks it before every
                    // attempt.
                    CancellationTokenSource cts = new CancellationTokenSource();

                    ShowHudEventArgs hudArgs = new ShowHudEventArgs()
                    {
                        HudType = ShowHudEventArgs.eHudType.Activity,
                        Message = Translation.GetTranslation("process.discoverDecoder"),
                        CanCancel = true
                    };

                    hudArgs.Canceled += (object sender, EventArgs e) => { cts.Cancel(); };
                    Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnShowHud(this, hudArgs); });

                    // Gives the HUD time to appear before the hardware is busy.
                    await Task.Delay(500);

                    // The address stays 0 until a read succeeds. The counter holds the attempt
                    // number of the last loop that ran; both values are checked after the loops.
                    int errorCounter = 0;
                    ushort address = 0;

                    // Try it first with command station
                    if (commandStation != null)
                    {
                        // Main-mode reads need track power, so power is switched on and given 500
                        // ms to settle.
                        commandStation.TrackPowerState = true;

                        await Task.Delay(500);

                        // At most four attempts. Only a DrateViaProgrammerException is retried,
                        // after 300 ms; any other exception leaves the task.
                        while (errorCounter < 4)
                        {
                            errorCounter++;

                            // On cancel the HUD is removed, busy is cleared and the task ends
                            // without showing a dialog.
                            if (cts.IsCancellationRequested)
                            {
                                Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnRemoveHud(this, new EventArgs()); });
                                this.IsBusy = false;

                                return;
                            }

                            try
                            {
                                // CV29 bit value 32 selects long addressing. For example, CV29 =
                                // 38 gives 38 & 32 = 32, so CV17 and CV18 are read; CV29 = 6 gives
                                // 0, so the short address in CV1 is used.
                                if ((await configurationVariable.ReadConfigurationVariableMainMode(0, 0, 0, 29) & 32) >
                                    0)
                                {
                                    byte cv17 = await configurationVariable.ReadConfigurationVariableMainMode(0, 0, 0, 17);
                                    byte cv18 = await configurationVariable.ReadConfigurationVariableMainMode(0, 0, 0, 18);

                                    // The two bytes are combined by iDecoder.ConvertLongAddress
                                    // into one ushort address.
                                    address = iDecoder.ConvertLongAddress(cv17, cv18);
                                }
                                else
                                {
                                    byte cv1 = await configurationVariable.ReadConfigurationVariableMainMode(0, 0, 0, 1);
                                    address = cv1;
                                }

                                // Any completed read ends the loop, even when the address read is
                                // 0, in which case the programming track is tried next.
                                break;
                            }
                            catch (BrilaTor.Models.CommandStations.DrateViaProgrammer
                                       .DrateViaProgrammer.DrateViaProgrammerException)
                            {
                                // The pause lets the programmer recover before the next attempt.
                                await Task.Delay(300);
                            }
                        }
                    }

                    // Address not found in command station mode, we try it with programming track
                    if (address == 0)
                    {
                        // Reached when there is no command station, or the main-track reads failed
                        // or returned 0. The counter is reset so this loop gets its own four
                        // attempts.
                        errorCounter = 0;
                        // Switching to the programming track takes the decoder off the main
                        // output, and 500 ms is allowed for the change.
                        programingTrack.IsProgramingTrackEnabled = true;

                        await Task.Delay(500);

                        while (errorCounter < 4)
                        {
                            errorCounter++;

                            if (cts.IsCancellationRequested)
                            {
                                Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnRemoveHud(this, new EventArgs()); });
                                this.IsBusy = false;
                                return;
                            }

                            try
                            {
                                // Same CV29, CV17/CV18 and CV1 logic as the main-track loop, read
                                // in programming mode, which takes no leading address argument.
                                if ((await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 29) & 32) > 0)
                                {
                                    byte cv17 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 17);
                                    byte cv18 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 18);

                                    address = iDecoder.ConvertLongAddress(cv17, cv18);
                                }
                                else
                                {
                                    byte cv1 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 1);
                                    address = cv1;
                                }

                                break;
                            }
                            catch (BrilaTor.Models.CommandStations.DrateViaProgrammer
                                       .DrateViaProgrammer.DrateViaProgrammerException)
                            {
                                await Task.Delay(300);
                            }
                        }
                    }

                    // Requires a nonzero address and a counter below four. For example, success on
                    // the second attempt leaves the counter at 2 and passes; a value of 4 does not
                    // pass.
                    if (address > 0 && errorCounter < 4)
                    {
                        (Xamarin.Forms.Application.Current as App).TemporaryCar.Id = address.ToString();
                        (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Address = address;

                        // The car is updated at once on this thread; the bound field and its
                        // notification are set on the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.carAddress = address.ToString();
                            this.OnPropertyChanged(nameof(this.CarAddress));
                        });

                        this.IsBusy = false;

                        // Decoder detection follows directly and creates a fresh Locomotive at the
                        // new CarAddress.
                        Device.BeginInvokeOnMainThread(() => { this.DetectLocoDecoderCommand.Execute(null); });
                        return;
                    }

                    // Discover sound decoder
                    if (susiTrack != null)
                    {
                        // The programming track is switched off before SUSI probing starts.
                        programingTrack.IsProgramingTrackEnabled = false;

                        // Search known devices
                        foreach (KeyValuePair<object, string> device in susiTrack.GetSusiAvailableDevices())
                        {
                            // Each SUSI device is tried in turn; a cancel check runs before each
                            // probe.
                            if (cts.IsCancellationRequested)
                            {
                                Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnRemoveHud(this, new EventArgs()); });
                                this.IsBusy = false;
                                return;
                            }

                            bool deviceFound = false;
                            // The device is selected before SUSI is enabled, and 300 ms is allowed
                            // for the port to come up before the test read.
                            susiTrack.SusiSelectedDevice = device;
                            susiTrack.IsSusiEnabled = true;

                            await Task.Delay(300);

                            try
                            {
                                // Test read a CV
                                await susiTrack.SusiConfigurationVariableRead(0, 3);
                                // Reached only if the test read of CV 3 did not throw; any
                                // exception just marks the device as absent.
                                deviceFound = true;
                            }
                            catch (Exception e)
                            {
                            }

                            // SUSI is disabled again after every probe, whether it succeeded or
                            // not.
                            susiTrack.IsSusiEnabled = false;
                            await Task.Delay(300);

                            if (deviceFound)
                            {
                                this.IsBusy = false;

                                // Uses the top page of the navigation stack; if it is not a
                                // MasterPage, nothing is switched and the loop continues with the
                                // next device.
                                MasterPage masterPage =
                                    Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[
                                        Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack
                                            .Count - 1] as MasterPage;
                                if (masterPage != null)
                                {
                                    // The SUSI throttle is reached through the left-menu item
                                    // whose Destination is ThrottleSusiPage, so its menu context
                                    // can be reused for the new page.
                                    foreach (ILeftMenuItem leftMenuItem in masterPage.ViewModel.LeftMenuItems)
                                    {
                                        if (leftMenuItem is LeftMenuItem)
                                        {
                                            if ((leftMenuItem as LeftMenuItem).Destination ==
                                                typeof(ThrottleSusiPage))
                                            {
                                                // Change navigation page
                                                Page page = null;
                                                // The page object is built off the main thread; iOS
                                                // phones get the MasterIosPage variant.
                                                await Task.Run(() =>
                                                {
                                                    if (Device.RuntimePlatform == Device.iOS &&
                                                        Device.Idiom == TargetIdiom.Phone)
                                                    {
                                                        page = new MasterIosPage(new MasterViewModel(this.CurrentObject,
                                                            masterPage.ViewModel.Menu, leftMenuItem as LeftMenuItem));
                                                    }
                                                    else
                                                    {
                                                        page = new MasterPage(new MasterViewModel(this.CurrentObject,
                                                            masterPage.ViewModel.Menu, leftMenuItem as LeftMenuItem));
                                                    }
                                                });

                                                // The stack is captured before the HUD is removed so
                                                // the insert targets the current top page.
                                                IReadOnlyList<Page> navigationStack =
                                                    Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack;
                                                // The HUD is removed, the new page is inserted below
                                                // the current top, and then the top is popped. This
                                                // replaces the page without an extra push animation;
                                                // 100 ms separates each main-thread step.
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                                                });
                                                await Task.Delay(100);
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    Xamarin.Forms.Application.Current.MainPage.Navigation
                                                        .InsertPageBefore(page, navigationStack[navigationStack.Count - 1]);
                                                });
                                                await Task.Delay(100);
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    await Xamarin.Forms.Application.Current.MainPage.Navigation
                                                        .PopAsync();
                                                });
                                                await Task.Delay(100);
                                                // Ends the task after switching, so the no-decoder
                                                // dialog below is skipped.
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached when nothing was found, or when CurrentObject lacks programming-track or
                // CV support. The address is flagged as unconfirmed so the CarAddress setter only
                // readdresses the car.
                this.CarAddressHasChanged = true;

                this.IsBusy = false;
                Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnRemoveHud(this, new EventArgs()); });

                // This token serves only as a signal that the dialog has been answered.
                CancellationTokenSource questionCts = new CancellationTokenSource();

                bool respsone = false;
                // DisplayAlert must run on the main thread; the answer is stored and then the
                // token is cancelled.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    respsone = await Application.Current.MainPage.DisplayAlert(
                        Translation.GetTranslation("dialog.noDecoderFoundTitle"),
                        Translation.GetTranslation("dialog.noDecoderFoundMessage"),
                        Translation.GetTranslation("dialog.retry"),
                        Translation.GetTranslation("dialog.cancel"));

                    questionCts.Cancel();
                });

                await Task.Delay(100);

                // Blocks this background thread until the dialog lambda cancels the token, so the
                // answer is read only after it is set.
                WaitHandle.WaitAny(new[] {questionCts.Token.WaitHandle});

                // Retry queues a fresh run of the whole address search; on cancel the address
                // stays marked as changed.
                if (respsone)
                {
                    // Retry
                    Device.BeginInvokeOnMainThread(() => { this.DetectLocoAddressCommand.Execute(null); });
                }
            });
        }

        #endregion

        #region [DetectLocoDecoder]

        public Command DetectLocoDecoderCommand { get; private set; }

        /// <summary>
        /// Recreates TemporaryCar at the current CarAddress and confirms that a decoder answers on
        /// CV1. It then identifies the decoder, applies model-specific setup, starts RailCom and
        /// fills empty names from product data before enabling normal driving.
        /// </summary>
        private async void OnDetectLocoDecoderCommand()
        {
            await Task.Run(async () =>
            {
                this.IsBusy = true;
                // Cancelled by the HUD's cancel button; each check below that finds it cancelled
                // clears busy and skips everything after it.
                CancellationTokenSource cts = new CancellationTokenSource();

                ShowHudEventArgs showHudEventArgs = new ShowHudEventArgs();
                showHudEventArgs.HudType = ShowHudEventArgs.eHudType.Activity;
                showHudEventArgs.Message = Translation.GetTranslation("process.initializeDecoder");
                showHudEventArgs.CanCancel = true;
                showHudEventArgs.Canceled += (object sender, EventArgs e) => { cts.Cancel(); };
                Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnShowHud(this, showHudEventArgs); });

                await Task.Delay(500);

                bool decoderDetected = false;

                if (cts.IsCancellationRequested)
                {
                    this.IsBusy = false;
                    return;
                }

                IProgramingTrack programingTrack = this.CurrentObject as IProgramingTrack;
                IConfigurationVariable configurationVariable = this.CurrentObject as IConfigurationVariable;
                ICommandStation commandStation = this.CurrentObject as ICommandStation;

                // Only connections with both programming-track and CV access are probed; others
                // end with decoderDetected false. The branch casts CurrentObject to
                // DrateViaProgrammer for the new locomotive.
                if (programingTrack != null && configurationVariable != null)
                {
                    (Xamarin.Forms.Application.Current as App).TemporaryCar = new Locomotive(
                        (this.CurrentObject as DrateViaProgrammer).CommandStation,
                        this.CarAddress);
                    (this.CurrentObject as DrateViaProgrammer).CommandStation.AddCar((Xamarin.Forms.Application.Current as App).TemporaryCar);

                    // Read cv 1 to detect if decoder exists
                    byte cv1 = 0;

                    // The new locomotive has been created and registered before any read, so all
                    // detection below works on that fresh car rather than the previous one.
                    try
                    {
                        // Power is switched on only if it is off, and given 500 ms before the
                        // main-mode read.
                        if (!commandStation.TrackPowerState)
                        {
                            commandStation.TrackPowerState = true;

                            await Task.Delay(500);
                        }

                        // A zero CV1 on the main track is treated as a failure below.
                        cv1 = await configurationVariable.ReadConfigurationVariableMainMode(0, 0, 0, 1);

                        // A zero CV1 on the main track is turned into an exception so the same
                        // fallback path reads CV1 on the programming track. An exception from that
                        // fallback read leaves CV1 at zero.
                        if (cv1 == 0)
                        {
                            throw new Exception();
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure on the main track switches to the programming track for a
                        // second CV1 read.
                        programingTrack.IsProgramingTrackEnabled = true;

                        await Task.Delay(500);

                        try
                        {
                            cv1 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 1);
                        }
                        catch (Exception)
                        {
                            cv1 = 0;
                        }
                    }

                    if (cts.IsCancellationRequested)
                    {
                        this.IsBusy = false;
                        return;
                    }

                    // A nonzero CV1 is taken as proof that a decoder is present; otherwise the
                    // branch is skipped and the address is marked unconfirmed.
                    if (cv1 > 0)
                    {
                        // Read decoder informationen from decoder and create decoder object
                        await (Xamarin.Forms.Application.Current as App).TemporaryCar.DetectDecoder(cts);

                        // Three paths follow: a ZendalixIntelliDrive decoder reads its block CVs,
                        // a SolderaFunctionDecoder56124 only needs track power, and every other
                        // decoder gets a connector plug, a power mode and automatic CV reading.
                        if ((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder is
                            ZendalixIntelliDrive uD_Decoder)
                        {
                            // The returned flag is true when the decoder was found in consist
                            // mode, in which case its primary address is recovered from the CVs
                            // just read.
                            bool isDecoderInConsistMode = await uD_Decoder.ReadBlockCvs(cts);
                            if (cts.IsCancellationRequested)
                            {
                                this.IsBusy = false;
                                return;
                            }

                            // Decoder was in consist mode, set address temporary to new address
                            if (isDecoderInConsistMode)
                            {
                                // Values come from the decoder's stored CV copy filled by
                                // ReadBlockCvs, not from new reads; unread values default to 0.
                                byte cv29 = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                    .GetConfigurationVariableStorage(0, 0, 29).Decoder.GetValueOrDefault();
                                ushort address = 0;

                                // Primary address is long address mode
                                if ((cv29 & 32) > 0)
                                {
                                    byte cv17 = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                        .GetConfigurationVariableStorage(0, 0, 17).Decoder.GetValueOrDefault();
                                    byte cv18 = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                        .GetConfigurationVariableStorage(0, 0, 18).Decoder.GetValueOrDefault();
                                    address = BrilaTor.Models.Abstracts.iDecoder.ConvertLongAddress(cv17, cv18);
                                }
                                else
                                {
                                    address = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                        .GetConfigurationVariableStorage(0, 0, 1).Decoder.GetValueOrDefault();
                                }

                                // Only a nonzero address that differs from the current one is
                                // applied. For example, reading 3 while the decoder was addressed
                                // as 3 changes nothing.
                                if (address > 0 && address != (Xamarin.Forms.Application.Current as App)
                                        .TemporaryCar.Decoder.Address)
                                {
                                    (Xamarin.Forms.Application.Current as App).TemporaryCar.Id = address.ToString();
                                    (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Address = address;

                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        this.carAddress = address.ToString();
                                        this.OnPropertyChanged(nameof(this.CarAddress));
                                    });
                                }
                            }

                            (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                .AutomaticReadConfigurationVariable = true;
                        }
                        else if ((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder is
                            SolderaFunctionDecoder56124)
                        {
                            (this.CurrentObject as DrateViaProgrammer).TrackPowerState = true;
                        }
                        else
                        {
                            (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.ConnectorPlug =
                                eConnectorPlug.WE_6MTJ;

                            // A RailCom-capable decoder needs the digital main mode to return
                            // telegrams; other decoders use the digital programming mode.
                            if ((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.IsSupportingRailcom)
                            {
                                (this.CurrentObject as DrateViaProgrammer).CommandStation.PowerMode = (ushort) eCommandStationPowerMode.TrackDigitalMain; // To get telegrams send from decoder in the bidirektional mode we have to uses digital mode
                            }
                            else
                            {
                                (this.CurrentObject as DrateViaProgrammer).CommandStation.PowerMode =
                                    (ushort) BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg;
                            }

                            // Gives the power-mode change 300 ms before automatic CV reading
                            // starts.
                            await Task.Delay(300);

                            // Read decoder
                            (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                .AutomaticReadConfigurationVariable = true;
                        }

                        // RailCom initialisation runs for every detected decoder type, and a
                        // cancel here skips the product data step.
                        await (Xamarin.Forms.Application.Current as App).TemporaryCar.InitRailcom(cts);
                        if (cts.IsCancellationRequested)
                        {
                            this.IsBusy = false;
                            return;
                        }

                        // Read locomotive names from product database
                        if (!string.IsNullOrEmpty((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                            .SolderaArticleNumber))
                        {
                            // The lookup is run synchronously on this background task, keyed by
                            // the decoder's article number; a null result skips all naming.
                            SolderaProductInformation productInformation =
                                AsyncHelpers.RunSync<SolderaProductInformation>(async () =>
                                {
                                    return await SolderaProductInformation.GetProductInformation(
                                        (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                        .SolderaArticleNumber);
                                });

                            if (productInformation != null)
                            {
                                // Set function names
                                for (byte i = 0;
                                    i < (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Functions
                                        .Count;
                                    i++)
                                {
                                    // A failure on one function is skipped so the others can still
                                    // be named.
                                    try
                                    {
                                        bool isEmpty = false;

                                        if ((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                                .Functions[i]
                                                .Name == null)
                                        {
                                            isEmpty = true;
                                        }
                                        else if ((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                            .Functions[i].Name.IsEmpty)
                                        {
                                            isEmpty = true;
                                        }

                                        // Only functions without a name are filled. The key "F"
                                        // plus the function number must exist and its RailCom icon
                                        // must match: for example, function 5 is filled from "F5"
                                        // only if that entry's icon equals the decoder's icon for
                                        // function 5.
                                        if (isEmpty)
                                        {
                                            if (productInformation.Functionkeys != null &&
                                                productInformation.Functionkeys.ContainsKey(string.Format($"F{ (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Functions[i].Number}")) &&
                                                productInformation.Functionkeys[
                                                        string.Format($"F{ (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Functions[i].Number}")]
                                                    .IconRailcom == (byte) (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Functions[i]
                                                    .RailcomIcon
                                                )
                                            {
                                                // A product entry with a null name still clears the
                                                // function name to an empty translation, so the
                                                // function is not left null.
                                                if (productInformation.Functionkeys[string.Format($"F{ (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Functions[i].Number}")]
                                                        .Name == null)
                                                {
                                                    (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                                        .Functions[i].Name = new TranslationDictionary(String.Empty);
                                                }
                                                else
                                                {
                                                    (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                                        .Functions[i].Name =
                                                        productInformation
                                                            .Functionkeys[
                                                                string.Format($"F{(Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Functions[i].Number}")]
                                                            .Name;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        continue;
                                    }
                                }

                                // Sounds
                                if (productInformation.IsSound &&
                                    (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder is
                                        ISoundDecoder soundDecoder)
                                {
                                    // Sound slots 1 to 32 are checked against keys "S1" to "S32";
                                    // only slots that exist and have empty names are filled.
                                    for (byte i = 1; i < 33; i++)
                                    {
                                        if (productInformation.Soundslots != null &&
                                            productInformation.Soundslots.ContainsKey(string.Format($"S{i}")))
                                        {
                                            try
                                            {
                                                iSoundSlot soundSlot = soundDecoder.GetSoundslot(i);
                                                if (soundSlot != null && soundSlot.Name.IsEmpty)
                                                {
                                                    soundSlot.Name = productInformation.Soundslots[string.Format($"S{i}")];
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                }

                                // Set connector names
                                for (byte i = 0;
                                    i < (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                                        .Connectors.Count;
                                    i++)
                                {
                                    // Connectors with a physical name are matched to the first
                                    // auxiliary of the same name, whose description becomes the
                                    // connector name.
                                    if ((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Connectors[i]
                                            .NamePhysical !=
                                        eConnectorPhysical.None)
                                    {
                                        foreach (Auxiliary auxiliary in productInformation.Auxiliaries)
                                        {
                                            if (auxiliary.Name == (Xamarin.Forms.Application.Current as App)
                                                .TemporaryCar.Decoder
                                                .Connectors[i].NamePhysical)
                                            {
                                                (Xamarin.Forms.Application.Current as App).TemporaryCar
                                                    .Decoder.Connectors[i]
                                                    .Name = auxiliary.Description;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Waits 2 seconds before power-on and automatic sending are enabled for
                        // normal driving.
                        await Task.Delay(2000);
                        // Turn on the track power
                        (this.CurrentObject as DrateViaProgrammer).TrackPowerState = true;

                        (this.CurrentObject as DrateViaProgrammer).CommandStation.IsAutoSendLoco = true;
                        await Task.Delay(500);

                        decoderDetected = true;
                    }
                }

                // On success the current throttle speed and direction are sent to the new car, the
                // address counts as confirmed, and the cached function buttons are dropped so they
                // rebuild from the new decoder.
                if (decoderDetected)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ((Locomotive) (Xamarin.Forms.Application.Current as App).TemporaryCar).Speed =
                            new Speed(this.Speed, this.Direction);

                        this.CarAddressHasChanged = false;
                        this.OnPropertyChanged(nameof(this.CarName));
                        this.OnPropertyChanged(nameof(this.HasCarName));
                        this.functions = null;
                        this.OnPropertyChanged(nameof(this.Functions));
                        this.OnPropertyChanged(nameof(this.CarAddressHasChanged));
                    });
                }
                else
                {
                    // Marks the address unconfirmed, so a later CarAddress edit only readdresses
                    // the car.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.CarAddressHasChanged = true;
                    });
                }

                await Task.Delay(500);
                // The HUD removal is posted twice, 100 ms apart, after a 500 ms pause.
                Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnRemoveHud(this, new EventArgs()); });

                await Task.Delay(100);

                Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnRemoveHud(this, new EventArgs()); });
                this.IsBusy = false;
            });
        }

        #endregion

        #region [CarAddress]

        /// <summary>
        /// Edits apply only while the view is loaded and when the text differs from the car's Id.
        /// With a confirmed address, the car is replaced by a new Locomotive; otherwise the
        /// existing car is readdressed.
        /// </summary>
        public string CarAddress
        {
            get => this.carAddress;

            set
            {
                if (this.IsLoaded)
                {
                    this.SetProperty(ref this.carAddress, value);

                    // Comparison is by text, so "03" differs from an Id of "3" and is handled as a
                    // change.
                    if (!this.CarAddress.Equals((Xamarin.Forms.Application.Current as App).TemporaryCar.Id))
                    {
                        // Confirmed address: a new Locomotive replaces the car. Text that does not
                        // parse as a ushort, such as "abc" or "70000", falls back to address 3.
                        if (!this.CarAddressHasChanged)
                        {
                            ushort address = 3;
                            if (ushort.TryParse(this.CarAddress, out address))
                            {
                                (Xamarin.Forms.Application.Current as App).TemporaryCar =
                                    new Locomotive((this.CurrentObject as DrateViaProgrammer).CommandStation,
                                        address.ToString());
                            }
                            else
                            {
                                (Xamarin.Forms.Application.Current as App).TemporaryCar =
                                    new Locomotive((this.CurrentObject as DrateViaProgrammer).CommandStation,
                                        "3");
                            }

                            // The cached function buttons are dropped so the next read of
                            // Functions rebuilds them from the new car's decoder.
                            this.CarAddressHasChanged = false;
                            this.OnPropertyChanged(nameof(this.CarName));
                            this.OnPropertyChanged(nameof(this.HasCarName));
                            this.functions = null;
                            this.OnPropertyChanged(nameof(this.Functions));
                            this.OnPropertyChanged(nameof(this.CarAddressHasChanged));

                            return;
                        }


                        // Unconfirmed address: the existing car keeps its decoder and only its Id
                        // and decoder address change, again falling back to 3 on unparsable text.
                        ushort secondAddress = 3;
                        if (ushort.TryParse(this.CarAddress, out secondAddress))
                        {
                            (Xamarin.Forms.Application.Current as App).TemporaryCar.Id = secondAddress.ToString();
                            (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Address = secondAddress;
                        }
                        else
                        {
                            (Xamarin.Forms.Application.Current as App).TemporaryCar.Id = "3";
                            (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Address = 3;
                        }
                    }
                }
            }
        }

        private bool carAddressHasChanged;

        /// <summary>
        /// False once an address has been confirmed by loading or detection; true after a failed
        /// search, which switches the CarAddress setter to readdressing.
        /// </summary>
        public bool CarAddressHasChanged
        {
            get => this.carAddressHasChanged;
            set => this.SetProperty(ref this.carAddressHasChanged, value);
        }

        /// <summary>
        /// Reads the name from the shared car each time; it is empty when no car exists.
        /// </summary>
        public string CarName
        {
            get
            {
                if ((Xamarin.Forms.Application.Current as App).TemporaryCar != null)
                {
                    return (Xamarin.Forms.Application.Current as App).TemporaryCar.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public bool HasCarName
        {
            get => !string.IsNullOrEmpty(this.CarName);
        }

        #endregion

        #region [ToogleTrackPowerState]

        public Command ToogleTrackPowerState { get; private set; }

        /// <summary>
        /// Flips the station's track power. Switching it off also switches off the tester output
        /// through IsTesterNem651Enabled.
        /// </summary>
        private void ExecuteToogleTrackPowerState()
        {
            if ((this.CurrentObject as ICommandStation).TrackPowerState)
            {
                (this.CurrentObject as ICommandStation).TrackPowerState = false;
                this.IsTesterNem651Enabled = false;
            }
            else
            {
                (this.CurrentObject as ICommandStation).TrackPowerState = true;
            }
        }

        #endregion

        #region [EditCurrentCarDecoder]

        public Command EditCurrentCarDecoderCommand { get; private set; }

        /// <summary>
        /// Opens the decoder editor for the current car on a background task. It first detects an
        /// unknown decoder, and a DrateViaDecoderXP5_1 with old firmware is offered an update
        /// instead of the editor.
        /// </summary>
        private void ExecuteEditCurrentCarDecoderCommand()
        {
            Task.Run(async () =>
            {
                if ((Xamarin.Forms.Application.Current as App).TemporaryCar != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs()
                        {
                            HudType = ShowHudEventArgs.eHudType.Activity,
                            Message = Translation.GetTranslation("process.loading")
                        });
                    });

                    // Lets the loading HUD appear before the decoder work starts.
                    await Task.Delay(150);

                    // Detect decoder when not detected before
                    if ((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder is UnknowDecoder)
                    {
                        // Read decoder informationen
                        await (Xamarin.Forms.Application.Current as App).TemporaryCar.DetectDecoder();
                    }

                    // The editor works on the loaded copy, while the flags below are set on the
                    // car's own decoder: CVs are always read automatically, and written only when
                    // the direct-write setting is on.
                    BaseDecoder decoder = BaseDecoder.Load((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder);

                    (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.AutomaticReadConfigurationVariable =
                        true;
                    (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder
                            .AutomaticWriteConfigurationVariable =
                        PriteDor.Models.Datastore.IsWriteCvDirectEnabled;

                    // Check for update for DrateViaDecoder XP5.1
                    if ((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder is DrateViaDecoderXP5_1 drateViaDecoderXp5_1)
                    {
                        if (new Version(drateViaDecoderXp5_1.FirmwareVersionString) < new Version(1, 1, 14, 0))
                        {
                            CancellationTokenSource dialogCts = new CancellationTokenSource();
                            bool installUpdate = false;

                            string versionReleaseNotes = String.Empty;
                            // Release notes are appended to the dialog text only when a translated
                            // text exists.
                            SoftwareVersion currentSoftwareVersion =
                                await SoftwareVersion.GetSoftwareVersion(drateViaDecoderXp5_1.Model.FirmwareId);
                            if (currentSoftwareVersion != null && currentSoftwareVersion.ReleaseNotes != null &&
                                !String.IsNullOrEmpty(currentSoftwareVersion.ReleaseNotes.Translation))
                            {
                                versionReleaseNotes = "\n\n" + currentSoftwareVersion.ReleaseNotes.Translation;
                            }

                            // The HUD is removed before the dialog, and the token is cancelled
                            // once the user answers.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs()); // Hide progress dialog
                                await Task.Delay(100);
                                installUpdate = await Application.Current.MainPage.DisplayAlert(
                                    Translation.GetTranslation("dialog.firmwareUpdateRequiredTitle"),
                                    Translation.GetTranslation("dialog.firmwareUpdateRequired2Message") +
                                    versionReleaseNotes,
                                    Translation.GetTranslation("dialog.install"),
                                    Translation.GetTranslation("dialog.cancel"));
                                dialogCts.Cancel();
                            });
                            // Blocks this background thread until the answer is stored.
                            WaitHandle.WaitAny(new[] {dialogCts.Token.WaitHandle});

                            if (installUpdate)
                            {
                                ProgressStateInfo state = new ProgressStateInfo()
                                {
                                    Message = Translation.GetTranslation("progress.initialize")
                                };

                                ShowHudEventArgs hudEventArgs = new ShowHudEventArgs()
                                {
                                    HudType = ShowHudEventArgs.eHudType.Activity,
                                    Message = Translation.GetTranslation("process.initialize"),
                                    CanCancel = false
                                };

                                // Progress updates are copied onto the HUD's arguments on the main
                                // thread so the shown progress bar follows the update.
                                state.PropertyChanged += (object sender1, PropertyChangedEventArgs e1) =>
                                {
                                    // Change property for currently shown progressbar
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        hudEventArgs.Message = state.Message;
                                        hudEventArgs.Progress = state.Progress;
                                    });
                                };

                                // The HUD is removed when the update reports Finish.
                                state.Finish += (object sender1, EventArgs e1) =>
                                {
                                    // Hide progress dialog
                                    BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                                };

                                Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnShowHud(this, hudEventArgs); });

                                await drateViaDecoderXp5_1.UpdateFirmware(state);
                            }

                            // The editor is not opened after the update prompt, whatever the
                            // answer.
                            return;
                        }
                    }

                    Page page = null;

                    // The Default user-interface mode gets the basic configuration page; every
                    // other mode gets the full MainPage editor.
                    if (PriteDor.Models.Datastore.ApplicationUserInterfaceMode ==
                        PriteDor.Enums.eUserInterfaceMode.Default)
                    {
                        page = new BasicConfigurationPage(decoder);
                    }
                    else
                    {
                        page = new MainPage(decoder);
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // With no modal page open the editor is pushed normally; otherwise it is
                        // pushed modally inside its own NavigationPage.
                        if (Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.Count == 0)
                        {
                            await (Xamarin.Forms.Application.Current as App).MainPage.Navigation.PushAsync(page);
                        }
                        else
                        {
                            await (Xamarin.Forms.Application.Current as App).MainPage.Navigation.PushModalAsync(
                                new NavigationPage(page));
                        }
                    });
                }
            });
        }

        #endregion

        #region [Car Control]

        public string StopIcon
        {
            get => MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av,
                "stop");
        }

        public Command SpeedStopCommand { get; private set; }

        /// <summary>
        /// The first press sets speed 0 and keeps the direction; a press while the speed is already
        /// 0 also sends direction Any.
        /// </summary>
        private void OnSpeedStopCommand()
        {
            if (this.speed == 0)
            {
                // The Speed setter is bypassed here, so the change notifications are raised
                // directly.
                this.speed = 0;
                if ((Xamarin.Forms.Application.Current as App).TemporaryCar is Locomotive)
                {
                    ((Xamarin.Forms.Application.Current as App).TemporaryCar as Locomotive).Speed =
                        new Speed(0, eDirections.Any);
                }

                this.OnPropertyChanged(nameof(this.Speed));
                this.OnPropertyChanged(nameof(this.SpeedProgress));
                this.OnPropertyChanged(nameof(this.SpeedText));

                return;
            }

            // A null field is not equal to 0, so a first press before any speed was read takes
            // this path.
            this.Speed = 0;
        }

        /// <summary>
        /// Null means not yet read; the getter then fills it from the car.
        /// </summary>
        private byte? speed;

        public byte Speed
        {
            get
            {
                // Lazily seeds the value from the car's current speed step on the first read.
                if (!this.speed.HasValue && (Xamarin.Forms.Application.Current as App).TemporaryCar != null)
                {
                    this.speed =
                        ((Xamarin.Forms.Application.Current as App).TemporaryCar as Locomotive).Speed
                        .Step;
                }

                return this.speed.GetValueOrDefault();
            }

            set
            {
                // The car and the field change only while loaded; the notifications below are
                // raised either way, so the view re-reads the stored value.
                if (this.IsLoaded)
                {
                    if ((Xamarin.Forms.Application.Current as App).TemporaryCar != null)
                    {
                        ((Xamarin.Forms.Application.Current as App).TemporaryCar as Locomotive).Speed = new Speed(value,
                            this.Direction);
                    }

                    this.SetProperty(ref this.speed, value);
                }

                this.OnPropertyChanged(nameof(this.Speed));
                this.OnPropertyChanged(nameof(this.SpeedProgress));
                this.OnPropertyChanged(nameof(this.SpeedText));
            }
        }

        /// <summary>
        /// Upper bound of the speed slider, used to scale SpeedProgress.
        /// </summary>
        public int SpeedMaximum
        {
            get => 126;
        }

        public double SpeedProgress
        {
            // Fraction of full speed for the progress bar: step 63 gives 63 / 126 = 0.5.
            get => (double) this.Speed / this.SpeedMaximum;
        }

        public bool HasSpeed
        {
            // Speed controls only apply when the shared car is a Locomotive.
            get => (Xamarin.Forms.Application.Current as App).TemporaryCar is Locomotive;
        }

        public string SpeedText
        {
            get
            {
                StringBuilder builder = new StringBuilder();

                // Step 40 with a measured 25 km/h gives "FS 40" and "25 km/h" on two lines; the
                // second line is omitted when no measured speed exists.
                builder.Append($"FS " + this.Speed);

                if (this.RealSpeed.HasValue)
                {
                    builder.Append(Environment.NewLine);
                    builder.Append(this.RealSpeed.Value + " km/h");
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Measured speed copied from the car by TemporaryCar_PropertyChanged; the setter also
        /// refreshes SpeedText.
        /// </summary>
        public ushort? RealSpeed
        {
            get => this.realSpeed;

            set
            {
                this.SetProperty(ref this.realSpeed, value);
                this.OnPropertyChanged(nameof(this.SpeedText));
            }
        }

        private ushort? realSpeed;

        /// <summary>
        /// Null means not yet read; the getter then fills it from the car.
        /// </summary>
        private eDirections? direction;

        public eDirections Direction
        {
            get
            {
                // Lazily seeds the direction from the car's current speed on the first read.
                if (!this.direction.HasValue && (Xamarin.Forms.Application.Current as App).TemporaryCar != null)
                {
                    this.direction =
                        ((Xamarin.Forms.Application.Current as App).TemporaryCar as Locomotive).Speed
                        .Direction;
                }

                return this.direction.GetValueOrDefault();
            }

            set
            {
                // Sends the new direction with the current speed step only while loaded and only
                // to a Locomotive; the icon notifications are raised either way.
                if (this.IsLoaded)
                {
                    if ((Xamarin.Forms.Application.Current as App).TemporaryCar is Locomotive)
                    {
                        ((Xamarin.Forms.Application.Current as App).TemporaryCar as Locomotive).Speed = new Speed(
                            this.Speed,
                            value);
                    }

                    this.SetProperty(ref this.direction, value);
                }

                this.OnPropertyChanged(nameof(this.DirectionLight));
                this.OnPropertyChanged(nameof(this.DirectionDark));
            }
        }

        /// <summary>
        /// Any direction other than Forward, including Any, shows the right chevron; Forward shows
        /// the left chevron.
        /// </summary>
        public string DirectionLight
        {
            get
            {
                if (this.Direction != eDirections.Forward)
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(
                        MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_right");
                }
                else
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(
                        MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_left");
                }
            }
        }

        /// <summary>
        /// Same choice as DirectionLight, using the black icon variant.
        /// </summary>
        public string DirectionDark
        {
            get
            {
                if (this.Direction != eDirections.Forward)
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(
                        MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_right",
                        eIconColor.black);
                }
                else
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(
                        MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_left",
                        eIconColor.black);
                }
            }
        }

        public ICommand ToggleDirectionCommand { get; private set; }

        /// <summary>
        /// When the stored setting is "true", the locomotive is first stopped in its current
        /// direction and then stopped with direction Any, 200 ms apart, before the direction flips.
        /// </summary>
        private async void OnToggleDirectionCommand()
        {
            if ((await KeyValue.GetKey("commandStation.stopBeforeDirectionChanging")).Value.Equals("true"))
            {
                // Stop before change direction
                if ((Xamarin.Forms.Application.Current as App).TemporaryCar is Locomotive locomotive)
                {
                    locomotive.Speed = new Speed(0, this.Direction);
                    await Task.Delay(200);
                    locomotive.Speed = new Speed(0, eDirections.Any);
                    await Task.Delay(200);
                }
            }

            // Forward becomes Backward; Backward and Any both become Forward.
            this.Direction = this.Direction == eDirections.Forward ? eDirections.Backward : eDirections.Forward;
        }

        /// <summary>
        /// Reads the station's state on each access, and false when CurrentObject is not a command
        /// station.
        /// </summary>
        public bool TrackPowerState
        {
            get
            {
                if (this.CurrentObject is ICommandStation)
                {
                    return (this.CurrentObject as ICommandStation).TrackPowerState;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Built once per decoder and cached until a caller sets the field back to null. Shift-mode
        /// functions are never shown.
        /// </summary>
        public FunctionButtonControl[] Functions
        {
            get
            {
                if (this.functions == null)
                {
                    List<FunctionButtonControl> functionButtonControls = new List<FunctionButtonControl>();
                    ObservableCollection<BrilaTor.Models.Decoders.Function> decoderFunctions =
                        (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Functions;

                    for (int i = 0; i < decoderFunctions.Count; i++)
                    {
                        if (decoderFunctions[i].RailcomIcon == eFunctionIcon.ShiftMode)
                        {
                            continue;
                        }

                        // Don't show f33 if railcom information is not available
                        if (decoderFunctions[i].Number > 32 &&
                            decoderFunctions[i].RailcomIcon == eFunctionIcon.NoText)
                        {
                            continue;
                        }

                        // Function 33 with the NoText icon is skipped, but function 33 with
                        // another icon, or function 5 with NoText, gets a button.
                        functionButtonControls.Add(new FunctionButtonControl(decoderFunctions[i]));
                    }

                    this.functions = functionButtonControls.ToArray();
                }

                return this.functions;
            }
        }

        private FunctionButtonControl[] functions;

        #endregion

        #region [Toolbar Properties]

        /// <summary>
        /// Set from outside this class within the assembly; nothing here reads them.
        /// </summary>
        public bool WithToolbarRefresh { get; internal set; }
        public bool WithToolbarEdit { get; internal set; }

        #endregion

        #region [DrateViaProgrammer Properties]

        /// <summary>
        /// Once set, later enables skip the confirmation dialog; it is set after any toggle,
        /// including one that turns the output off.
        /// </summary>
        private bool isToggleTesterNem651StateDialogShown;

        public Command ToggleTesterNem651StateCommand { get; set; }

        /// <summary>
        /// Enabling asks for confirmation only the first time; a No answer leaves the state
        /// unchanged and does not set the flag.
        /// </summary>
        private void OnToggleTesterNem651StateCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!this.IsTesterNem651Enabled && !this.isToggleTesterNem651StateDialogShown)
                {
                    bool response = await Application.Current.MainPage.DisplayAlert(
                        Translation.GetTranslation("dialog.enableNem651PowerTitle"),
                        Translation.GetTranslation("dialog.enableNem651PowerMessage"),
                        Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no"));

                    if (!response)
                    {
                        return;
                    }
                }

                this.isToggleTesterNem651StateDialogShown = true;
                this.IsTesterNem651Enabled = !this.IsTesterNem651Enabled;
            });
        }

        /// <summary>
        /// False when CurrentObject is not an ITester; otherwise the tester's own flag is read each
        /// time.
        /// </summary>
        public bool IsTesterNem651Enabled
        {
            get
            {
                return this.CurrentObject is ITester && (this.CurrentObject as ITester).IsTesterNem651Enabled;
            }
            set
            {
                // Writes only to an ITester, but always raises the change notification so views
                // re-read the real state.
                if (this.CurrentObject is ITester) (this.CurrentObject as ITester).IsTesterNem651Enabled = value;

                this.OnPropertyChanged(nameof(this.IsTesterNem651Enabled));
            }
        }

        /// <summary>
        /// True only when CurrentObject is an ITester that reports NEM 651 tester hardware.
        /// </summary>
        public bool HasTesterNem651
        {
            get => this.CurrentObject is ITester && (this.CurrentObject as ITester).HasTesterNem651;
        }

        #endregion
    }
}
