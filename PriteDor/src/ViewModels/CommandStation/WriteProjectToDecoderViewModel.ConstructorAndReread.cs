/*
 * Connects to the programmer when the page loads, reads whatever decoder or SUSI module is
 * attached, and decides whether the current project may be written to it. Setting IsLoaded to true
 * starts a background task that connects and then runs RereadDecoderCommand. Setting it to false
 * disconnects and, if the top page is BeginWithTemplatePage, drops the project. The reread fills
 * the display properties and sets CanWriteToDecoder from the manufacturer id, the project's
 * decoder type and the connector plugs. Background steps wait for dialogs by blocking on a
 * CancellationTokenSource that the main-thread callback cancels.
 */
namespace PriteDor.ViewModels.CommandStation
{
    // System
    using System;
    using System.Threading.Tasks;

    // BrilaTor
    using BrilaTor.EventArgs;
    using BrilaTor.Models;
    using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
    using BrilaTor.Models.DataStore;
    using BrilaTor.Translation;

    // PriteDor
    using CommandStation = Interfaces.CommandStation;
    using PriteDor.Interfaces.Project;
    using PriteDor.Interfaces.Project.Protocol;
    using PriteDor.Models.Implementions;

    public partial class WriteProjectToDecoderViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field of SmartProgrammer; assigning through the property lets SetProperty raise
        /// change notification.
        /// </summary>
        private DrateViaProgrammer smartProgrammer;

        private bool hasPowerPackConnected;
        private bool isPowerPackConnected;
        /// <summary>
        /// Starts false; the reread sets CanWriteToDecoder back to false after every successful
        /// read, so a write is allowed only when one of the compatibility rules enables it.
        /// </summary>
        private bool canWriteToDecoder; 
        private bool hasDecoderDetails;
        private bool canUpdateDecoder;

        /// <summary>
        /// The reread casts this to ProjectFile for the decoder type and connector plug, and to
        /// IDcc for the DCC address. It is set to null when the page is left for
        /// BeginWithTemplatePage.
        /// </summary>
        public Interfaces.Project.IProject Project { get; private set; }

        /// <summary>
        /// Display strings start empty and are replaced on each successful read.
        /// </summary>
        string carAddress = string.Empty;
        /// <summary>
        /// True by default and for a decoder read; a SUSI module read sets it false, since no
        /// address is taken from it.
        /// </summary>
        bool hasCarAddress = true;
        string manufacturerId = string.Empty;
        string manufacturerName = string.Empty;
        string model = string.Empty;
        string product = string.Empty;
        string serial = string.Empty;
        string solderaArticleNumber = string.Empty;
        string assembledDate = string.Empty;


        /// <summary>
        /// The project comes in by ref, but only its reference is stored, so setting Project to
        /// null later does not change the caller's variable.
        /// </summary>
        public WriteProjectToDecoderViewModel(ref Interfaces.Project.IProject project, DrateViaProgrammer drateViaProgrammer)
        {
            Project = project;
            SmartProgrammer = drateViaProgrammer;
            // Commands are created once here and bound to their handlers; the reread is also run
            // directly from IsLoaded.
            RereadDecoderCommand = new Xamarin.Forms.Command(OnRereadDecoderCommand);
            CopyProjectCommand = new Xamarin.Forms.Command(OnCopyProjectCommand);
            UpdateDecoderCommand = new Xamarin.Forms.Command(OnUpdateDecoderCommand);
            ShowUpdateInfoCommand = new Xamarin.Forms.Command(OnShowUpdateInfoCommand);
            Title = Translation.GetTranslation("title.projectWriteToDecoder");
        }

