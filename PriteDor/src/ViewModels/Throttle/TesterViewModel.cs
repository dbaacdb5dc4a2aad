/*
 * Backs a throttle-tester screen built around one device object, whose implemented interfaces
 * (tester, command station, programming track, CV access, managed cars) decide which features
 * work. The constructor subscribes to the tester's motor and auxiliary events and to
 * command-station power events. Setting IsLoaded then enables or disables the tester, hooks or
 * unhooks further handlers and switches track power. The app-wide TemporaryCar is the shared
 * locomotive: address and decoder detection read CVs on the programming track and rebuild it, and
 * assigning it to Car rebuilds the Functions and Equipments lists. Target speed and direction go
 * to the car as new Speed values, while motor readings from the tester feed the CurrentSpeed
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Translation;
using PriteDor.Controls;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using PriteDor.ViewModels;
using PriteDor.Views;
using PriteDor.Views.CV;
using Xamarin.Forms;
using static BrilaTor.EventArgs.ShowHudEventArgs;
using ZendalixIntelliDrive = BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive;

namespace PriteDor.ViewModels.Throttle
{
    /// <summary>
    /// Most properties either read live state from CurrentObject through interface checks or wrap
    /// the app-wide TemporaryCar, so the same instance can serve a device that lacks some of the
    /// features.
    /// </summary>
    public class TesterViewModel : BaseViewModel
    {
        /// <summary>
        /// The device passed to the constructor. Every feature test in this class is a type check
        /// against it, so a device that implements none of the interfaces gives a screen whose
        /// commands do nothing.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Last reported track output, already scaled to volts and amperes by the power-state
        /// handler or copied from the device when the view loads.
        /// </summary>
        private decimal voltage = 0;

        private decimal current = 0;
        /// <summary>
        /// Text of the address entry box. It starts at "3", which is also the fallback address used
        /// when the text does not parse.
        /// </summary>
        private string carAddress = "3";
        /// <summary>
        /// Set once an address was typed or detection failed. While false, a typed address replaces
        /// TemporaryCar with a fresh locomotive; while true, it only renames the existing one.
        /// </summary>
        private bool carAddressHasChanged = false;
        private iCar car = null;
        private string name = string.Empty;
        /// <summary>
        /// Target direction and speed stay null until first read or set, so the getters can fill
        /// them lazily from the locomotive's current Speed.
        /// </summary>
        private eDirections? targetDirection = null;
        private ICar[] cars = null;
        private bool hasCarAddress = false;
        private byte? targetSpeed = null;
        /// <summary>
        /// The most recent motor reading from the tester. It is null before the first event and
        /// after Car is replaced, and every CurrentSpeed* getter returns its idle value while it is
        /// null.
        /// </summary>
        private TesterMotorStateChangedArgs currentSpeed = null;
        /// <summary>
        /// Measured speed copied from the car's RealSpeed property changes; when present it adds a
        /// second line to TargetSpeedText.
        /// </summary>
        private ushort? realSpeed = null;
        private ImageSource imagePath = null;

        /// <summary>
        /// Becomes true after the first NEM651 toggle that gets past the confirmation check, so the
        /// enable dialog is asked for at most once per view model.
        /// </summary>
        private bool isToggleTesterNem651StateDialogShown = false;

        /// <summary>
        /// Rebuilt by the Car setter, with one button for each function the decoder returns between
        /// 0 and NumberOfSupportedFunctions.
        /// </summary>
        public ObservableCollection<FunctionButtonControl> Functions { get; private set; } = new ObservableCollection<FunctionButtonControl>();
        /// <summary>
        /// Filled from the product-information lookup in the Car setter, each entry bound to the
        /// current car before it is wrapped.
        /// </summary>
        public ObservableCollection<SimulationViewModel.LocomotiveDetailEquipmentViewModel> Equipments { get; private set; } = new ObservableCollection<SimulationViewModel.LocomotiveDetailEquipmentViewModel>();

        #region FS Tester

        /// <summary>
        /// Icon paths used by CurrentSpeedIcon: the top arrow, the bottom arrow, and a dash for a
        /// stopped or missing motor reading.
        /// </summary>
        public string CurrentSpeedIconBackward = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.editor, "vertical_align_top");
        public string CurrentSpeedIconForward = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.editor, "vertical_align_bottom");
        public string CurrentSpeedIconStop = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.content, "remove");

        /// <summary>
        /// Both colours are read from application resources when the object is built, so
        /// Application.Current and the "LabelInactive" key must exist by then.
        /// </summary>
        private Color currentSpeedTopTextColor = (Color)Application.Current.Resources["LabelInactive"];
        private Color currentSpeedButtomTextColor = (Color)Application.Current.Resources["LabelInactive"];

        #endregion FS Tester

        /// <summary>
        /// Wires every event handler and command once. Handlers added here are never removed by
        /// this class, so they live as long as CurrentObject keeps raising events.
        /// </summary>
        public TesterViewModel(object currentObject)
        {
            CurrentObject = currentObject;
            Title = Translation.GetTranslation("title.throttleTester");

            #region Bind Values

            // Auxiliary and motor readings only exist on tester devices; a plain command station
            // skips this block.
            if (CurrentObject is Interfaces.CommandStation.ITester tester)
            {
                // Turns a PWM report for one connector into a coarse brightness step on the
                // matching connector of Car. Nothing happens when no car is assigned or no
                // connector has that physical name.
                tester.TesterAuxiliaryStateChanged += (sender, e) =>
                {
                    if (Car != null)
                    {
                        // Duty cycle as a percentage rounded to a whole number. Interval 0 counts
                        // as fully on (100) and ushort.MaxValue counts as off (0). For example,
                        // PWM 30 over Interval 120 gives 25.
                        byte value = (byte)(e.Interval == 0 ? 100 : (e.Interval == ushort.MaxValue ? 0 : Math.Round((e.PWM * 100) / (double)e.Interval)));

                        // The connectors searched here are the ten AUX entries the CarAddress
                        // setter adds to a new TemporaryCar.
                        for (int i = 0; i < Car.Connectors.Count; i++)
                        {
                            if (Car.Connectors[i].NamePhysical == e.Connector)
                            {
                                // Buckets are ten points wide and centred on multiples of ten.
                                // Values below 5 are off and 95 or more is full, so the example
                                // value 25 falls into the "below 35" bucket, AuxStep_13.
                                if (value < 5)
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_0;
                                }
                                else if (value < 15)
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_11;
                                }
                                else if (value < 25)
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_12;
                                }
                                else if (value < 35)
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_13;
                                }
                                else if (value < 45)
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_14;
                                }
                                else if (value < 55)
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_15;
                                }
                                else if (value < 65)
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_16;
                                }
                                else if (value < 75)
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_17;
                                }
                                else if (value < 85)
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_18;
                                }
                                else if (value < 95)
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_19;
                                }
                                else
                                {
                                    Car.Connectors[i].State = eConnectorState.AuxStep_100;
                                }
                                // Physical names are matched one to one, so the search stops at
                                // the first hit.
                                break;
                            }
                        }
                    }
                };

                // Keeps the latest motor reading and raises change notices for the three derived
                // display properties, which are computed from it on read.
                tester.TesterMotorStateChanged += (sender, e) =>
                {
                    currentSpeed = e;
                    OnPropertyChanged(nameof(CurrentSpeed));
                    OnPropertyChanged(nameof(CurrentSpeedIcon));
                    OnPropertyChanged(nameof(CurrentSpeedRpm));
                    // The raw Speed value picks the label colours: above 280 the top label
                    // switches to the background colour, and above 36 the bottom one does.
                    CurrentSpeedTopTextColor = e.Speed > 280 ? (Color)Application.Current.Resources["BackgroundPrimary"] : (Color)Application.Current.Resources["LabelActive"];
                    CurrentSpeedBottomTextColor = e.Speed > 36 ? (Color)Application.Current.Resources["BackgroundPrimary"] : (Color)Application.Current.Resources["LabelActive"];
                };
            }

            // Power events exist on any command station, tester or not, and keep the power state
            // and voltage label in step.
            if (CurrentObject is Interfaces.CommandStation.ICommandStation)
            {
                (CurrentObject as Interfaces.CommandStation.ICommandStation).PowerModeChanged += (sender, e) =>
                {
                    // The voltage label is refreshed on the UI thread because the event may arrive
                    // on another thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged(nameof(TrackPowerState));
                        OnPropertyChanged(nameof(VoltageText));
                    });
                    OnPropertyChanged(nameof(TrackPowerState));
                };

                (CurrentObject as Interfaces.CommandStation.ICommandStation).TrackPowerStateChanged += (sender, e) =>
                {
                    // Raw readings are divided by 100 and 1000 to get the values shown in volts
                    // and amperes, so 1850 and 250 become 18.50 V and 0.250 A.
                    SetProperty(ref voltage, e.Voltage / 100M);
                    SetProperty(ref current, e.Current / 1000M);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged(nameof(VoltageText));
                    });
                };
            }
            #endregion Bind Values

            // Commands are built after all the event wiring; each points at a private handler
            // below.
            ToggleTargetDirectionCommand = new Command(OnToggleTargetDirectionCommand);
            TargetSpeedStopCommand = new Command(ExecuteTargetSpeedStopCommand);
            EditCurrentCarDecoderCommand = new Command(ExecuteEditCurrentCarDecoderCommand);
            DetectLocoAddressCommand = new Command(OnDetectLocoAddressCommand);
            DetectLocoDecoderCommand = new Command(OnDetectLocoDecoderCommand);
            ToggleTesterNem651StateCommand = new Command(OnToggleTesterNem651StateCommand);
        }

        /// <summary>
        /// When the app replaces TemporaryCar, the speed-measurement handler is attached to the new
        /// car. Removing before adding keeps a repeated notice from attaching it twice.
        /// </summary>
        private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to TemporaryCar matters here; other app properties are ignored.
            if (e.PropertyName.Equals(nameof(App.TemporaryCar)))
            {
                (App.Current as App).TemporaryCar.PropertyChanged -= TemporaryCar_PropertyChanged;
                (App.Current as App).TemporaryCar.PropertyChanged += TemporaryCar_PropertyChanged;
            }
        }

        /// <summary>
        /// Copies the car's measured speed into RealSpeed, which in turn refreshes TargetSpeedText.
        /// </summary>
        private void TemporaryCar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is iCar car && e.PropertyName.Equals(nameof(car.RealSpeed)))
            {
                RealSpeed = car.RealSpeed;
            }
        }

        #region Methodes

        /// <summary>
        /// Loading and unloading the screen drive the device: true enables the tester, hooks
        /// handlers and powers the track, and false reverses this and switches track power off.
        /// </summary>
        public override bool IsLoaded
        {
            get => base.IsLoaded;
            set
            {
                // The tester follows the screen's visibility, so it runs only while the view is
                // loaded.
                IsTesterEnabled = value;
                if (value)
                {
                    (App.Current as App).PropertyChanged -= App_PropertyChanged;
                    (App.Current as App).PropertyChanged += App_PropertyChanged;

                    // Seeds the voltage label from the device's current output, because
                    // TrackPowerStateChanged may not fire until something changes.
                    if (CurrentObject is Interfaces.CommandStation.ICurrentStateInformation currentStateInformation)
                    {
                        voltage = currentStateInformation.CurrentOutputVoltage;
                        current = currentStateInformation.CurrentOutputCurrent;
                        OnPropertyChanged(nameof(VoltageText));
                    }

                    // A typed address is offered only when the device manages no car list of its
                    // own; otherwise the car picker is used.
                    HasCarAddress = true;
                    if (CurrentObject is Interfaces.CommandStation.IManagedCars ics && ics.HasManagedCars)
                    {
                        HasCarAddress = false;
                    }
                    OnPropertyChanged(nameof(HasCars));
                    OnPropertyChanged(nameof(HasNoCars));

                    // With no TemporaryCar yet, a locomotive at address 3 is created and address
                    // detection starts on a worker task. When one exists and the device is the
                    // programmer, the screen reuses it instead.
                    if (HasCarAddress)
                    {
                        if ((App.Current as App).TemporaryCar == null)
                        {
                            (App.Current as App).TemporaryCar = new Locomotive((CurrentObject as DrateViaProgrammer).CommandStation, "3");
                            Car = (App.Current as App).TemporaryCar;
                            OnPropertyChanged(nameof(Functions));
                            OnPropertyChanged(nameof(HasCar));
                            // Detection awaits programming-track reads, so it runs off the calling
                            // thread; the UI work inside it is marshalled back with
                            // BeginInvokeOnMainThread.
                            Task.Run(() =>
                            {
                                OnDetectLocoAddressCommand();
                            });
                        }
                        else if (CurrentObject is DrateViaProgrammer)
                        {
                            (App.Current as App).TemporaryCar.PropertyChanged += TemporaryCar_PropertyChanged;
                            // The entry box is synced to the reused car's decoder address, and the
                            // changed flag is cleared so the next typed address builds a new
                            // locomotive.
                            CarAddressHasChanged = false;
                            carAddress = (App.Current as App).TemporaryCar.Decoder.Address.ToString();
                            Car = (App.Current as App).TemporaryCar;
                            OnPropertyChanged(nameof(Functions));
                            OnPropertyChanged(nameof(CarAddress));
                            OnPropertyChanged(nameof(CarAddressHasChanged));

                            (CurrentObject as DrateViaProgrammer).TrackPowerState = true;
                            (CurrentObject as DrateViaProgrammer).CommandStation.IsAutoSendLoco = true;

                            (CurrentObject as DrateViaProgrammer).PropertyChanged += CommandStation_PropertyChanged;

                            // Writes the current true value back to the tester, which re-applies
                            // the NEM651 state on return and raises the notification for it.
                            if (IsTesterNem651Enabled)
                            {
                                IsTesterNem651Enabled = true;
                            }
                        }
                    }
                }
                else
                {
                    (App.Current as App).PropertyChanged -= App_PropertyChanged;

                    // TemporaryCar can still be null here if the screen unloads before one was
                    // created.
                    if ((App.Current as App).TemporaryCar != null)
                    {
                        (App.Current as App).TemporaryCar.PropertyChanged -= TemporaryCar_PropertyChanged;
                    }

                    (CurrentObject as Interfaces.CommandStation.ICommandStation).TrackPowerState = false;

                    // Only the programmer has auto-send and the property relay that were turned on
                    // while loading.
                    if (CurrentObject is DrateViaProgrammer)
                    {
                        (CurrentObject as DrateViaProgrammer).CommandStation.IsAutoSendLoco = false;
                        (CurrentObject as DrateViaProgrammer).PropertyChanged -= CommandStation_PropertyChanged;
                    }
                }

                // The short-circuit alert is attached only while the view is loaded, so it cannot
                // pop up over other pages.
                if (CurrentObject is Interfaces.CommandStation.ICommandStation)
                {
                    if (value)
                    {
                        (CurrentObject as Interfaces.CommandStation.ICommandStation).ShortCircuitOccurred += CommandStation_ShortCircuitOccurred;
                    }
                    else
                    {
                        (CurrentObject as Interfaces.CommandStation.ICommandStation).ShortCircuitOccurred -= CommandStation_ShortCircuitOccurred;
                    }
                }

                // The base value is set last, so the tester and track state are already switched
                // by the time IsLoaded reads back the new value.
                base.IsLoaded = value;
            }
        }

        #region Voltage

        public decimal Voltage => voltage;

        public decimal Current => current;

        /// <summary>
        /// Shows voltage and current only when the UI is not in the default mode and the track is
        /// powered, e.g. "18.50 V\n0.250 A"; otherwise the translated "off" label.
        /// </summary>
        public string VoltageText => HasVoltageText && (CurrentObject as Interfaces.CommandStation.ICommandStation).TrackPowerState ? $"{Voltage:0.00} V\n{Current:0.000} A" : Translation.GetTranslation("label.off");

        public bool HasVoltageText => Datastore.ApplicationUserInterfaceMode != PriteDor.Enums.eUserInterfaceMode.Default;

        /// <summary>
        /// Raised by the command station from any thread. The alert is shown on the UI thread, and
        /// the handler returns without waiting for the user.
        /// </summary>
        private void CommandStation_ShortCircuitOccurred(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.shortCircuitTitle"), Translation.GetTranslation("dialog.shortCircuitMessage"), Translation.GetTranslation("dialog.ok"));
            });
        }

        /// <summary>
        /// Relays the programmer's NEM651 flag so the bound switch updates when the device changes
        /// it.
        /// </summary>
        private void CommandStation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DrateViaProgrammer.IsTesterNem651Enabled))
            {
                OnPropertyChanged(nameof(IsTesterNem651Enabled));
            }
        }

        #endregion Voltage

        #region CarAddress

        public Command DetectLocoAddressCommand { get; private set; }

        /// <summary>
        /// Reads the decoder address from the programming track and, on success, goes on to full
        /// decoder detection. Nothing happens unless the device supports both the programming track
        /// and CV reads.
        /// </summary>
        private async void OnDetectLocoAddressCommand()
        {
            if (CurrentObject is IProgramingTrack programingTrack &&
                CurrentObject is IConfigurationVariable configurationVariable)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs()
                    {
                        HudType = eHudType.Default,
                        Message = Translation.GetTranslation("process.discoverDecoder")
                    });
                });

                // Gives the HUD time to appear before the blocking CV reads start.
                await Task.Delay(500);

                programingTrack.IsProgramingTrackEnabled = true;

                // CV29 holds the decoder configuration. Bit 5 (value 32) selects long addressing,
                // where the address sits in CV17/CV18; otherwise CV1 holds the short address.
                byte cv29 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 29);

                ushort address = 0;

                if ((cv29 & 32) > 0)
                {
                    byte cv17 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 17);
                    byte cv18 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 18);

                    // For example, a CV29 of 38 has bit 32 set, so CV17 and CV18 are read and
                    // combined; a CV29 of 6 falls to CV1.
                    address = iDecoder.ConvertLongAddress(cv17, cv18);
                }
                else
                {
                    byte cv1 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 1);
                    address = cv1;
                }

                // A zero address means nothing usable was read, so the car is left unchanged and
                // the user is allowed to type an address.
                if (address > 0)
                {
                    (App.Current as App).TemporaryCar.Id = address.ToString();
                    (App.Current as App).TemporaryCar.Decoder.Address = address;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        carAddress = address.ToString();
                        OnPropertyChanged(nameof(CarAddress));
                    });

                    // This call shows its own HUD and removes it when done, so this method does
                    // not remove the HUD on the success path.
                    OnDetectLocoDecoderCommand();
                }
                else
                {
                    // Marks the address as user-editable and waits briefly before hiding the HUD,
                    // so the message does not just flash.
                    CarAddressHasChanged = true;
                    await Task.Delay(500);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                    });
                }
            }
        }

        public Command DetectLocoDecoderCommand { get; private set; }

        /// <summary>
        /// Rebuilds TemporaryCar from the typed address, identifies the decoder over the
        /// programming track, fills its data, and returns power to the main track before making it
        /// the current Car. The HUD is removed at the end whatever the outcome.
        /// </summary>
        private async void OnDetectLocoDecoderCommand()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs()
                {
                    HudType = eHudType.Default,
                    Message = Translation.GetTranslation("process.initializeDecoder")
                });
            });

            // Lets the HUD render before the blocking work below.
            await Task.Delay(500);

            bool decoderDetected = false;

            // Without programming-track and CV support, decoderDetected stays false and the
            // address box is marked as changed.
            if (CurrentObject is IProgramingTrack programingTrack &&
                CurrentObject is IConfigurationVariable configurationVariable)
            {
                (App.Current as App).TemporaryCar = new Locomotive((CurrentObject as DrateViaProgrammer).CommandStation, CarAddress);

                // CV reads answer only on the programming track, so it is switched on before any
                // read.
                programingTrack.IsProgramingTrackEnabled = true;

                // A CV1 of 0 is treated as no decoder present, and the whole detection is skipped.
                byte cv1 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 1);
                if (cv1 > 0)
                {
                    await (App.Current as App).TemporaryCar.DetectDecoder();
                    // This decoder type can read its CVs in one block. Its address is then worked
                    // out again from the cached CV29, CV17, CV18 and CV1 values, with a missing
                    // cached value counted as 0.
                    if ((App.Current as App).TemporaryCar.Decoder is ZendalixIntelliDrive)
                    {
                        // When the block read fails, the address is kept as typed and only
                        // automatic CV reading is switched on.
                        if (await ((App.Current as App).TemporaryCar.Decoder as ZendalixIntelliDrive).ReadBlockCvs())
                        {
                            //update address
                            byte cv29 = (App.Current as App).TemporaryCar.Decoder.GetConfigurationVariableStorage(0, 0, 29).Decoder ?? 0;

                            ushort address = 0;

                            // Same CV29 bit-5 rule as in address detection, applied to cached
                            // values instead of live reads.
                            if ((cv29 & 32) > 0)
                            {
                                byte cv17 = (App.Current as App).TemporaryCar.Decoder.GetConfigurationVariableStorage(0, 0, 17).Decoder ?? 0;
                                byte cv18 = (App.Current as App).TemporaryCar.Decoder.GetConfigurationVariableStorage(0, 0, 18).Decoder ?? 0;

                                address = iDecoder.ConvertLongAddress(cv17, cv18);
                            }
                            else
                            {
                                address = (App.Current as App).TemporaryCar.Decoder.GetConfigurationVariableStorage(0, 0, 1).Decoder ?? 0;
                            }

                            // The car and the entry box are updated only when the block gives a
                            // nonzero address that differs from the current one.
                            if (address > 0 && address != (App.Current as App).TemporaryCar.Decoder.Address)
                            {
                                (App.Current as App).TemporaryCar.Id = address.ToString();
                                (App.Current as App).TemporaryCar.Decoder.Address = address;

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    carAddress = address.ToString();
                                    OnPropertyChanged(nameof(CarAddress));
                                });
                            }
                        }
                        (App.Current as App).TemporaryCar.Decoder.AutomaticReadConfigurationVariable = true;
                    }
                    else
                    {
                        (App.Current as App).TemporaryCar.Decoder.ConnectorPlug = eConnectorPlug.NemMotor;
                        (CurrentObject as DrateViaProgrammer).CommandStation.PowerMode = (ushort)eCommandStationPowerMode.TrackDigitalProg;
                        // Other decoders get the NEM motor plug and a switch to the digital
                        // programming power mode, with a pause that gives the station time to
                        // change modes before CV reading is enabled.
                        await Task.Delay(1500);

                        (App.Current as App).TemporaryCar.Decoder.AutomaticReadConfigurationVariable = true;
                    }

                    // RailCom is set up while the car is still the detection target, before power
                    // moves back to the main track.
                    await (App.Current as App).TemporaryCar.InitRailcom();

                    // The product lookup runs only when the decoder reported an article number;
                    // the result is awaited synchronously.
                    if (!string.IsNullOrEmpty((App.Current as App).TemporaryCar.Decoder.SolderaArticleNumber))
                    {
                        SolderaProductInformation solderaProductInformation = AsyncHelpers.RunSync(() =>
                        {
                            return SolderaProductInformation.GetProductInformation((App.Current as App).TemporaryCar.Decoder.SolderaArticleNumber);
                        });

                        if (solderaProductInformation != null)
                        {
                            // The loop variable is a byte, so at most 255 decoder functions are
                            // walked.
                            for (byte f = 0; f < (App.Current as App).TemporaryCar.Decoder.Functions.Count; f++)
                            {
                                // A stored name is used only for functions that have no name yet,
                                // where the product data has an "F<number>" entry whose RailCom
                                // icon matches the decoder's. For example, F0 with an empty name
                                // and a matching icon takes the product's F0 name.
                                if ((App.Current as App).TemporaryCar.Decoder.Functions[f].Name.IsEmpty &&
                                        solderaProductInformation.Functionkeys.ContainsKey($"F{(App.Current as App).TemporaryCar.Decoder.Functions[f].Number}") &&
                                        solderaProductInformation.Functionkeys[$"F{(App.Current as App).TemporaryCar.Decoder.Functions[f].Number}"].IconRailcom == (byte)(App.Current as App).TemporaryCar.Decoder.Functions[f].RailcomIcon)
                                {
                                    (App.Current as App).TemporaryCar.Decoder.Functions[f].Name = solderaProductInformation.Functionkeys[$"F{(App.Current as App).TemporaryCar.Decoder.Functions[f].Number}"].Name;
                                }
                            }
                        }
                    }

                    (CurrentObject as DrateViaProgrammer).CommandStation.PowerMode = (ushort)eCommandStationPowerMode.TrackDigitalMain;
                    (CurrentObject as DrateViaProgrammer).CommandStation.IsAutoSendLoco = true;
                    // Power goes back to the main track with auto-send on, so the new car can be
                    // driven, and the pause lets the mode change settle first.
                    await Task.Delay(500);

                    decoderDetected = true;
                }
            }

            // Car assignment and the notifications run on the UI thread, because the Car setter
            // rebuilds bound collections.
            if (decoderDetected)
            {
                // The decoder's speed is seeded from the tester's measured CurrentSpeed, cast to a
                // byte, and the current TargetDirection, so the throttle starts from what the
                // motor is doing.
                Device.BeginInvokeOnMainThread(() =>
                {
                    (App.Current as App).TemporaryCar.Decoder.Speed = new Speed((byte)CurrentSpeed, TargetDirection);
                    CarAddressHasChanged = false;
                    Car = (App.Current as App).TemporaryCar;
                    OnPropertyChanged("CarName");
                    OnPropertyChanged(nameof(HasCar));
                    OnPropertyChanged("HasCarName");
                    OnPropertyChanged(nameof(Functions));
                    OnPropertyChanged(nameof(CarAddressHasChanged));
                });
            }
            else
            {
                // After a failed detection the address box becomes the way in, and later typing
                // only renames the existing car.
                Device.BeginInvokeOnMainThread(() =>
               {
                   CarAddressHasChanged = true;
               });
            }

            // Keeps the HUD visible briefly on both outcomes before removing it.
            await Task.Delay(500);

            Device.BeginInvokeOnMainThread(() =>
            {
                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
            });
        }

        /// <summary>
        /// Typed addresses take effect only while the view is loaded and only when the text differs
        /// from TemporaryCar.Id. The first such change builds a new locomotive; later ones rename
        /// it.
        /// </summary>
        public string CarAddress
        {
            get => carAddress;
            set
            {
                // While unloaded, assignments are dropped entirely, even the stored text, so
                // bindings restoring an old value cannot rebuild the car.
                if (IsLoaded)
                {
                    SetProperty(ref carAddress, value);
                    // Comparing with TemporaryCar.Id stops the detection code's own address writes
                    // from building another car.
                    if (!CarAddress.Equals((App.Current as App).TemporaryCar.Id))
                    {
                        // The first typed address replaces the car. Text that is not a valid
                        // ushort, such as "abc" or "70000", falls back to address 3.
                        if (!CarAddressHasChanged)
                        {
                            // TryParse overwrites this 3 with 0 on failure, which is why the
                            // fallback branch uses the literal "3".
                            ushort address = 3;
                            if (ushort.TryParse(CarAddress, out address))
                            {
                                (App.Current as App).TemporaryCar = new Locomotive((CurrentObject as DrateViaProgrammer).CommandStation, address.ToString());
                            }
                            else
                            {
                                (App.Current as App).TemporaryCar = new Locomotive((CurrentObject as DrateViaProgrammer).CommandStation, "3");
                            }

                            (App.Current as App).TemporaryCar.Connectors.Add(new Connector(eConnectorPhysical.AUX0_FRONT, eConnectorType.None, eConnectorState.AuxStep_0));
                            (App.Current as App).TemporaryCar.Connectors.Add(new Connector(eConnectorPhysical.AUX0_REAR, eConnectorType.None, eConnectorState.AuxStep_0));
                            (App.Current as App).TemporaryCar.Connectors.Add(new Connector(eConnectorPhysical.AUX1, eConnectorType.None, eConnectorState.AuxStep_0));
                            (App.Current as App).TemporaryCar.Connectors.Add(new Connector(eConnectorPhysical.AUX2, eConnectorType.None, eConnectorState.AuxStep_0));
                            (App.Current as App).TemporaryCar.Connectors.Add(new Connector(eConnectorPhysical.AUX3, eConnectorType.None, eConnectorState.AuxStep_0));
                            (App.Current as App).TemporaryCar.Connectors.Add(new Connector(eConnectorPhysical.AUX4, eConnectorType.None, eConnectorState.AuxStep_0));
                            (App.Current as App).TemporaryCar.Connectors.Add(new Connector(eConnectorPhysical.AUX5, eConnectorType.None, eConnectorState.AuxStep_0));
                            (App.Current as App).TemporaryCar.Connectors.Add(new Connector(eConnectorPhysical.AUX6, eConnectorType.None, eConnectorState.AuxStep_0));
                            (App.Current as App).TemporaryCar.Connectors.Add(new Connector(eConnectorPhysical.AUX7, eConnectorType.None, eConnectorState.AuxStep_0));
                            (App.Current as App).TemporaryCar.Connectors.Add(new Connector(eConnectorPhysical.AUX8, eConnectorType.None, eConnectorState.AuxStep_0));

                            // A freshly built car gets the ten AUX connectors the auxiliary-state
                            // handler looks up, all starting at step 0. The flag is set so the
                            // next typed address only renames this car.
                            CarAddressHasChanged = true;
                            Car = (App.Current as App).TemporaryCar;
                            OnPropertyChanged("CarName");
                            OnPropertyChanged("HasCarName");
                            OnPropertyChanged(nameof(HasCar));
                            OnPropertyChanged(nameof(Car));
                            OnPropertyChanged(nameof(CarAddressHasChanged));
                        }
                        else
                        {
                            // The car already exists, so only its Id and decoder address change,
                            // again with 3 as the fallback for text that does not parse.
                            ushort address = 3;
                            if (ushort.TryParse(CarAddress, out address))
                            {
                                (App.Current as App).TemporaryCar.Id = address.ToString();
                                (App.Current as App).TemporaryCar.Decoder.Address = address;
                            }
                            else
                            {
                                (App.Current as App).TemporaryCar.Id = "3";
                                (App.Current as App).TemporaryCar.Decoder.Address = 3;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bound to the UI to show that the address came from typing rather than from detection.
        /// </summary>
        public bool CarAddressHasChanged
        {
            get => carAddressHasChanged;
            set => SetProperty(ref carAddressHasChanged, value);
        }

        #endregion CarAddress

        /// <summary>
        /// Notified by the Car setter both before and after the new value, so bindings briefly see
        /// no car while the lists are rebuilt.
        /// </summary>
        public bool HasCar => Car != null;

        #region Tester

        /// <summary>
        /// Passes straight through to the tester; reads as false and ignores writes when
        /// CurrentObject is not a tester.
        /// </summary>
        public bool IsTesterEnabled
        {
            get => CurrentObject is Interfaces.CommandStation.ITester tester && tester.IsTesterEnabled;
            set
            {
                if (CurrentObject is Interfaces.CommandStation.ITester tester)
                {
                    tester.IsTesterEnabled = value;
                }
            }
        }

        #endregion Tester

        #region Car

        /// <summary>
        /// The setter needs a non-null car because it reads Name and Decoder right away. It drops
        /// the previous car's motor reading, functions and equipment, then reloads speed,
        /// direction, image, equipment and function buttons from the new one.
        /// </summary>
        public iCar Car
        {
            get => car;
            set
            {
                // Clearing the field first lets HasCar report false while Functions and Equipments
                // are emptied.
                car = null;
                OnPropertyChanged(nameof(HasCar));
                currentSpeed = null;
                Functions.Clear();
                Equipments.Clear();

                car = value;

                // Goes through the Name setter, which writes the same name back onto the car.
                Name = Car.Name;

                Title = $"{Translation.GetTranslation("title.throttleTester")} - {Car.Name}";

                // The backing fields are set directly so that the TargetSpeed and TargetDirection
                // setters do not send a new Speed to the car during the swap.
                targetSpeed = Car.Decoder.Speed.Step;
                OnPropertyChanged(nameof(Speed));
                OnPropertyChanged(nameof(TargetSpeed));
                // Any direction other than Forward, Stop included, is shown as Backward.
                targetDirection = Car.Decoder.Speed.Direction == eDirections.Forward ? eDirections.Forward : eDirections.Backward;
                OnPropertyChanged(nameof(TargetDirection));
                OnPropertyChanged(nameof(TargetDirectionIcon));

                ImagePath = null;
                // Blocks until the product lookup finishes. With no result, the image stays
                // cleared and the equipment list stays empty.
                SolderaProductInformation solderaProductInformation = AsyncHelpers.RunSync(async () => await SolderaProductInformation.GetProductInformation(Car.Decoder.SolderaArticleNumber));
                if (solderaProductInformation != null)
                {
                    if (solderaProductInformation.Schematic != null)
                    {
                        ImagePath = ImageSource.FromStream(() => new MemoryStream(solderaProductInformation.Schematic.Data));
                    }

                    if (solderaProductInformation.Equipments != null)
                    {
                        for (int i = 0; i < solderaProductInformation.Equipments.Length; i++)
                        {
                            solderaProductInformation.Equipments[i].BindToCar(Car);
                            Equipments.Add(new SimulationViewModel.LocomotiveDetailEquipmentViewModel(solderaProductInformation.Equipments[i]));
                        }
                    }
                }

                // The bound is inclusive, so a decoder that supports functions 0 to 28 gives up to
                // 29 buttons; indices where GetFunction returns null are skipped.
                for (byte i = 0; i <= Car.Decoder.NumberOfSupportedFunctions; i++)
                {
                    Function function = Car.GetFunction(i);
                    if (function != null)
                    {
                        Functions.Add(new FunctionButtonControl(function));
                    }
                }

                OnPropertyChanged(nameof(Locomotive));
                OnPropertyChanged(nameof(HasCar));
                OnPropertyChanged(nameof(Car));
            }
        }

        /// <summary>
        /// Renaming also renames the current car, so the name field is the only place the car name
        /// is edited.
        /// </summary>
        public string Name
        {
            get => name;
            set
            {
                if (Car != null)
                {
                    Car.Name = value;
                }

                SetProperty(ref name, value);
            }
        }

        public Command EditCurrentCarDecoderCommand { get; private set; }

        /// <summary>
        /// Opens the CV editor for TemporaryCar, first detecting the decoder if it is still
        /// unknown. The page depends on the UI mode, and a plain push or a modal push is chosen to
        /// fit the current navigation.
        /// </summary>
        private async void ExecuteEditCurrentCarDecoderCommand()
        {
            if ((App.Current as App).TemporaryCar != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs()
                    {
                        HudType = eHudType.Default,
                        Message = Translation.GetTranslation("process.loading")
                    });
                });

                await Task.Delay(150);

                // Detection is only run for an unknown decoder, so a decoder found earlier is
                // reused.
                if ((App.Current as App).TemporaryCar.Decoder is UnknowDecoder)
                {
                    await (App.Current as App).TemporaryCar.DetectDecoder();
                }
                // The editor works on the decoder returned by BaseDecoder.Load; automatic CV
                // reading is switched on, and direct writing follows the Datastore setting.
                BaseDecoder curenttDecoder = BaseDecoder.Load((App.Current as App).TemporaryCar.Decoder);

                (App.Current as App).TemporaryCar.Decoder.AutomaticReadConfigurationVariable = true;
                (App.Current as App).TemporaryCar.Decoder.AutomaticWriteConfigurationVariable = Datastore.IsWriteCvDirectEnabled;

                Page page = null;
                // The default UI mode gets the basic configuration page; any other mode gets the
                // full one.
                if (Datastore.ApplicationUserInterfaceMode == PriteDor.Enums.eUserInterfaceMode.Default)
                {
                    page = new BasicConfigurationPage(curenttDecoder);
                }
                else
                {
                    page = new MainPage(curenttDecoder);
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // With no modal page open, the page is pushed onto the main navigation stack;
                    // otherwise it is pushed as a modal, wrapped in its own NavigationPage so it
                    // can navigate further.
                    if (Application.Current.MainPage.Navigation.ModalStack.Count == 0)
                    {
                        await (App.Current as App).MainPage.Navigation.PushAsync(page);
                    }
                    else
                    {
                        await (App.Current as App).MainPage.Navigation.PushModalAsync(new NavigationPage(page));
                    }
                });
            }
        }

        #endregion Car

        #region Directions

        /// <summary>
        /// Forward shows the right chevron; Backward, Stop and the lazy Backward default all show
        /// the left one.
        /// </summary>
        public string TargetDirectionIcon => TargetDirection != eDirections.Forward ?
                                                MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.hardware, "chevron_left") :
                                                MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.hardware, "chevron_right");

        /// <summary>
        /// The getter fills the field once from the locomotive's current direction and falls back
        /// to Backward when no locomotive is set. The setter sends the new direction together with
        /// the current TargetSpeed before storing it.
        /// </summary>
        public eDirections TargetDirection
        {
            get
            {
                if (targetDirection == null && Car is Locomotive)
                {
                    targetDirection = (Car as Locomotive).Speed.Direction;
                }
                return targetDirection ?? eDirections.Backward;
            }
            set
            {
                if (Car is Locomotive)
                {
                    (Car as Locomotive).Speed = new Speed(TargetSpeed, value);
                }

                SetProperty(ref targetDirection, value);
                OnPropertyChanged(nameof(TargetDirectionIcon));
            }
        }

        public ICommand ToggleTargetDirectionCommand { get; private set; }

        /// <summary>
        /// When the "stop before direction change" key holds "true", the locomotive is first set to
        /// step 0 in its current direction and then to Stop, with 200 ms between, before the
        /// direction flips.
        /// </summary>
        private async void OnToggleTargetDirectionCommand()
        {
            // The key's value is compared with "true" exactly, so any other text skips the stop
            // sequence.
            if ((await KeyValue.GetKey("commandStation.stopBeforeDirectionChanging")).Value.Equals("true"))
            {
                if (Car is Locomotive)
                {
                    (Car as Locomotive).Speed = new Speed(0, TargetDirection);
                    await Task.Delay(200);
                    (Car as Locomotive).Speed = new Speed(0, eDirections.Stop);
                    await Task.Delay(200);
                }
            }
            // Forward becomes Backward, and every other value, Stop included, becomes Forward.
            TargetDirection = (TargetDirection == eDirections.Forward) ? eDirections.Backward : eDirections.Forward;
        }

        #endregion Directions

        #region Multi Cars

        /// <summary>
        /// Built on first read from the device's managed cars and cached from then on. A device
        /// without managed cars gives an empty array, never null.
        /// </summary>
        public ICar[] Cars
        {
            get
            {
                if (cars == null)
                {
                    List<ICar> managedCars = new List<ICar>();
                    if (CurrentObject is IManagedCars mcars && mcars.HasManagedCars)
                    {
                        managedCars.AddRange(mcars.GetManagedCars());
                    }

                    cars = managedCars.ToArray();
                    OnPropertyChanged(nameof(HasCars));
                    OnPropertyChanged(nameof(HasNoCars));
                }

                return cars;
            }
        }

        /// <summary>
        /// Only cars that also implement IManagedCar contribute a name, so this list can be shorter
        /// than Cars.
        /// </summary>
        public string[] CarsText
        {
            get
            {
                List<string> retVal = new List<string>();
                foreach (ICar car in Cars)
                {
                    // The IManagedCar check filters out cars that have no name to show.
                    if (car is IManagedCar)
                    {
                        retVal.Add((car as IManagedCar).Name);
                    }
                }

                return retVal.ToArray();
            }
        }

        /// <summary>
        /// Reading this also builds the Cars cache on first use.
        /// </summary>
        public bool HasCars => Cars.Length > 0;

        public bool HasCarAddress
        {
            get => hasCarAddress;
            set
            {
                SetProperty(ref hasCarAddress, value);
            }
        }

        /// <summary>
        /// True only when neither an address entry nor any managed car is available.
        /// </summary>
        public bool HasNoCars => !HasCarAddress && Cars.Length == 0;

        /// <summary>
        /// Like TargetDirection: filled lazily from the locomotive's speed step, 0 without a
        /// locomotive. The setter sends the new step with the current direction, then refreshes the
        /// progress and text.
        /// </summary>
        public byte TargetSpeed
        {
            get
            {
                // Reading the locomotive's step here, instead of in the field initialiser, lets
                // the value follow whichever car is current on first read.
                if (targetSpeed == null && Car is Locomotive)
                {
                    targetSpeed = (Car as Locomotive).Speed.Step;
                }
                return targetSpeed ?? 0;
            }
            set
            {
                // The Speed is sent before the field is stored, so the locomotive gets the value
                // even when SetProperty finds it unchanged.
                if (Car is Locomotive)
                {
                    (Car as Locomotive).Speed = new Speed(value, TargetDirection);
                }

                SetProperty(ref targetSpeed, value);
                OnPropertyChanged(nameof(TargetSpeedProgress));
                OnPropertyChanged(nameof(TargetSpeedText));
            }
        }

        public int TargetSpeedMaximum => 126;

        /// <summary>
        /// Progress is taken from the field, so 63 gives 0.5 against the maximum of 126, and a
        /// target that has not been read yet gives 0.
        /// </summary>
        public double TargetSpeedProgress => (targetSpeed ?? 0) / (double)TargetSpeedMaximum;

        public bool HasSpeed => Car is Locomotive;

        public ICommand TargetSpeedStopCommand { get; private set; }

        /// <summary>
        /// A second press while already at 0 also sends a Stop direction. Since SetProperty raises
        /// nothing for an unchanged 0, the notifications are raised by hand.
        /// </summary>
        private void ExecuteTargetSpeedStopCommand()
        {
            // The field is checked, not the property, so a target that was never read counts as
            // non-zero and only the plain zeroing runs.
            if (targetSpeed == 0)
            {
                TargetSpeed = 0;
                if (Car is Locomotive)
                {
                    (Car as Locomotive).Speed = new Speed(0, eDirections.Stop);
                }
                OnPropertyChanged(nameof(TargetSpeed));
                OnPropertyChanged(nameof(TargetSpeedProgress));
                OnPropertyChanged(nameof(TargetSpeedText));
            }
            else
            {
                TargetSpeed = 0;
            }
        }

        public string StopIcon => MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "stop");

        /// <summary>
        /// Scales the tester's raw motor value to a whole number by halving it and mapping 165 onto
        /// 55. For example, 330 gives 55, 100 gives 16 (the fraction is cut off), and no reading
        /// gives 0.
        /// </summary>
        public int CurrentSpeed
        {
            get
            {
                if (currentSpeed == null)
                {
                    return 0;
                }

                // The int cast cuts off the fraction instead of rounding.
                return (int)(((currentSpeed.Speed / 2.0) / 165.0) * 55.0);
            }
        }

        /// <summary>
        /// No reading or a zero value shows the stop dash. Backward shows the bottom-arrow icon,
        /// and any other direction shows the top-arrow icon.
        /// </summary>
        public string CurrentSpeedIcon
        {
            get
            {
                if (currentSpeed == null)
                {
                    return CurrentSpeedIconStop;
                }
                if (currentSpeed.Speed == 0)
                {
                    return CurrentSpeedIconStop;
                }
                if (currentSpeed.Direction == eDirections.Backward)
                {
                    return CurrentSpeedIconForward;
                }
                return CurrentSpeedIconBackward;
            }
        }

        /// <summary>
        /// Set by the motor handler from the raw speed, so it changes on each motor event.
        /// </summary>
        public Color CurrentSpeedTopTextColor
        {
            get => currentSpeedTopTextColor;

            set => SetProperty(ref currentSpeedTopTextColor, value);
        }

        public Color CurrentSpeedBottomTextColor
        {
            get => currentSpeedButtomTextColor;

            set => SetProperty(ref currentSpeedButtomTextColor, value);
        }

        /// <summary>
        /// Shows half the raw motor value with a "U/s" suffix, e.g. 330 gives "165 U/s", and an
        /// empty string before any reading.
        /// </summary>
        public string CurrentSpeedRpm
        {
            get
            {
                if (currentSpeed == null)
                {
                    return string.Empty;
                }
                return $"{currentSpeed.Speed / 2.0} U/s";
            }
        }

        /// <summary>
        /// The first line is always "FS" followed by the target step. A second line with the
        /// measured km/h is added only when RealSpeed has a value, e.g. "FS 42\n37 km/h".
        /// </summary>
        public string TargetSpeedText
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("FS " + TargetSpeed.ToString());

                if (RealSpeed != null)
                {
                    stringBuilder.AppendLine();
                    stringBuilder.Append(RealSpeed.Value.ToString() + " km/h");
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Every change also refreshes TargetSpeedText, which shows this value.
        /// </summary>
        public ushort? RealSpeed
        {
            get => realSpeed;
            set
            {
                SetProperty(ref realSpeed, value);
                OnPropertyChanged(nameof(TargetSpeedText));
            }
        }

        /// <summary>
        /// HasImagePath is notified with it, so bindings can hide the image area when the Car
        /// setter clears it.
        /// </summary>
        public ImageSource ImagePath
        {
            get => imagePath;
            set
            {
                SetProperty(ref imagePath, value);
                OnPropertyChanged(nameof(HasImagePath));
            }
        }

        public bool HasImagePath => ImagePath != null;

        #endregion Multi Cars

        #region Track Power On/Off

        /// <summary>
        /// Casts CurrentObject to a command station without a type check, so reading this requires
        /// the device to be one.
        /// </summary>
        public bool TrackPowerState
        {
            get => (CurrentObject as Interfaces.CommandStation.ICommandStation).TrackPowerState;
        }

        #endregion Track Power On/Off

        #region Toolbar

        public bool WithToolbarRefresh { get; internal set; }
        public bool WithToolbarEdit { get; internal set; }

        #endregion Toolbar

        public Command ToggleTesterNem651StateCommand { get; set; }

        /// <summary>
        /// Enabling asks for confirmation the first time only, and a "no" leaves the state
        /// unchanged and keeps the dialog for the next try. Disabling never asks. The whole toggle
        /// runs on the UI thread because it may await a dialog.
        /// </summary>
        private void OnToggleTesterNem651StateCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // A toggle made without the dialog also sets the shown flag below, so after the
                // first accepted toggle in either direction, enabling no longer asks.
                if (!IsTesterNem651Enabled && !isToggleTesterNem651StateDialogShown)
                {
                    if (!await Application.Current.MainPage.DisplayAlert(
                        Translation.GetTranslation("dialog.enableNem651PowerTitle"),
                        Translation.GetTranslation("dialog.enableNem651PowerMessage"),
                        Translation.GetTranslation("dialog.yes"),
                        Translation.GetTranslation("dialog.no")))
                    {
                        return;
                    }
                }
                // Set before the toggle, so the flag is already true when the new state is
                // written.
                isToggleTesterNem651StateDialogShown = true;
                IsTesterNem651Enabled = !IsTesterNem651Enabled;
            });
        }

        /// <summary>
        /// Passes through to the tester and reads false without one. The setter raises its own
        /// notification, since CommandStation_PropertyChanged relays device changes only while the
        /// screen is loaded.
        /// </summary>
        public bool IsTesterNem651Enabled
        {
            get => CurrentObject is Interfaces.CommandStation.ITester tester && tester.IsTesterNem651Enabled;
            set
            {
                if (CurrentObject is Interfaces.CommandStation.ITester tester)
                {
                    (CurrentObject as Interfaces.CommandStation.ITester).IsTesterNem651Enabled = value;
                }
                OnPropertyChanged(nameof(IsTesterNem651Enabled));
            }
        }

        /// <summary>
        /// Reports NEM651 support only for tester devices; anything else gives false.
        /// </summary>
        public bool HasTesterNem651 => CurrentObject is Interfaces.CommandStation.ITester tester && (CurrentObject as Interfaces.CommandStation.ITester).HasTesterNem651;

        #endregion Methodes
    }
}
