/*
 * Backs a page that shows the details of a locomotive decoder reached through CurrentObject, a
 * command station or programmer kept as a plain object whose interfaces are tested at each use.
 * When the page becomes loaded, the fields are filled from the app's TemporaryCar if one is set.
 * Otherwise an unmanaged station starts a read through IDecoderDetails, which falls back to a SUSI
 * read on a DrateViaProgrammer. The edit and update commands find or build a locomotive for the
 * chosen car and detect its decoder. Edit then opens the editor page, while update installs a
 * firmware update and reads the details again. IsBusy keeps reads from overlapping,
 * HasDecoderDetails set to false resets every shown field to "-", and dataByTemporaryCar records
 * where the shown data came from.
 */
using BrilaTor.EventArgs;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using PriteDor.Views;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Linq;
using Xamarin.Forms;
using PlatformDatastore = BrilaTor.Models.DataStore;
using static BrilaTor.Models.App;

namespace PriteDor.ViewModels.Throttle
{
    /// <summary>
    /// Each detail property raises change notifications through SetProperty, and several also
    /// notify a dependent Has... flag, so bound visibility follows the value.
    /// </summary>
    public class DecoderdetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// The object is kept untyped; managed cars, the programming track and decoder reading are
        /// found by type tests on it, so one view model serves command stations and programmers
        /// alike.
        /// </summary>
        public DecoderdetailsViewModel(object currentObject)
        {
            CurrentObject = currentObject;
            ReadDecoderDetailsCommand = new Command(ExecuteReadDecoderDetailsCommand);
            EditDecoderCommand = new Command(ExecuteEditDecoderCommand);
            EditDecoderCommand = new Command(ExecuteEditDecoderCommand);
            UpdateDecoderCommand = new Command(OnUpdateDecoderCommand);
            CopyDecoderDetailCommand = new Command(OnCopyDecoderDetailCommand);
            ShowUpdateInfoCommand = new Command(OnShowUpdateInfoCommand);
            Title = Translation.GetTranslation("title.decoderInformation");
        }
        public object CurrentObject { get; private set; }
        /// <summary>
        /// True only when the object implements IManagedCars and reports managed cars; any other
        /// object counts as unmanaged.
        /// </summary>
        public bool IsCommandStationManaged { get { if (CurrentObject is IManagedCars) return (CurrentObject as IManagedCars).HasManagedCars; return false; } }
        public bool IsCommandStationUnmanaged { get { return !IsCommandStationManaged; } }
        public ICar[] Cars
        {
            get
            {
                // Built anew on each get: the programming track car comes first if the object has
                // one, followed by all managed cars.
                List<ICar> cars = new List<ICar>();
                if (CurrentObject is IProgramingTrack)
                    cars.Add((CurrentObject as IProgramingTrack).GetCar());

                if (CurrentObject is IManagedCars)
                    cars.AddRange((CurrentObject as IManagedCars).GetManagedCars());

                return cars.ToArray();
            }
        }
        public string[] CarsText
        {
            get
            {
                List<string> cars = new List<string>();
                // A fixed first entry always comes before the names; after it, only cars in Cars
                // that are IManagedCar add their name, so a programming track car adds no entry
                // unless it is also an IManagedCar.
                cars.Add("Programmiergleis");

                foreach (var car in Cars)
                {
                    if (car is IManagedCar)
                        cars.Add((car as IManagedCar).Name);
                }

                return cars.ToArray();
            }
        }
        /// <summary>
        /// Loading the page fills the fields at most once per decoder: existing details are kept
        /// unless they came from the temporary car and that car's serial has changed.
        /// </summary>
        public override bool IsLoaded { 
            get => base.IsLoaded; 
            set 
            {
                // Busy is raised first, so a read command fired meanwhile returns at once; each
                // branch below lowers it again.
                IsBusy = true;

                // The base value is set before any field, because CarAddress only stores a value
                // while IsLoaded is true.
                base.IsLoaded = value;
                if (value)
                {
                    if (dataByTemporaryCar)
                    {
                        if ((Xamarin.Forms.Application.Current as App).TemporaryCar != null)
                        {
                            // The shown serial is compared with the temporary car's, formatted the
                            // same way as below: eight hex digits, e.g. 255 gives "000000FF", or
                            // "-" with no serial. A mismatch clears the fields so the new decoder
                            // is loaded.
                            if (!Serial.Equals((((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Serial?.ToString("X8")) ?? "-")))
                                HasDecoderDetails = false;
                        }
                    }

                    if (!HasDecoderDetails) //load only new informations
                    {
                        if ((Xamarin.Forms.Application.Current as App).TemporaryCar != null)
                        {
                            // Both addresses take the decoder's address, so the edit and update
                            // commands later act on the address that is shown.
                            DecoderAddress = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Address.ToString();
                            CarAddress = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Address.ToString();

                            if ((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Manufacturer != null)
                            {
                                // Only the first manufacturer entry is used, parsed as a decimal
                                // number; the lookup runs synchronously, blocking the setter until
                                // the datastore answers, and a missing entry leaves the name
                                // empty.
                                ManufacturerId = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Manufacturer[0].ToString();
                                var manufacturer = AsyncHelpers.RunSync<PlatformDatastore.NmraManufacturer>(async () => await PlatformDatastore.NmraManufacturer.GetNmraManufacturer(int.Parse(ManufacturerId)));
                                ManufacturerName = manufacturer == null ? string.Empty : $"{manufacturer.Name}, {manufacturer.Country}";
                            }

                            // Every ".0" is removed from the firmware string for display, e.g.
                            // "5.0" becomes "5"; the version comparison below uses the unmodified
                            // string.
                            Model = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.FirmwareVersionString.Replace(".0", string.Empty);
                            if ((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Model == null)
                            {
                                Product = string.Empty;
                            }
                            else
                            {
                                Product = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Model.Name;

                                if (!string.IsNullOrEmpty((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Model.FirmwareId))
                                {
                                    var firmware = AsyncHelpers.RunSync<PlatformDatastore.SoftwareVersion>(async () => await PlatformDatastore.SoftwareVersion.GetSoftwareVersion((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Model.FirmwareId));
                                    if (firmware != null)
                                    {

                                        // An update counts as available only if the datastore
                                        // firmware version is strictly higher, e.g. "5.2" against
                                        // "5.1"; the model text then gets the matching label
                                        // appended.
                                        DecoderUpdateAvailable = new Version(firmware.Version) > new Version((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.FirmwareVersionString);
                                        UpdateInfo = firmware.ReleaseNotes.Translation;
                                        Model = $"{Model} - {Translation.GetTranslation(DecoderUpdateAvailable ? "label.updateAvailable" : "label.updateCurrentVersion")}";
                                    }
                                }
                            }

                            // The serial and assembly date fall back to "-" when the decoder has
                            // none, which makes HasSerial and HasAssembledDate false.
                            Serial = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Serial?.ToString("X8") ?? "-";
                            SolderaArticleNumber = PlatformDatastore.SolderaProductInformation.FormatString((Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.SolderaArticleNumber, (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.SolderaArticleVersion, true);
                            AssembledDate = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.AssembledDate?.ToLongDateString() ?? "-";
                            // Busy is lowered and the details are flagged before the HUD is
                            // removed; the flag set last makes the next load compare serials
                            // against this car.
                            IsBusy = false;
                            HasDecoderDetails = true;
                            OnPropertyChanged(nameof(HasDecoderAddress));
                            BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                            dataByTemporaryCar = true;
                        }
                        else
                        {
                            if (IsCommandStationUnmanaged)
                            {
                                // Without a temporary car, an unmanaged station reads the decoder
                                // itself after 300 ms. Busy must be lowered first, otherwise the
                                // read command would return at once. Returning false stops the
                                // timer after this single run.
                                Device.StartTimer(TimeSpan.FromMilliseconds(300), () =>
                                {
                                    IsBusy = false;
                                    Task.Delay(400);
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        ReadDecoderDetailsCommand.Execute(null);
                                    });
                                    return false;
                                });
                            }
                            else
                                IsBusy = false;
                        }
                    }
                    else
                    {
                        // Details already shown are kept as they are; only the busy state and the
                        // HUD are cleared.
                        IsBusy = false;
                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                    }

                }
            }
        }


        #region commands
        #region read decoder details
        string carAddress = string.Empty;
        /// <summary>
        /// Writes are ignored while the page is not loaded, so the address only changes once the
        /// page is shown.
        /// </summary>
        public string CarAddress { get { return carAddress;} set { if (IsLoaded) SetProperty<string>(ref carAddress, value); } }
        /// <summary>
        /// Only the type of this selection and, for a managed car, its Id are used: IManagedCar
        /// picks a managed car and IProgramingTrackCar the programming track.
        /// </summary>
        public ICar SelectedManagedCar { get; set; }
        public ICommand ReadDecoderDetailsCommand { get; set; }
        /// <summary>
        /// True when the shown details came from the temporary car; a manual read sets it false, so
        /// reloading the page keeps the read result.
        /// </summary>
        bool dataByTemporaryCar = false;
        /// <summary>
        /// Reads the decoder of the chosen car through IDecoderDetails and shows the result; when
        /// nothing comes back and the read was not canceled, a SUSI read is tried on a
        /// DrateViaProgrammer.
        /// </summary>
        private async void ExecuteReadDecoderDetailsCommand()
        {
            // Calls while busy are dropped, so a timer-started read and a user tap cannot run
            // together.
            if (IsBusy)
                return;

            dataByTemporaryCar = false;
            var cts = new CancellationTokenSource();//create token
            IsBusy = true;
            var progressEvent = new ShowHudEventArgs()
            {
                HudType = ShowHudEventArgs.eHudType.Activity,
                Message = BrilaTor.Translation.Translation.GetTranslation("process.readingCV"),
                CanCancel = true
            };
            // Canceling this HUD only signals the token; the code after the read notices it when
            // the result comes back null.
            progressEvent.Canceled += (sender, e) =>
            {
                if (cts != null)
                    cts.Cancel(); //send cancel to execute function
            };
            App.OnShowHud(this, progressEvent);

            // Clearing the flag resets every field to "-" before the read, and the short delay
            // gives the HUD time to appear.
            HasDecoderDetails = false;
            await Task.Delay(300);

            IDecoderDetail decoderDetail = null;
            // The id passed selects the car: a managed car's id, null for the programming track,
            // and an empty string on an unmanaged station. A managed station with neither
            // selection type reads nothing and falls through to the fallback below.
            if (IsCommandStationManaged)
            {
                if (SelectedManagedCar is IManagedCar)
                {
                    decoderDetail = await (CurrentObject as IDecoderDetails).ReadDecoderDetail((SelectedManagedCar as IManagedCar).Id, cts);
                }
                else if (SelectedManagedCar is IProgramingTrackCar)
                {
                    decoderDetail = await (CurrentObject as IDecoderDetails).ReadDecoderDetail(null, cts);
                }
            }
            else
            {
                decoderDetail = await (CurrentObject as IDecoderDetails).ReadDecoderDetail("", cts);
            }

            if (decoderDetail != null)
            {
                // The HUD and busy state are cleared before the manufacturer lookup, so the page
                // is usable while that query runs.
                App.OnRemoveHud(this, new System.EventArgs());
                IsBusy = false;
                DecoderAddress = decoderDetail.DecoderAddress;
                CarAddress = decoderDetail.DecoderAddress;
                ManufacturerId = decoderDetail.ManufacturerId;
                // Here the id is parsed as a decimal number, unlike the SUSI path below, which
                // reads it as hex.
                var manufacturer = await PlatformDatastore.NmraManufacturer.GetNmraManufacturer(int.Parse(ManufacturerId));
                ManufacturerName = manufacturer == null ? string.Empty : $"{manufacturer.Name}, {manufacturer.Country}";
                Model = decoderDetail.Model;
                Product = decoderDetail.Product;
                Serial = decoderDetail.Serial;
                SolderaArticleNumber = decoderDetail.SolderaArticleNumber;
                AssembledDate = decoderDetail.AssembledDate;
                DecoderUpdateAvailable = decoderDetail.IsFirmwareUpdateAvailable;
                UpdateInfo = decoderDetail.FirmwareUpdateInformation;
                HasDecoderDetails = true;
                OnPropertyChanged(nameof(HasDecoderAddress));
            }
            else
            {
                //abort by token is cancelation requested
                if (cts.IsCancellationRequested)
                {
                    // A canceled read clears the fields and removes the HUD on the main thread,
                    // with no SUSI attempt.
                    IsBusy = false;
                    HasDecoderDetails = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnRemoveHud(this, new System.EventArgs());
                    });
                    return;
                }

                // A second, cancelable HUD replaces the first; its cancel handler clears the busy
                // state, the fields and the HUD right away and then cancels the token.
                progressEvent = new ShowHudEventArgs()
                {
                    HudType = ShowHudEventArgs.eHudType.Activity,
                    Message = BrilaTor.Translation.Translation.GetTranslation("process.initializeDecoder"),
                    CanCancel = true
                };
                progressEvent.Canceled += (sender, e) =>
                {
                    if (cts != null)
                    {
                        IsBusy = false;
                        HasDecoderDetails = false;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnRemoveHud(this, new System.EventArgs());
                        });
                        cts.Cancel(); //send cancel to execute function
                    }
                };
                App.OnShowHud(this, progressEvent);
                await Task.Delay(250);//wait till screen closed


                // Only a DrateViaProgrammer offers the SUSI read; any other object ends with
                // cleared fields.
                if (CurrentObject is DrateViaProgrammer)
                {
                    decoderDetail = await (CurrentObject as DrateViaProgrammer).ReadSusiDetail(cts);

                    //Cancellation by just check if susiDetail is null becauuse it is set to null if canceled
                    if (decoderDetail != null)
                    {
                        // Resetting first clears the fields the SUSI data leaves alone, such as
                        // the update info; the address is then set empty so HasDecoderAddress
                        // turns false.
                        HasDecoderDetails = false;
                        DecoderAddress = string.Empty;
                        ManufacturerId = decoderDetail.ManufacturerId;
                        // The first two characters of the id are parsed as hex before the lookup,
                        // e.g. "2B..." gives 43.
                        var manufacturer = await PlatformDatastore.NmraManufacturer.GetNmraManufacturer(int.Parse(ManufacturerId.Substring(0, 2), System.Globalization.NumberStyles.HexNumber));
                        ManufacturerName = manufacturer == null ? string.Empty : $"{manufacturer.Name}, {manufacturer.Country}";
                        // The model field shows the fixed text SUSI instead of a firmware version.
                        Model = "SUSI";
                        Product = decoderDetail.Product;
                        Serial = decoderDetail.Serial;
                        SolderaArticleNumber = decoderDetail.SolderaArticleNumber;
                        AssembledDate = decoderDetail.AssembledDate;
                        IsBusy = false;
                        HasDecoderDetails = true;
                    }
                    else
                    {
                        IsBusy = false;
                        HasDecoderDetails = false;
                        // The HUD is removed twice with short pauses in between before the
                        // no-decoder alert is shown.
                        App.OnRemoveHud(this, new System.EventArgs());
                        await Task.Delay(100);
                        App.OnRemoveHud(this, new System.EventArgs());
                        await Task.Delay(100);
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(BrilaTor.Translation.Translation.GetTranslation("dialog.noDecoderFoundTitle"), BrilaTor.Translation.Translation.GetTranslation("dialog.noDecoderFoundProgramMessage"), BrilaTor.Translation.Translation.GetTranslation("dialog.ok"));
                    }
                }
                else
                {
                    IsBusy = false;
                    HasDecoderDetails = false;
                }
                // Reached after every fallback outcome, including a successful SUSI read, so the
                // second HUD is removed here.
                App.OnRemoveHud(this, new System.EventArgs());
            }
        }

        #endregion

        #region edit decoder

        public ICommand EditDecoderCommand { get; set; }

        /// <summary>
        /// Finds or builds the locomotive for the current selection, detects its decoder and opens
        /// the editor page for it.
        /// </summary>
        private async void ExecuteEditDecoderCommand()
        {

            iCar locomotiv = null;
            if (IsCommandStationManaged)
            {
                if (SelectedManagedCar is IManagedCar)
                {
                    // The managed car matching the selected id is looked up. If none matches,
                    // locomotiv stays null and nothing is edited.
                    foreach (iCar locomotive in (CurrentObject as BaseCommandStation).CommandStation.Cars)
                    {
                        if(locomotive.Id == ((SelectedManagedCar as IManagedCar).Id))
                        {
                            // On a DrateViaBox the main track is selected as programming interface
                            // before the managed car is used.
                            if((CurrentObject as BaseCommandStation).CommandStation is BrilaTor.Models.CommandStations.Esu.DrateViaBox)
                                ((BrilaTor.Models.CommandStations.Esu.DrateViaBox)(CurrentObject as BaseCommandStation).CommandStation).ProgrammingInterface = BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain;

                            locomotiv = locomotive;
                            break;
                        }
                    }
                }
                else if (SelectedManagedCar is IProgramingTrackCar)
                {
                    // The programming track is addressed as a new locomotive at address 3, and a
                    // DrateViaBox is switched to its single car mode.
                    locomotiv = new Locomotive((CurrentObject as BaseCommandStation).CommandStation, "3");

                    if ((CurrentObject as BaseCommandStation).CommandStation is BrilaTor.Models.CommandStations.Esu.DrateViaBox)
                        ((BrilaTor.Models.CommandStations.Esu.DrateViaBox)(CurrentObject as BaseCommandStation).CommandStation).ProgrammingInterface = BrilaTor.Enums.eCommandStationPowerMode.SingleCarProtocol;
                }
            }
            else
            {
                // On an unmanaged station, a blank address leaves locomotiv null, and so does any
                // object that is not one of the two programmer types; nothing is edited then.
                if(!string.IsNullOrEmpty(CarAddress.Trim()))
                {
                    if (CurrentObject is SolderaProgrammerBoard)
                        locomotiv = new Locomotive((CurrentObject as SolderaProgrammerBoard).CommandStation, CarAddress.Trim());
                    else if (CurrentObject is DrateViaProgrammer)
                        locomotiv = new Locomotive((CurrentObject as DrateViaProgrammer).CommandStation, CarAddress.Trim());
                }
            }

            if (locomotiv == null)
                return;

            // Detection must finish before loading, since the editor receives the loaded decoder.
            await locomotiv.DetectDecoder();

            // The loaded decoder goes to the editor page; CurrentObject stays the station, so the
            // page reads through it again when the user comes back.
            var decoder = BaseDecoder.Load(locomotiv.Decoder);
            // Both automatic flags are set on the detected decoder after loading and stay on while
            // the editor is open.
            locomotiv.Decoder.AutomaticReadConfigurationVariable = true;
            locomotiv.Decoder.AutomaticWriteConfigurationVariable = true;
            // The page is pushed onto the detail of the top modal flyout page if there is one,
            // otherwise onto the main page's navigation.
            await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PushAsync(new MainPage(decoder));
        }
        #endregion

        #region read decoder
        bool hasDecoderDetails = false;
        /// <summary>
        /// Setting false resets every shown field to "-" and clears the update info; setting true
        /// changes no field. HasNoDecoderDetails is notified either way.
        /// </summary>
        public bool HasDecoderDetails { get { return hasDecoderDetails; } set { SetProperty<bool>(ref hasDecoderDetails, value); OnPropertyChanged(nameof(HasNoDecoderDetails)); 
                if (!value)
                {
                    DecoderAddress = "-";
                    ManufacturerId = "-";
                    ManufacturerName = "-";
                    OnPropertyChanged("ModelDescription");
                    Model = "-";
                    UpdateInfo = string.Empty;
                    Product = "-";
                    Serial = "-";
                    AssembledDate = "-";
                    SolderaArticleNumber = "-";
                }
            } 
        }
        public bool HasNoDecoderDetails { get { return !HasDecoderDetails; } }
        string decoderAddress = "-";
        public string DecoderAddress { get { return decoderAddress; } set { SetProperty<string>(ref decoderAddress, value); OnPropertyChanged(nameof(HasDecoderAddress)); } }
        /// <summary>
        /// An empty address, as set by the SUSI read, hides the address; the placeholder "-" still
        /// counts as present.
        /// </summary>
        public bool HasDecoderAddress { get { return !string.IsNullOrEmpty(DecoderAddress); } }
        string manufacturerId = "-";
        /// <summary>
        /// The model label depends on the manufacturer id, so ModelDescription is notified along
        /// with it.
        /// </summary>
        public string ManufacturerId { get { return manufacturerId; } set { SetProperty<string>(ref manufacturerId, value); OnPropertyChanged(nameof(ModelDescription)); } }
        string manufacturerName = "-";
        public string ManufacturerName { get { return manufacturerName; } set { SetProperty<string>(ref manufacturerName, value); } }
        string model = "-";
        public string Model { get { return model; } set { SetProperty<string>(ref model, value); } }
        /// <summary>
        /// Update info is offered only when an update is available and the notes are not empty.
        /// </summary>
        public bool HasUpdateInfo { get { return DecoderUpdateAvailable && (!string.IsNullOrEmpty(UpdateInfo)); } }
        string updateInfo = string.Empty;
        public string UpdateInfo { get { return updateInfo; } set { SetProperty<string>(ref updateInfo, value); OnPropertyChanged(nameof(HasUpdateInfo)); } }

        public ICommand ShowUpdateInfoCommand { get; }

        /// <summary>
        /// Shows the stored release notes in an alert on the main thread; empty notes show nothing.
        /// </summary>
        private void OnShowUpdateInfoCommand()
        {
            if(!string.IsNullOrEmpty(UpdateInfo))
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(BrilaTor.Translation.Translation.GetTranslation("dialog.updateInformationTitle"), UpdateInfo, BrilaTor.Translation.Translation.GetTranslation("dialog.ok"));
                });
        }
        /// <summary>
        /// An exact string match against four ids picks the firmware label; any other id, including
        /// "-" after a reset, gives the model label.
        /// </summary>
        public string ModelDescription { get { return (ManufacturerId.Equals("85") || ManufacturerId.Equals("55") || ManufacturerId.Equals("162") || ManufacturerId.Equals("A2")) == false ? Translation.GetTranslation("label.decoderDetailsModel") : Translation.GetTranslation("label.decoderDetailsFirmware"); } }
        string product = "-";
        public string Product { get { return product; } set { SetProperty<string>(ref product, value); } }
        /// <summary>
        /// The serial counts as present only if something remains once the "-" characters are
        /// removed, so the placeholder "-" gives false.
        /// </summary>
        public bool HasSerial { get { return !string.IsNullOrEmpty(Serial.Replace("-",string.Empty)); } }
        string serial = "-";
        public string Serial { get { return serial; } set { SetProperty<string>(ref serial, value); OnPropertyChanged(nameof(HasSerial)); } }
        string solderaArticleNumber = "-";
        public string SolderaArticleNumber { get { return solderaArticleNumber; } set { SetProperty<string>(ref solderaArticleNumber, value); OnPropertyChanged(nameof(HasSolderaArticleNumber)); } }
        /// <summary>
        /// Zeros are stripped before the test, so a number made only of zeros, such as "0000",
        /// counts as absent.
        /// </summary>
        public bool HasSolderaArticleNumber { get { return !string.IsNullOrEmpty(SolderaArticleNumber.Replace("0","")); } }
        /// <summary>
        /// The placeholder "-" gives false, as with the serial.
        /// </summary>
        public bool HasAssembledDate { get { return !string.IsNullOrEmpty(AssembledDate.Replace("-", string.Empty)); } }
        string assembledDate = "-";
        public string AssembledDate { get { return assembledDate; } set { SetProperty<string>(ref assembledDate, value); OnPropertyChanged(nameof(HasAssembledDate)); } }
        bool decoderUpdateAvailable = false;
        /// <summary>
        /// Both reads set this before UpdateInfo, so the UpdateInfo setter refreshes HasUpdateInfo
        /// with the new value.
        /// </summary>
        public bool DecoderUpdateAvailable { get { return decoderUpdateAvailable; } set { SetProperty<bool>(ref decoderUpdateAvailable, value); } }