        /// <summary>
        /// Loading and unloading drive the programmer connection, so the page's visibility decides
        /// when the hardware is in use.
        /// </summary>
        public override bool IsLoaded
        {
            get => base.IsLoaded;
            set
            {
                if (value)
                {
                    // Work runs on a pool thread because Connect is waited on synchronously below
                    // and must not block the UI thread.
                    Task.Run(async () =>
                    {
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.connecting") }); });
                        // The hud call is only queued to the main thread; this pause gives it a
                        // chance to run before the blocking connect.
                        await Task.Delay(250);

                        // RunSync blocks this pool thread until Connect finishes; its bool result
                        // is discarded, so the reread runs even if connecting failed.
                        BrilaTor.Helpers.AsyncHelpers.RunSync<bool>(() => SmartProgrammer.Connect());

                        // Only XP5_1 projects set the power-pack flag; other project types leave
                        // it as it was.
                        if ((Project as ProjectFile).DecoderInternal is DrateViaDecoderXP5_1)
                        {
                            HasPowerPackConnected = true;
                        }

                        await Task.Delay(250);
                        // The reread starts its own Task.Run, so this call returns at once.
                        RereadDecoderCommand.Execute(null);
                    });
                }
                else
                {
                    // Disconnects synchronously on the thread that sets IsLoaded.
                    BrilaTor.Helpers.AsyncHelpers.RunSync<bool>(() => SmartProgrammer.Disconnect());
                    // The Count check stops the index from becoming -1 on an empty stack.
                    if (Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count > 0 &&
                        Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count - 1] is Views.Create.BeginWithTemplatePage)
                    {
                        Project = null;
                        GC.Collect(); // prevent drawing  cache problem
                    }
                }
                // IsBusy is set true in both branches; only the reread clears it again.
                base.IsLoaded = value;
                IsBusy = true;
            }
        }

        public DrateViaProgrammer SmartProgrammer
        {
            get => smartProgrammer;
            set
            {
                // SetProperty stores the value and notifies bindings.
                SetProperty(ref smartProgrammer, value);
            }
        }

        public System.Windows.Input.ICommand RereadDecoderCommand { get; private set; }

        /// <summary>
        /// Reads the attached hardware in the background. It tries a full decoder read first, then
        /// a SUSI module read if no decoder answered. It updates the display properties and the
        /// write and update permissions, and removes the hud at the end. A firmware-update dialog
        /// may follow. Each path that does not return early ends with IsBusy false.
        /// </summary>
        public void OnRereadDecoderCommand()
        {
            Task.Run(async () =>
            {
                // With no programmer, nothing happens and IsBusy keeps its previous value.
                if (SmartProgrammer != null)
                {
                    IsBusy = true;
                    // Hides earlier details while the new read runs.
                    HasDecoderDetails = false;

                    // Clears the command station's locomotive list before any decoder access.
                    await SmartProgrammer.CommandStation.DccClearAllLocomotives();

                    // Set during the XP5_1 checks; the dialog is shown only after the huds are
                    // removed.
                    bool showDecoderMustBeUpdatedDialog = false;

                    // Decoder gleich im Anschluss auslesen
                    System.Threading.CancellationTokenSource cts =
                        new System.Threading.CancellationTokenSource();

                    // The hud can be cancelled. Cancelling turns track power off, clears IsBusy
                    // and cancels cts, which is passed to both ReadDecoderDetail and
                    // ReadSusiDetail.
                    BrilaTor.EventArgs.ShowHudEventArgs showHudEventArgs = new BrilaTor.EventArgs.ShowHudEventArgs()
                    {
                        HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity,
                        Message = Translation.GetTranslation("process.initializeDecoder"),
                        CanCancel = true
                    };

                    showHudEventArgs.Canceled += (sender, e) =>
                    {
                        if (cts != null)
                        {
                            SmartProgrammer.TrackPowerState = false;
                            IsBusy = false;
                            cts.Cancel();
                        }
                    };

                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        App.OnShowHud(this, showHudEventArgs);
                    });
                    await Task.Delay(250);

                    // Used as a one-shot signal: this thread blocks on its wait handle until
                    // another task cancels it.
                    var waitCts = new System.Threading.CancellationTokenSource();


                    if ((Project as ProjectFile).DecoderInternal is DrateViaDecoderXP5_1
                        && new Version(SmartProgrammer.Firmware) < new Version("0.63.0.0"))
                    {
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            App.OnRemoveHud(this, new EventArgs());
                        });
                        await Task.Delay(100);


                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareUpdatePspRequiredTitle"), Translation.GetTranslation("dialog.firmwareUpdatePspRequiredMessage"), Translation.GetTranslation("dialog.ok"));
                            waitCts.Cancel();
                        });
                        // Blocks the pool thread until the alert is dismissed and waitCts is
                        // cancelled.
                        System.Threading.WaitHandle.WaitAny(new[] { waitCts.Token.WaitHandle });

                        // Zurück kehren auf BeginWithTemplatePage
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Einen Schritt zurück gehen auf
                            // Page BeginWithTemplatePage
                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                        });

                        // Leaves without reading the decoder, so HasDecoderDetails stays false and
                        // IsBusy stays true.
                        return;
                    }


                    // Null after the read means no decoder detail was returned; this happens when
                    // nothing answered or the hud was cancelled.
                    CommandStation.IDecoderDetail decoderDetail = null;
                    await Task.Run(async () =>
                    {
                        decoderDetail = await SmartProgrammer.ReadDecoderDetail(cancellationTokenSource: cts);
                        waitCts.Cancel();
                    });
                    // The read above is awaited, so waitCts is already cancelled by here and this
                    // returns at once.
                    System.Threading.WaitHandle.WaitAny(new[] { waitCts.Token.WaitHandle });

                    // A decoder answered; otherwise the else branch tries a SUSI module.
                    if (decoderDetail != null)
                    {
                        // Lokadresse herausfinden.
                        HasCarAddress = true;
                        // The decoder's own address is the default. A DCC project overrides it
                        // with its long address if HasLongDccAddress is true, otherwise with its
                        // short address unless that is 3. For example, a short address of 3 keeps
                        // the decoder's value, while a short address of 5 shows "5".
                        CarAddress = decoderDetail.DecoderAddress;
                        if (Project is IDcc)
                        {
                            if ((Project as IDcc).HasLongDccAddress == true)
                            {
                                CarAddress = (Project as IDcc).LongDccAddress.ToString();
                            }
                            else if ((Project as IDcc).ShortDccAddress != 3)
                            {
                                CarAddress = (Project as IDcc).ShortDccAddress.ToString();
                            }
                        }

                        ManufacturerId = decoderDetail.ManufacturerId;
                        // The id is read as decimal first and as hex otherwise; an id that is
                        // neither leaves the name empty. In the SUSI branch the id is read as hex.
                        int manufacturerNumber;
                        // For example, "85" parses as decimal 85, while "A2" fails as decimal and
                        // parses as hex 162.
                        var manufacturer = (int.TryParse(ManufacturerId, out manufacturerNumber)
                                            || int.TryParse(ManufacturerId, System.Globalization.NumberStyles.HexNumber, null, out manufacturerNumber))
                            ? await NmraManufacturer.GetNmraManufacturer(manufacturerNumber)
                            : null;
                        // Shows "Name, Country", or empty when no entry was found.
                        ManufacturerName = manufacturer == null ? string.Empty : $"{manufacturer.Name}, {manufacturer.Country}";
                        Model = decoderDetail.Model;
                        Product = decoderDetail.Product;
                        Serial = decoderDetail.Serial;
                        SolderaArticleNumber = decoderDetail.SolderaArticleNumber;
                        // Update availability and its description come straight from the decoder
                        // detail.
                        CanUpdateDecoder = decoderDetail.IsFirmwareUpdateAvailable;
                        DecoderUpdateInformation = decoderDetail.FirmwareUpdateInformation;
                        AssembledDate = decoderDetail.AssembledDate;

                        // Zusätzlich die CV 900 auslesen,
                        // im Falle eines passenden SUSI-Moduls.
                        if (decoderDetail.IsSound == false
                            && Byte.Parse("0" + decoderDetail.Firmware) > 10
                            && (Project as ProjectFile).DecoderInternal is DrateViaDecoder4_1Sound)
                        {
                            // Stays null when nothing is found; a CV 900 read of 0 also counts as
                            // not found. The condition above prefixes "0" so an empty firmware
                            // string parses as 0; for example, "12" becomes "012", which is 12. A
                            // non-numeric firmware, or one above 255, makes Byte.Parse throw.
                            Byte? cv_susi_900 = null;

                            // 4 Versuche unternehmen
                            int errorCounter = 0;

                            // Switches to programming-track power and waits 300 ms before the
                            // first access.
                            SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg;
                            await Task.Delay(300);

                            // At most 4 attempts. Any exception from the read moves on to the next
                            // attempt, and a read that returns breaks out. After 4 failures
                            // cv_susi_900 is still null.
                            while (errorCounter < 4)
                            {
                                errorCounter++;
                                try
                                {
                                    try
                                    {
                                        await Task.Delay(100);
                                        // A failure writing CV 1021 is swallowed so the CV 900
                                        // read is still tried.
                                        await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(1021, value: 0x00);
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    await Task.Delay(100);
                                    var s = await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(900);
                                    cv_susi_900 = s.Value;
                                    // A 0 is reset to null so that the SUSI fallback below runs.
                                    if (cv_susi_900 == 0)
                                    {
                                        cv_susi_900 = null;
                                    }
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                                break;
                            }

                            // Power goes off after the loop whether or not the read succeeded.
                            SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                            // Nichts gefunden:
                            if (cv_susi_900 == null)
                            {
                                // Fallback: read SUSI CV 3 through the programmer's SUSI output
                                // instead.
                                await Task.Delay(500);
                                // Decoderausgang aktivieren
                                SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigital;
                                await Task.Delay(300);
                                // Runs only if the programmer lists the Susi1 extension; otherwise
                                // cv_susi_900 stays null for the next attempt.
                                if (Array.IndexOf(SmartProgrammer.CommandStation.AvailableExtensions,
                                                  eDrateViaProgrammerExtensions.Susi1) >= 0)
                                {
                                    // Selects the SUSI power device, then waits 2 s before
                                    // accessing it.
                                    SmartProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.SouthwesternAlterantive;
                                    await Task.Delay(2000);

                                    // 5 Versuche unternehmen
                                    errorCounter = 0;
                                    // Up to 5 attempts. SUSI CV 124 is written with 0, and
                                    // failures there are ignored; then SUSI CV 3 is read. Unlike
                                    // the CV 900 loop, a 0 read here is kept and is not reset to
                                    // null.
                                    while (errorCounter < 5)
                                    {
                                        errorCounter++;
                                        try
                                        {
                                            try
                                            {
                                                await Task.Delay(100);
                                                await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 0);
                                            }
                                            catch (Exception) { }
                                            await Task.Delay(100);
                                            var s = await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(3);
                                            cv_susi_900 = s.Value;
                                        }
                                        catch (Exception)
                                        {
                                            continue;
                                        }
                                        break;
                                    }
                                }
                                // Decoderausgang deaktivieren
                                SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;

                                // Erster Trick war nicht 100% zielführend.
                                if (cv_susi_900 == null)
                                {
                                    // SUSI deaktivieren:
                                    SmartProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.Turnout;
                                    // Second fallback with the SUSI device set to Turnout and the
                                    // decoder output on. It repeats the same 5-attempt CV 124
                                    // write and CV 3 read.
                                    await Task.Delay(300);
                                    // Decoderausgang aktivieren:
                                    SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigital;
                                    await Task.Delay(2000);

                                    // 5 Versuche unternehmen
                                    errorCounter = 0;
                                    // Same retry rule as above: continue on an exception, break
                                    // once the read returns.
                                    while (errorCounter < 5)
                                    {
                                        errorCounter++;
                                        try
                                        {
                                            try
                                            {
                                                await Task.Delay(100);
                                                await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 0);
                                            }
                                            catch (Exception) { }
                                            await Task.Delay(100);
                                            var s = await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(3);
                                            cv_susi_900 = s.Value;
                                        }
                                        catch (Exception)
                                        {
                                            continue;
                                        }
                                        break;
                                    }
                                }
                                // Decoderausgang deaktivieren
                                SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                            }
                            // Short pause before the result is used.
                            await Task.Delay(300);

                            // Only the value 162 changes the display; it appends the name of a
                            // fixed decoder-model entry on a new line of Product.
                            if (cv_susi_900 == 162)
                            {
                                var databaseEntry = await DecoderModel.GetDecoderModel("A2000000", "24165000");
                                Product = $"{Product}\n + {databaseEntry.Name}";
                            }
                        }

                        // Auslesen war erfolgreich.
                        IsBusy = false;
                        // Marks the read as successful; writing stays disabled until a rule below
                        // enables it.
                        HasDecoderDetails = true;
                        CanWriteToDecoder = false;

                        // Exact string comparisons, so ids such as "085" or "a2" do not match. Any
                        // other manufacturer leaves writing disabled.
                        if (decoderDetail.ManufacturerId.Equals("85") ||
                            ManufacturerId.Equals("55") ||
                            decoderDetail.ManufacturerId.Equals("162") ||
                            ManufacturerId.Equals("A2"))
                        {
                            try
                            {
                                // && binds tighter than ||, so this means (firmware < 10 and
                                // project 46212) or project 56124. Int32.Parse runs first, so a
                                // non-numeric firmware throws before the 56124 test. The catch
                                // swallows it and leaves the decision to the next block.
                                if (Int32.Parse(decoderDetail.Firmware) < 10
                                    && (Project as ProjectFile).DecoderInternal is SolderaFunctionDecoder46212
                                    || (Project as ProjectFile).DecoderInternal is SolderaFunctionDecoder56124)
                                {
                                    CanWriteToDecoder = true;
                                }
                            }
                            catch (Exception) { }

                            try
                            {
                                // Either Soldera function-decoder project is also allowed when the
                                // decoder's database class is Offline. A null DatabaseEntry throws
                                // and is swallowed, leaving writing unchanged.
                                if ((((Project as ProjectFile).DecoderInternal is SolderaFunctionDecoder46212)
                                    || ((Project as ProjectFile).DecoderInternal is SolderaFunctionDecoder56124)))
                                {
                                    if (decoderDetail.DatabaseEntry.Class.Equals(DecoderModel.ClassType.Offline.ToString()))
                                    {
                                        CanWriteToDecoder = true;
                                    }
                                }
                            }
                            catch (Exception) { }


                            // XP 5.1
                            if ((Project as ProjectFile).DecoderInternal is DrateViaDecoderXP5_1)
                            {
                                // For XP5_1 only a PowerUpNow class qualifies; a null
                                // DatabaseEntry makes the ?. result null, which is not true. The
                                // plug must then match exactly, or be a Full decoder for a Special
                                // project, or a PluX16 decoder for a NEM652 project.
                                if (decoderDetail.DatabaseEntry?.Class.Equals(DecoderModel.ClassType.PowerUpNow.ToString()) == true)
                                {
                                    if (decoderDetail.ConnectorPlug == (Project as ProjectFile).ConnectorPlug)
                                    {
                                        CanWriteToDecoder = true;
                                    }

                                    if (decoderDetail.ConnectorPlug == BrilaTor.Enums.eConnectorPlug.Full && (Project as ProjectFile).ConnectorPlug == BrilaTor.Enums.eConnectorPlug.Special)
                                    {
                                        CanWriteToDecoder = true;
                                    }

                                    if (decoderDetail.ConnectorPlug == BrilaTor.Enums.eConnectorPlug.NMRA_PluX16 && (Project as ProjectFile).ConnectorPlug == BrilaTor.Enums.eConnectorPlug.NMRA_NEM652)
                                    {
                                        CanWriteToDecoder = true;
                                    }
                                }

                                // Decoder muss Mindesstfirmware installiert haben
                                if (Version.TryParse(decoderDetail.Model.Substring(0, decoderDetail.Model.IndexOf(' '))
                                                     , out var gen2) && gen2 < new Version(1, 1, 10, 0))
                                {
                                    showDecoderMustBeUpdatedDialog = true;
                                }
                            }
                            else
                            {
                                // For other project types the class must not be PowerUpNow; a null
                                // DatabaseEntry gives null, which is not false, so it is rejected.
                                // Accepted plug pairs are an exact match, Full for Special, and a
                                // PluX22 decoder for a NEM652 or PluX16 project.
                                if (decoderDetail.DatabaseEntry?.Class.Equals(DecoderModel.ClassType.PowerUpNow.ToString()) == false)
                                {
                                    if (decoderDetail.ConnectorPlug == (Project as ProjectFile).ConnectorPlug)
                                    {
                                        CanWriteToDecoder = true;
                                    }

                                    if (decoderDetail.ConnectorPlug == BrilaTor.Enums.eConnectorPlug.Full && (Project as ProjectFile).ConnectorPlug == BrilaTor.Enums.eConnectorPlug.Special)
                                    {
                                        CanWriteToDecoder = true;
                                    }

                                    if (decoderDetail.ConnectorPlug == BrilaTor.Enums.eConnectorPlug.NMRA_PluX22 && (Project as ProjectFile).ConnectorPlug == BrilaTor.Enums.eConnectorPlug.NMRA_NEM652)
                                    {
                                        CanWriteToDecoder = true;
                                    }

                                    if (decoderDetail.ConnectorPlug == BrilaTor.Enums.eConnectorPlug.NMRA_PluX22 && (Project as ProjectFile).ConnectorPlug == BrilaTor.Enums.eConnectorPlug.NMRA_PluX16)
                                    {
                                        CanWriteToDecoder = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A cancelled decoder read returns here without trying SUSI.
                        if (cts.IsCancellationRequested)
                        {
                            SmartProgrammer.TrackPowerState = false;
                            IsBusy = false;
                            return;
                        }

                        // A new cancellable hud for the SUSI read; its handler cancels the same
                        // cts.
                        showHudEventArgs = new BrilaTor.EventArgs.ShowHudEventArgs()
                        {
                            HudType = ShowHudEventArgs.eHudType.Activity,
                            Message = Translation.GetTranslation("process.initializeDecoder"),
                            CanCancel = true
                        };

                        showHudEventArgs.Canceled += (sender, e) =>
                        {
                            if (cts != null)
                            {
                                SmartProgrammer.TrackPowerState = false;
                                IsBusy = false;
                                cts.Cancel();
                            }
                        };

                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            App.OnShowHud(this, showHudEventArgs);
                        });
                        await Task.Delay(250);

                        // Awaited directly, unlike the decoder read above.
                        decoderDetail = await SmartProgrammer.ReadSusiDetail(cancellationTokenSource: cts);

                        if (decoderDetail != null)
                        {
                            // A SUSI module shows no car address.
                            HasCarAddress = false;

                            ManufacturerId = decoderDetail.ManufacturerId;
                            // The first two characters are read as hex, so an id starting "A2"
                            // looks up 162. An id shorter than two characters makes Substring
                            // throw.
                            var manufacturer = await NmraManufacturer.GetNmraManufacturer(int.Parse(ManufacturerId.Substring(0, 2), System.Globalization.NumberStyles.HexNumber));
                            ManufacturerName = manufacturer == null ? string.Empty : $"{manufacturer.Name}, {manufacturer.Country}";
                            Model = "SUSI";
                            Product = decoderDetail.Product;
                            Serial = decoderDetail.Serial;
                            SolderaArticleNumber = decoderDetail.SolderaArticleNumber;
                            CanUpdateDecoder = false;
                            DecoderUpdateInformation = string.Empty;
                            AssembledDate = decoderDetail.AssembledDate;

                            // Auslesen war erfolgreich.
                            IsBusy = false;
                            HasDecoderDetails = true;
                            // Prefix checks, so any id beginning with one of these strings enables
                            // writing. The project's decoder type and connector plug are not
                            // checked for a SUSI module.
                            CanWriteToDecoder = decoderDetail.ManufacturerId.StartsWith("85") ||
                                                ManufacturerId.StartsWith("55") ||
                                                decoderDetail.ManufacturerId.StartsWith("162") ||
                                                ManufacturerId.StartsWith("A2");
                        }
                        else
                        {
                            // Neither a decoder nor a SUSI module answered: the state is cleared
                            // and a "no decoder found" alert follows the hud removal.
                            IsBusy = false;
                            HasDecoderDetails = false;
                            CanWriteToDecoder = false;

                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            App.OnRemoveHud(this, new EventArgs());
                            await Task.Delay(300);

                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.noDecoderFoundTitle"), Translation.GetTranslation("dialog.noDecoderFoundProgramMessage"), Translation.GetTranslation("dialog.ok"));

                        });
                        }
                    }
                    // Every path that reaches here removes the hud twice, with a 250 ms pause
                    // after each removal.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        App.OnRemoveHud(this, new EventArgs());
                    });
                    await Task.Delay(250);


                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        App.OnRemoveHud(this, new EventArgs());
                    });
                    await Task.Delay(250);

                    // Set only by the XP5_1 model-version check above.
                    if (showDecoderMustBeUpdatedDialog)
                    {
                        bool installUpdate = false;
                        // cts is reused here as a fresh signal; the main-thread callback cancels
                        // it once the yes/no answer is stored.
                        cts = new System.Threading.CancellationTokenSource();

                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            installUpdate = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareUpdateRequiredTitle"), Translation.GetTranslation("dialog.firmwareUpdateRequiredMessage"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no"));
                            cts.Cancel();
                        });
                        // Blocks until the dialog answer is known, so installUpdate is read only
                        // after it has been set.
                        System.Threading.WaitHandle.WaitAny(new[] { cts.Token.WaitHandle });

                        if (installUpdate)
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                            {
                                // Accepting runs UpdateDecoderCommand on the main thread.
                                UpdateDecoderCommand.Execute(null);
                            });
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Created in the constructor and bound to OnCopyProjectCommand.
        /// </summary>
        public System.Windows.Input.ICommand CopyProjectCommand { get; private set; }

        /// <summary>
        /// Starts empty like the other display strings.
        /// </summary>
        string decoderUpdateInformation = string.Empty;

    }
}
