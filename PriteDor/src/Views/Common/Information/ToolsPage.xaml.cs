/*
 * Backs a tools page with two-way calculators and two command flows. The nested view model keeps
 * three groups of linked values: a long address and its two CVs, a manufacturer id and its
 * looked-up name, and a date and four CVs. Writing any member of a group recomputes the others and
 * raises change notifications for the whole group. Writes are stored only while IsLoaded is true,
 * which the page sets in OnAppearing and clears in OnDisappearing. The commands run on the main
 * thread: one warns and opens a firmware update page, the other guides a connection, reads decoder
 * data, runs a cancellable calibration under a progress HUD and offers to send the collected
 * feedback.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Common;
using Xamarin.Forms;

namespace PriteDor.Views.Common.Information
{
    /// <summary>
    /// ToolsPage.
    /// </summary>
    public partial class ToolsPage : ContentPage
    {
        #region method(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolsPage"/>
        /// </summary>
        public ToolsPage()
        {
            // The view model becomes the binding context before the XAML is loaded, so the
            // bindings created by InitializeComponent resolve against it at once; because the page
            // has not yet set IsLoaded to true, any value a control pushes back during that load
            // is not stored.
            this.BindingContext = this.ViewModel = new ToolsViewModel();
            this.InitializeComponent();
        }

        /// <summary>
        /// OnAppearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Opening the gate after base.OnAppearing lets the calculator setters start storing
            // user input; until this point they only raise notifications.
            this.ViewModel.IsLoaded = true;
        }

        /// <summary>
        /// OnDisappearing.
        /// </summary>
        protected override void OnDisappearing()
        {
            // Closing the gate before the base call means values that controls write while the
            // page goes away are ignored instead of recomputing the linked CVs.
            this.ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }

        #endregion method(s)

        #region property

        /// <summary>
        /// Gets the ViewModel.
        /// </summary>
        public ToolsViewModel ViewModel { get; }

        #endregion property

        #region class(es)

        /// <summary>
        /// ToolsViewModel.
        /// </summary>
        public class ToolsViewModel : BaseViewModel
        {
            #region field(s)

            /// <summary>
            /// Start values of the address calculator; the constructor does not recompute the CVs
            /// from the address, so these three are shown as given until one of the setters runs.
            /// </summary>
            private int longAddressCalculatorAddress = 151;
            private int longAddressCalculatorCV17 = 192;
            private int longAddressCalculatorCV18 = 151;

            /// <summary>
            /// Id looked up in the constructor to fill manufacturerName; the name stays empty if
            /// that lookup throws.
            /// </summary>
            private int manufacturerId = 162;
            private string manufacturerName = string.Empty;

            /// <summary>
            /// The four CV fields are overwritten in the constructor from the current date; 128
            /// remains only if that conversion throws.
            /// </summary>
            private int productionDateCV269 = 128;
            private int productionDateCV270 = 128;
            private int productionDateCV271 = 128;
            private int productionDateCV272 = 128;
            private DateTime productionDateValue = DateTime.Now;
            /// <summary>
            /// Bounds exposed read-only through ProductionDateMinimum and ProductionDateMaximum;
            /// nothing in this class clamps ProductionDateValue to them.
            /// </summary>
            private DateTime productionDateMinimum = new DateTime(2000, 01, 01);
            private DateTime productionDateMaximum = new DateTime(2900, 12, 31);

            #endregion field(s)

            #region constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="ToolsViewModel"/>
            /// </summary>
            public ToolsViewModel()
            {
                this.Title = Translation.GetTranslation("title.tools");

                // Commands are created in the constructor so the getter-only properties hold them
                // before InitializeComponent binds to them.
                this.UpdateFirmwareCommand = new Command(this.OnUpdateFirmwareCommand);
                this.Xp5_1MfxCalibrationCommand = new Command(this.OnXp5_1MfxCalibrationCommand);

                // The asynchronous lookup is run to completion here so the name is ready before
                // the first binding reads it; a missing entry shows "-", and any exception leaves
                // the name empty.
                try
                {
                    var item = AsyncHelpers.RunSync(async () => await NmraManufacturer.GetNmraManufacturer(this.ManufacturerId));
                    this.ManufacturerName = item == null ? "-" : string.Format("{0}, {1}", item.Name, item.Country);
                }
                catch (Exception)
                {
                }

                try
                {
                    // Fields are written directly rather than through the CV properties, whose
                    // setters would drop the value while IsLoaded is unset and would also
                    // recompute the date.
                    var cvs = RailCom.ProductionDateConverter(this.ProductionDateValue);
                    this.productionDateCV269 = cvs[0];
                    this.productionDateCV270 = cvs[1];
                    this.productionDateCV271 = cvs[2];
                    this.productionDateCV272 = cvs[3];
                }
                catch (Exception)
                {
                }
            }

            #endregion constructor

            #region property

            /// <summary>
            /// Gets or sets the LongAddressCalculatorAddress.
            /// </summary>
            public int LongAddressCalculatorAddress
            {
                get { return this.longAddressCalculatorAddress; }
                set
                {
                    // While not loaded the new value is dropped, but the notifications below still
                    // fire, so the bound control returns to the stored address.
                    if (this.IsLoaded)
                    {
                        this.longAddressCalculatorAddress = value;

                        // The cast to ushort wraps values outside 0 to 65535, e.g. 65537 becomes 1
                        // and -1 becomes 65535, while the address field keeps the uncast number.
                        var cvs = iDecoder.ConvertLongAddress((ushort)this.LongAddressCalculatorAddress);
                        this.longAddressCalculatorCV17 = cvs.Key;
                        this.longAddressCalculatorCV18 = cvs.Value;
                    }

                    // All three names are raised because the address and both CVs may have changed
                    // together, and also after a dropped write.
                    this.OnPropertyChanged(nameof(this.LongAddressCalculatorAddress));
                    this.OnPropertyChanged(nameof(this.LongAddressCalculatorCV17));
                    this.OnPropertyChanged(nameof(this.LongAddressCalculatorCV18));
                }
            }

            /// <summary>
            /// Gets or sets the LongAddressCalculatorCV17.
            /// </summary>
            public int LongAddressCalculatorCV17
            {
                get { return this.longAddressCalculatorCV17; }
                set
                {
                    // The address is rebuilt from both fields, so the other CV's current value is
                    // used; each is cast to byte, which keeps only the low eight bits, e.g. 300
                    // becomes 44 while the field still holds 300.
                    if (this.IsLoaded)
                    {
                        this.longAddressCalculatorCV17 = value;
                        this.longAddressCalculatorAddress = iDecoder.ConvertLongAddress((byte)this.LongAddressCalculatorCV17, (byte)this.LongAddressCalculatorCV18);
                    }

                    this.OnPropertyChanged(nameof(this.LongAddressCalculatorAddress));
                    this.OnPropertyChanged(nameof(this.LongAddressCalculatorCV17));
                    this.OnPropertyChanged(nameof(this.LongAddressCalculatorCV18));
                }
            }

            /// <summary>
            /// Gets or sets the LongAddressCalculatorCV18.
            /// </summary>
            public int LongAddressCalculatorCV18
            {
                get { return this.longAddressCalculatorCV18; }
                set
                {
                    // Same rule as the CV17 setter, with this CV as the changed value and CV17
                    // read from its field.
                    if (this.IsLoaded)
                    {
                        this.longAddressCalculatorCV18 = value;
                        this.longAddressCalculatorAddress = iDecoder.ConvertLongAddress((byte)this.LongAddressCalculatorCV17, (byte)this.LongAddressCalculatorCV18);
                    }

                    this.OnPropertyChanged(nameof(this.LongAddressCalculatorAddress));
                    this.OnPropertyChanged(nameof(this.LongAddressCalculatorCV17));
                    this.OnPropertyChanged(nameof(this.LongAddressCalculatorCV18));
                }
            }

            /// <summary>
            /// Gets or sets the ManufacturerId.
            /// </summary>
            public int ManufacturerId
            {
                get { return this.manufacturerId; }
                set
                {
                    // A gated-out write leaves both id and name unchanged; only the id
                    // notification is raised here, because ManufacturerName raises its own change
                    // through SetProperty when the lookup assigns it.
                    if (this.IsLoaded)
                    {
                        this.manufacturerId = value;
                        try
                        {
                            // If the lookup throws, the new id is kept but the name still belongs
                            // to the previous id.
                            var item = AsyncHelpers.RunSync(async () => await NmraManufacturer.GetNmraManufacturer(this.ManufacturerId));
                            this.ManufacturerName = item == null ? "-" : string.Format("{0}, {1}", item.Name, item.Country);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    this.OnPropertyChanged(nameof(this.ManufacturerId));
                }
            }

            /// <summary>
            /// Gets or sets the ManufacturerName.
            /// </summary>
            public string ManufacturerName
            {
                get { return this.manufacturerName; }
                // Not gated by IsLoaded, unlike the other setters, so the constructor and the id
                // setter can assign it at any time.
                set { this.SetProperty(ref this.manufacturerName, value, nameof(this.ManufacturerName)); }
            }

            /// <summary>
            /// Gets or sets the ProductionDateCV269.
            /// </summary>
            public int ProductionDateCV269
            {
                get { return this.productionDateCV269; }
                set
                {
                    // Each CV setter stores its own value and rebuilds the date from all four
                    // fields, each cast to byte so only the low eight bits count.
                    if (this.IsLoaded)
                    {
                        this.productionDateCV269 = value;

                        try
                        {
                            // If the conversion throws, the new CV stays stored while
                            // productionDateValue keeps its previous date, so the CV boxes and the
                            // date can disagree until the next successful conversion.
                            this.productionDateValue = RailCom.ProductionDateConverter((byte)this.ProductionDateCV269, (byte)this.ProductionDateCV270, (byte)this.ProductionDateCV271, (byte)this.ProductionDateCV272);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // All five names are raised so every CV box and the date control re-read their
                    // values, including after a dropped write.
                    this.OnPropertyChanged(nameof(this.ProductionDateCV269));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV270));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV271));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV272));
                    this.OnPropertyChanged(nameof(this.ProductionDateValue));
                }
            }

            /// <summary>
            /// Gets or sets the ProductionDateCV270.
            /// </summary>
            public int ProductionDateCV270
            {
                get { return this.productionDateCV270; }
                set
                {
                    // Same steps as ProductionDateCV269, with CV270 as the changed value.
                    if (this.IsLoaded)
                    {
                        this.productionDateCV270 = value;

                        try
                        {
                            this.productionDateValue = RailCom.ProductionDateConverter((byte)this.ProductionDateCV269, (byte)this.ProductionDateCV270, (byte)this.ProductionDateCV271, (byte)this.ProductionDateCV272);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    this.OnPropertyChanged(nameof(this.ProductionDateCV269));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV270));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV271));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV272));
                    this.OnPropertyChanged(nameof(this.ProductionDateValue));
                }
            }

            /// <summary>
            /// Gets or sets the ProductionDateCV271.
            /// </summary>
            public int ProductionDateCV271
            {
                get { return this.productionDateCV271; }
                set
                {
                    // Same steps as ProductionDateCV269, with CV271 as the changed value.
                    if (this.IsLoaded)
                    {
                        this.productionDateCV271 = value;

                        try
                        {
                            this.productionDateValue = RailCom.ProductionDateConverter((byte)this.ProductionDateCV269, (byte)this.ProductionDateCV270, (byte)this.ProductionDateCV271, (byte)this.ProductionDateCV272);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    this.OnPropertyChanged(nameof(this.ProductionDateCV269));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV270));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV271));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV272));
                    this.OnPropertyChanged(nameof(this.ProductionDateValue));
                }
            }

            /// <summary>
            /// Gets or sets the ProductionDateCV272.
            /// </summary>
            public int ProductionDateCV272
            {
                get { return this.productionDateCV272; }
                set
                {
                    // Same steps as ProductionDateCV269, with CV272 as the changed value.
                    if (this.IsLoaded)
                    {
                        this.productionDateCV272 = value;

                        try
                        {
                            this.productionDateValue = RailCom.ProductionDateConverter((byte)this.ProductionDateCV269, (byte)this.ProductionDateCV270, (byte)this.ProductionDateCV271, (byte)this.ProductionDateCV272);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    this.OnPropertyChanged(nameof(this.ProductionDateCV269));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV270));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV271));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV272));
                    this.OnPropertyChanged(nameof(this.ProductionDateValue));
                }
            }

            /// <summary>
            /// Gets or sets the ProductionDateValue.
            /// </summary>
            public DateTime ProductionDateValue
            {
                get { return this.productionDateValue; }
                set
                {
                    // The reverse direction: the date is stored, then split by the converter into
                    // four values assigned to the fields in index order 0 to 3.
                    if (this.IsLoaded)
                    {
                        this.productionDateValue = value;

                        try
                        {
                            // On an exception the new date is kept but the four CV fields still
                            // hold the values from the previous date.
                            var cvs = RailCom.ProductionDateConverter(this.ProductionDateValue);
                            this.productionDateCV269 = cvs[0];
                            this.productionDateCV270 = cvs[1];
                            this.productionDateCV271 = cvs[2];
                            this.productionDateCV272 = cvs[3];
                        }
                        catch (Exception)
                        {
                        }
                    }

                    this.OnPropertyChanged(nameof(this.ProductionDateCV269));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV270));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV271));
                    this.OnPropertyChanged(nameof(this.ProductionDateCV272));
                    this.OnPropertyChanged(nameof(this.ProductionDateValue));
                }
            }

            /// <summary>
            /// Gets the ProductionDateMinimum.
            /// </summary>
            public DateTime ProductionDateMinimum
            {
                get { return this.productionDateMinimum; }
            }

            /// <summary>
            /// Gets the ProductionDateMaximum.
            /// </summary>
            public DateTime ProductionDateMaximum
            {
                get { return this.productionDateMaximum; }
            }

            #endregion property

            #region command

            /// <summary>
            /// Gets the UpdateFirmwareCommand.
            /// </summary>
            public ICommand UpdateFirmwareCommand { get; }

            /// <summary>
            /// OnUpdateFirmwareCommand.
            /// </summary>
            private void OnUpdateFirmwareCommand()
            {
                // Both steps run in one main-thread lambda, so the page is pushed only after the
                // user dismisses the warning.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.emergencyUpdateWarnTitle"), Translation.GetTranslation("dialog.emergencyUpdateWarnMessage"), Translation.GetTranslation("dialog.ok"));
                    // The page goes onto the Detail of the topmost modal FlyoutPage; if the modal
                    // stack is empty or its top is not a FlyoutPage, the main page's own
                    // navigation is used. The same lookup recurs wherever this class navigates.
                    await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PushAsync(new FirmwareUpdateDirectPage());
                });
            }

            /// <summary>
            /// Gets the Xp5_1MfxCalibrationCommand.
            /// </summary>
            public ICommand Xp5_1MfxCalibrationCommand { get; }

            /// <summary>
            /// OnXp5_1MfxCalibrationCommand.
            /// </summary>
            private void OnXp5_1MfxCalibrationCommand()
            {
                // The whole flow is one main-thread lambda because it chains several awaited
                // dialogs.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // With two buttons DisplayAlert returns true for the first, so only the next
                    // button continues; cancel ends the flow with nothing changed.
                    var response = await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.xp5_1MfxCalibrationTitle"), Translation.GetTranslation("dialog.xp5_1MfxCalibrationMessage"), Translation.GetTranslation("dialog.next"), Translation.GetTranslation("dialog.cancel"));
                    if (response)
                    {
                        // The translated texts are kept in locals because the action sheet returns
                        // the chosen button text, and the choice is identified by comparing
                        // against these same strings.
                        string responseMfxDecoderNotDetected = Translation.GetTranslation("dialog.xp5_1MfxCalibrationActionMfxDecoderNotDetected");
                        string responseMfxLoginFailed = Translation.GetTranslation("dialog.xp5_1MfxCalibrationActionMfxLoginFailed");
                        string responseMfxFunctionKeyError = Translation.GetTranslation("dialog.xp5_1MfxCalibrationActionMfxFunctionKeyError");
                        string responseMiscellaneous = Translation.GetTranslation("dialog.xp5_1MfxCalibrationActionMiscellaneous");
                        string responseCancel = Translation.GetTranslation("dialog.cancel");

                        string responseDialog = await Application.Current.MainPage.DisplayActionSheet(Translation.GetTranslation("dialog.xp5_1MfxCalibrationActionTitle"), responseCancel, null, responseMfxDecoderNotDetected, responseMfxLoginFailed, responseMfxFunctionKeyError, responseMiscellaneous);
                        // Any returned text other than the cancel label continues, and the
                        // comparisons below decide between the function-key explanation and the
                        // calibration run.
                        if (responseDialog != responseCancel)
                        {
                            // This choice only shows an explanation and never connects to a
                            // programmer.
                            if (responseDialog == responseMfxFunctionKeyError)
                            {
                                await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.xp5_1MfxFunctionKeyErrorTitle"), Translation.GetTranslation("dialog.xp5_1MfxFunctionKeyErrorMessage"), Translation.GetTranslation("dialog.ok"));
                            }
                            else
                            {
                                // The handler is attached before the connect page is pushed, so it
                                // is in place when this view model raises
                                // SmartProgrammerConnected; the entire calibration runs inside it.
                                var vm = new ConnectDrateViaProgrammerViewModel();

                                vm.SmartProgrammerConnected += async (sender, e) =>
                                {
                                    // A failed connect asks the app to remove the HUD and pops
                                    // back to the root page.
                                    var connect = await e.DrateViaProgrammer.Connect();
                                    if (!connect)
                                    {
                                        Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                        Device.BeginInvokeOnMainThread(async () => await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PopToRootAsync());
                                        return;
                                    }

                                    e.DrateViaProgrammer.UseManagedCars = false;

                                    // Without the XMUTI extension no calibration is attempted: the
                                    // command station is restarted, the programmer disconnected,
                                    // and the message is shown after the HUD removal and a 300 ms
                                    // pause.
                                    if (!e.DrateViaProgrammer.CommandStation.AvailableExtensions.Contains(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerExtensions.XMUTI))
                                    {
                                        await e.DrateViaProgrammer.CommandStation.InternalSequence(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSequence.Sequence4_RestartOfCommandStation);
                                        await e.DrateViaProgrammer.Disconnect();

                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                            await BrilaTor.Helpers.AsyncHelpers.Delay(300);
                                            await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.xp5_1MfxCalibrationNoPstTitle"), Translation.GetTranslation("dialog.xp5_1MfxCalibrationNoPstMessage"), Translation.GetTranslation("dialog.ok"));
                                        });
                                        return;
                                    }

                                    // progressState is later handed to the calibration call; its
                                    // PropertyChanged copies message and progress into eventArgs,
                                    // the same instance the HUD is shown with, so HUD updates flow
                                    // through that shared object.
                                    var progressState = new ProgressStateInfo { Message = Translation.GetTranslation("progress.initialize") };
                                    var eventArgs = new ShowHudEventArgs
                                    {
                                        HudType = ShowHudEventArgs.eHudType.Progress,
                                        Progress = 1,
                                        Message = progressState.Message
                                    };

                                    progressState.PropertyChanged += (sender1, e1) =>
                                    {
                                        eventArgs.Message = progressState.Message;
                                        eventArgs.Progress = progressState.Progress;
                                    };

                                    // Starten des Load-Hud's
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PopAsync(); // PopAsync, wegen Verbindungsvorgang fort setzen, zw.: hier ist die UI mit dem Anzeigen des Hud's Blockiert
                                        // The HUD is raised only after the connect page has been
                                        // popped and a short pause, using the eventArgs that
                                        // progressState keeps updating.
                                        await Task.Delay(300);
                                        BrilaTor.Models.App.OnShowHud(this, eventArgs);
                                    });

                                    // Warte kurz damit das Hud sichtbar wird
                                    await Task.Delay(600);

                                    // result stays false unless the calibration call returns true,
                                    // so every early failure and every swallowed exception before
                                    // that call ends in the error branch below.
                                    bool result = false;

                                    // InfoResponse records the chosen option as a fixed key rather
                                    // than the translated text, so stored feedback does not depend
                                    // on the UI language; any choice other than the first two maps
                                    // to Miscellaneous.
                                    var feedback = new FeedbackMfxCalibration();
                                    if (responseDialog == responseMfxDecoderNotDetected)
                                    {
                                        feedback.InfoResponse = "MfxDecoderNotDetected";
                                    }
                                    else if (responseDialog == responseMfxLoginFailed)
                                    {
                                        feedback.InfoResponse = "MfxLoginFailed";
                                    }
                                    else
                                    {
                                        feedback.InfoResponse = "Miscellaneous";
                                    }

                                    try
                                    {
                                        // Auf POM wechseln
                                        e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.POM;
                                        await BrilaTor.Helpers.AsyncHelpers.Delay(2000);

                                        // Each read here is used as at least four bytes; each byte
                                        // is formatted with X2 as two upper-case hex digits, e.g.
                                        // 10 gives 0A, and the digits are joined with spaces.
                                        var infoDecoder = await e.DrateViaProgrammer.CommandStation.DccConfigurationVariableXPomModeRead(0, 255, 9, 16);
                                        feedback.InfoDecoder = infoDecoder.Value[0].ToString("X2") + " " + infoDecoder.Value[1].ToString("X2") + " " + infoDecoder.Value[2].ToString("X2") + " " + infoDecoder.Value[3].ToString("X2");
                                        // Any other value stops here with a restart, a disconnect
                                        // and an unsupported message; returning from inside the
                                        // try skips the shared HUD removal below, so this branch
                                        // removes the HUD itself.
                                        if (infoDecoder.Value[3] != 0x33) // 51 Xp5.1_MFX
                                        {
                                            await e.DrateViaProgrammer.CommandStation.InternalSequence(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSequence.Sequence4_RestartOfCommandStation);
                                            await e.DrateViaProgrammer.Disconnect();

                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                                await BrilaTor.Helpers.AsyncHelpers.Delay(300);
                                                await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.xp5_1MfxCalibrationUnsupportedTitle"), Translation.GetTranslation("dialog.xp5_1MfxCalibrationUnsupportedMessage"), Translation.GetTranslation("dialog.ok"));
                                            });
                                            return;
                                        }
                                        else
                                        {
                                            // These reads only fill feedback fields; none of their
                                            // values changes the flow.
                                            var infoProductNumber = await e.DrateViaProgrammer.CommandStation.DccConfigurationVariableXPomModeRead(0, 0, 255, 4);
                                            feedback.InfoProductNumber = infoProductNumber.Value[0].ToString("X2") + " " + infoProductNumber.Value[1].ToString("X2") + " " + infoProductNumber.Value[2].ToString("X2") + " " + infoProductNumber.Value[3].ToString("X2");

                                            var serial = await e.DrateViaProgrammer.CommandStation.DccConfigurationVariableXPomModeRead(0, 0, 255, 8);
                                            // The four bytes are combined least significant first,
                                            // e.g. 01 02 03 04 gives 0x04030201.
                                            feedback.Serial = serial.Value[0] + (serial.Value[1] << 8) + (serial.Value[2] << 16) + (serial.Value[3] << 24);

                                            var productionDate = await e.DrateViaProgrammer.CommandStation.DccConfigurationVariableXPomModeRead(0, 0, 255, 12);
                                            // The raw read result is passed to the byte-array
                                            // overload of the date converter.
                                            feedback.ProducationDate = RailCom.ProductionDateConverter(productionDate.Value);

                                            var infoProjectNumber = await e.DrateViaProgrammer.CommandStation.DccConfigurationVariableXPomModeRead(0, 0, 255, 57);
                                            // Unlike the other hex fields, these four bytes are
                                            // joined without spaces, e.g. 0A 0B 0C 0D gives
                                            // 0A0B0C0D.
                                            feedback.InfoProjectNumber = infoProjectNumber.Value[0].ToString("X2") + infoProjectNumber.Value[1].ToString("X2") + infoProjectNumber.Value[2].ToString("X2") + infoProjectNumber.Value[3].ToString("X2");

                                            var infoProjectVersion = await e.DrateViaProgrammer.CommandStation.DccConfigurationVariableXPomModeRead(0, 0, 255, 61);
                                            // Byte 0 is the high byte and byte 1 the low byte,
                                            // e.g. 01 02 gives 258; bytes 2 and 3 are ignored.
                                            feedback.InfoProjectVersion = (infoProjectVersion.Value[1] + (infoProjectVersion.Value[0] << 8)).ToString();

                                            // The same two blocks are read again after a
                                            // successful calibration into ValuesNew, so the
                                            // feedback holds a before-and-after pair, each as
                                            // eight spaced hex bytes.
                                            var speed_old = await e.DrateViaProgrammer.CommandStation.DccConfigurationVariableXPomModeRead(0, 255, 9, 28);
                                            var id_old = await e.DrateViaProgrammer.CommandStation.DccConfigurationVariableXPomModeRead(0, 255, 9, 32);
                                            feedback.ValuesOld = speed_old.Value[0].ToString("X2") + " " + speed_old.Value[1].ToString("X2") + " " + speed_old.Value[2].ToString("X2") + " " + speed_old.Value[3].ToString("X2") + " " + id_old.Value[0].ToString("X2") + " " + id_old.Value[1].ToString("X2") + " " + id_old.Value[2].ToString("X2") + " " + id_old.Value[3].ToString("X2");

                                            // Zurück auf PT
                                            e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.ProgrammingTrack;

                                            // Setup Cancel
                                            var cts = new CancellationTokenSource();
                                            // The HUD's cancel event is routed into the token; the
                                            // check avoids a second Cancel call if the event fires
                                            // again.
                                            eventArgs.Canceled += (sender1, e1) =>
                                            {
                                                if (!cts.IsCancellationRequested)
                                                {
                                                    cts.Cancel();
                                                }
                                            };
                                            // Cancelling is offered only from this point, so the
                                            // reads above cannot be cancelled from the HUD.
                                            eventArgs.CanCancel = true;

                                            // Start des Update's
                                            result = await e.DrateViaProgrammer.CommandStation.UpdateRailV2MfxCalibration(progressState, cts);

                                            // Only a successful calibration triggers the second
                                            // round of reads; if one of them throws, result is
                                            // already true, so the success path below still runs
                                            // with ValuesNew unset.
                                            if (result)
                                            {
                                                // Auf POM wechseln
                                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.POM;
                                                await BrilaTor.Helpers.AsyncHelpers.Delay(2000);

                                                var speed_new = await e.DrateViaProgrammer.CommandStation.DccConfigurationVariableXPomModeRead(0, 255, 9, 28);
                                                var id_new = await e.DrateViaProgrammer.CommandStation.DccConfigurationVariableXPomModeRead(0, 255, 9, 32);
                                                feedback.ValuesNew = speed_new.Value[0].ToString("X2") + " " + speed_new.Value[1].ToString("X2") + " " + speed_new.Value[2].ToString("X2") + " " + speed_new.Value[3].ToString("X2") + " " + id_new.Value[0].ToString("X2") + " " + id_new.Value[1].ToString("X2") + " " + id_new.Value[2].ToString("X2") + " " + id_new.Value[3].ToString("X2");

                                                // Zurück auf PT
                                                e.DrateViaProgrammer.CommandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.ProgrammingTrack;
                                            }

                                            // A cancel ends the flow after disconnecting, with no
                                            // restart or normal-mode sequence and no feedback
                                            // prompt; this check runs whether the calibration
                                            // returned true or false.
                                            if (cts.IsCancellationRequested)
                                            {
                                                await e.DrateViaProgrammer.Disconnect();

                                                Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));
                                                return;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    // Reached when the calibration finished without a cancel or
                                    // after a swallowed exception; both cases remove the HUD
                                    // before the result is reported.
                                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    await Task.Delay(300);

                                    // On failure the command station is restarted and an error is
                                    // shown; on success the normal-mode sequence is started
                                    // instead. Both paths then disconnect below.
                                    if (!result)
                                    {
                                        await e.DrateViaProgrammer.CommandStation.InternalSequence(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSequence.Sequence4_RestartOfCommandStation);

                                        Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.xp5_1MfxCalibrationErrorTitle"), Translation.GetTranslation("dialog.xp5_1MfxCalibrationErrorMessage"), Translation.GetTranslation("dialog.ok")));
                                    }
                                    else
                                    {
                                        // Starten des Nornaml-Sequenes
                                        await e.DrateViaProgrammer.CommandStation.InternalSequence(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSequence.Sequence2_StartNormalMode);
                                    }

                                    await e.DrateViaProgrammer.Disconnect();

                                    // Feedback is offered only after success and is stored and
                                    // synced only if the user presses send; Store is awaited
                                    // before SyncFeedback.
                                    if (result)
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            if (await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.xp5_1MfxCalibrationFeedbackTitle"), Translation.GetTranslation("dialog.xp5_1MfxCalibrationFeedbackMessage"), Translation.GetTranslation("dialog.send"), Translation.GetTranslation("dialog.cancel")))
                                            {
                                                await feedback.Store();
                                                await FeedbackMfxCalibration.SyncFeedback();
                                            }
                                        });
                                    }
                                };

                                // The page is built with the view model whose event was subscribed
                                // above, then pushed with the same top-page lookup as the firmware
                                // command.
                                var connectPage = new ConnectDrateViaProgrammerPage(vm);
                                Device.BeginInvokeOnMainThread(async () => await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PushAsync(connectPage));                                
                            }
                        }
                    }
                });
            }
            #endregion command
        }

        #endregion class(es)
    }
}