        public ICommand UpdateDecoderCommand { get; private set; }

        /// <summary>
        /// Detects the decoder of the chosen car and installs its firmware update under a progress
        /// HUD. On success, or when no decoder loads, it reads the details again.
        /// </summary>
        private async void OnUpdateDecoderCommand()
        {
            // The HUD is shown on the main thread, and the delay gives it time to appear before
            // detection starts.
            Device.BeginInvokeOnMainThread(() =>
            {
                App.OnShowHud(this, new ShowHudEventArgs()
                {
                    HudType = ShowHudEventArgs.eHudType.Activity,
                    Message = BrilaTor.Translation.Translation.GetTranslation("process.readingCV"),
                });
            });
            await Task.Delay(300);

            iCar locomotiv = null;
            if (IsCommandStationManaged)
            {
                if (SelectedManagedCar is IManagedCar)
                {
                    foreach (iCar locomotive in (CurrentObject as BaseCommandStation).CommandStation.Cars)
                    {
                        if (locomotive.Id == ((SelectedManagedCar as IManagedCar).Id))
                        {
                            if ((CurrentObject as BaseCommandStation).CommandStation is BrilaTor.Models.CommandStations.Esu.DrateViaBox) 
                                    ((BrilaTor.Models.CommandStations.Esu.DrateViaBox)(CurrentObject as BaseCommandStation).CommandStation).ProgrammingInterface = BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain;

                            locomotiv = locomotive;
                            break;
                        }
                    }
                }
                else if (SelectedManagedCar is IProgramingTrackCar)
                {
                    // As in the edit command, the programming track is reached through a new
                    // locomotive at address 3.
                    locomotiv = new Locomotive((CurrentObject as BaseCommandStation).CommandStation, "3");

                    if ((CurrentObject as BaseCommandStation).CommandStation is BrilaTor.Models.CommandStations.Esu.DrateViaBox)
                        ((BrilaTor.Models.CommandStations.Esu.DrateViaBox)(CurrentObject as BaseCommandStation).CommandStation).ProgrammingInterface = BrilaTor.Enums.eCommandStationPowerMode.SingleCarProtocol;
                }
            }
            else
            {
                // A blank address uses address 3; either way the station's own command station
                // (the smart programmer's or the programmer board's) drives the locomotive.
                if(string.IsNullOrEmpty(CarAddress.Trim()))
                    locomotiv = new Locomotive((CurrentObject as BaseCommandStation).CommandStation, "3");
                else
                    locomotiv = new Locomotive((CurrentObject as BaseCommandStation).CommandStation, CarAddress.Trim());
            }

            await locomotiv.DetectDecoder();
            locomotiv.Decoder.AutomaticReadConfigurationVariable = true;
            // Automatic reads are on only while the decoder loads and are turned off right after;
            // automatic writes follow the user setting.
            locomotiv.Decoder.AutomaticWriteConfigurationVariable = Datastore.IsWriteCvDirectEnabled;//by setting
            var decoder = BaseDecoder.Load(locomotiv.Decoder);
            locomotiv.Decoder.AutomaticReadConfigurationVariable = false;
            await Task.Delay(300);

            if (decoder != null)
            {
                ProgressStateInfo progressState = new ProgressStateInfo()
                {
                    Message = BrilaTor.Translation.Translation.GetTranslation("progress.initialize"),
                };
                // Progress starts at 1; the handler below copies message and progress from the
                // update state into these HUD arguments whenever they change.
                var hudEventArgs = new ShowHudEventArgs
                {
                    HudType = ShowHudEventArgs.eHudType.Progress,
                    Progress = 1,
                    Message = progressState.Message
                };
                progressState.PropertyChanged += (sender, e) =>
                {
                    hudEventArgs.Message = progressState.Message;
                    hudEventArgs.Progress = progressState.Progress;
                };
                string errorMessageOnFail = BrilaTor.Translation.Translation.GetTranslation("dialog.updateErrorMessage");
                // The default failure text is replaced by the state's message when the update
                // reports an error, so the alert shows the last reported reason.
                progressState.Error += (sender, e) =>
                {
                    errorMessageOnFail = progressState.Message;
                };


                Device.BeginInvokeOnMainThread(() =>
                {
                    App.OnShowHud(this, hudEventArgs);
                });
                await Task.Delay(300);


                bool response = false;
                try
                {
                    // Any exception from the install is swallowed and leaves response false, which
                    // leads to the failure alert.
                    response = await ((IFirmware)decoder).InstallFirmwareUpdate(progressState);
                }
                catch (Exception)
                {
                    //nothing
                }
                await Task.Delay(300);


                if (!response)
                {
                    // On failure the HUD is removed and, after a pause, the error alert appears;
                    // the details are not read again.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnRemoveHud(this, new System.EventArgs());
                    });
                    await Task.Delay(300);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(BrilaTor.Translation.Translation.GetTranslation("dialog.updateErrorTitle"), errorMessageOnFail, BrilaTor.Translation.Translation.GetTranslation("dialog.ok"));

                    });
                    return;
                }
            }

            // Reached on success or when no decoder loaded: the details are read again on the main
            // thread and the HUD is removed.
            Device.BeginInvokeOnMainThread(() =>
            {
                ReadDecoderDetailsCommand.Execute(null);
                OnRemoveHud(this, new System.EventArgs());
            });
        }



        #endregion

        #region copy decoder details
        public ICommand CopyDecoderDetailCommand { get; private set; }

        /// <summary>
        /// Formats the shown details as label and value lines, copies them to the clipboard through
        /// the platform service, then confirms with an alert.
        /// </summary>
        private void OnCopyDecoderDetailCommand()
        {
            try
            {
                // The dictionary, the text and the clipboard call are all built inside this
                // main-thread callback, after scheduling returns.
                Device.BeginInvokeOnMainThread(async () =>
                {


                    Dictionary<string, string> details = new Dictionary<string, string>();
                    details.Add(Translation.GetTranslation("label.decoderDetailsAddress"), DecoderAddress);
                    details.Add(Translation.GetTranslation("label.decoderDetailsManufacturerId"), ManufacturerId);
                    details.Add(Translation.GetTranslation("label.decoderDetailsManufacturerName"), ManufacturerName);
                    // The model row uses the same label as the page: firmware or model, depending
                    // on the manufacturer id.
                    details.Add(ModelDescription, Model);
                    details.Add(Translation.GetTranslation("label.decoderDetailsProduct"), Product);
                    details.Add(Translation.GetTranslation("label.decoderDetailsSerial"), Serial);
                    details.Add(Translation.GetTranslation("label.decoderDetailsAssembledDate"), AssembledDate);
                    // The article number row is added only when the number holds a digit other
                    // than zero.
                    if (HasSolderaArticleNumber)
                        details.Add(Translation.GetTranslation("label.decoderDetailsSolderaNumber"), SolderaArticleNumber);

                    int longestKey = 0;
                    foreach (var key in details.Keys)
                    {
                        if (key.Length > longestKey)
                            longestKey = key.Length;
                    }

                    StringBuilder clipboard = new StringBuilder();
                    foreach (var detail in details)
                    {
                        // Each value starts two columns after the longest label, e.g. with a
                        // longest label of 12 characters, "Serial" (6) is followed by its colon
                        // and 8 spaces.
                        clipboard.Append($"{detail.Key}:{new string(' ', longestKey + 2 - detail.Key.Length)}{detail.Value}\n");
                    }

                    var service = Xamarin.Forms.DependencyService.Get<IPlatformSpecificCode>();
                    // With no platform service registered nothing is copied, but the confirmation
                    // alert still appears.
                    if (service != null)
                        await service.CopyToClipboard(clipboard.ToString());

                    await Task.Delay(300);
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(BrilaTor.Translation.Translation.GetTranslation("dialog.copyToClipboardTitle"), BrilaTor.Translation.Translation.GetTranslation("dialog.copyToClipboardDecoderDetailsMessage"), BrilaTor.Translation.Translation.GetTranslation("dialog.ok"));
                });
            }
            catch (System.Exception)
            {

            }
        }
        #endregion
        #endregion
    }
}
