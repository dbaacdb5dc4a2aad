/*
 * Drives the page for adding a managed car to the object it is given. One command reads the
 * decoder's current address over the programming track and fills Address. The other can first
 * write a new address into the decoder, then registers the car and opens its page. Both commands
 * act only when CurrentObject implements the needed programming-track and configuration-variable
 * interfaces, and all decoder access goes through configuration variables 1, 17, 18 and 29.
 * Address, NewAddress and IsChangeAddress are bindable state shared by the page and both commands,
 * and setting Address can switch IsChangeAddress.
 */
using BrilaTor;
using BrilaTor.Files;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Views.ManagedObjects;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriteDor.ViewModels.ManagedObjects
{
    public class AddCarViewModel : BaseViewModel
    {
        /// <summary>
        /// Any object is accepted here; each command checks the interfaces it needs by type pattern
        /// when it runs.
        /// </summary>
        public Object CurrentObject { get; private set; }

        private string address = string.Empty;
        private string newAddress = string.Empty;
        private bool isChangeAddress;

        public AddCarViewModel(Object currentObject)
        {
            CurrentObject = currentObject;

            // Each command wraps an async void method, so the command returns at the method's
            // first await and the rest of the work finishes later.
            this.DetectLocomotiveCommand = new Command(() => ExecuteDetectLocomotiveCommand());
            this.NextCommand = new Command(() => ExecuteNextCommand());

            Title = Translation.GetTranslation("title.managedCarAdd");
        }


        public ICommand DetectLocomotiveCommand { get; private set; }

        private async void ExecuteDetectLocomotiveCommand()
        {
            // On an object lacking either interface, detection does nothing.
            if (CurrentObject is IProgramingTrack programingTrack && CurrentObject is IConfigurationVariable configurationVariable)
            {
                if (!programingTrack.IsProgramingTrackEnabled)
                {
                    // If the track is off, the user is asked first: declining cancels detection,
                    // and accepting enables the track before any read.
                    if (await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.programmingModeSwitchTitle"), Translation.GetTranslation("dialog.programmingModeSwitchQuestion"), Translation.GetTranslation("dialog.ok"), Translation.GetTranslation("dialog.cancel")))
                    {
                        programingTrack.IsProgramingTrackEnabled = true;
                    }
                    else
                    {
                        return;
                    }
                }

                await Task.Run(async () =>
                {
                    var cv29 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 29);
                    var newAdd = 0;

                    // Bit 5 of CV29 (value 32) picks the address form: when it is set, the address
                    // is built from CV17 and CV18; otherwise CV1 holds it directly.
                    if ((cv29 & 32) > 0)
                    {
                        var cv17 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 17);
                        var cv18 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 18);
                        newAdd = iDecoder.ConvertLongAddress(cv17, cv18);
                    }
                    else
                    {
                        newAdd = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 1);
                    }

                    // A result of 0 leaves the field empty instead of showing 0. Assigning Address
                    // runs its setter, which may change IsChangeAddress.
                    Address = newAdd > 0 ? newAdd.ToString() : string.Empty;
                });
            }
        }

        public ICommand NextCommand { get; private set; }

        private async void ExecuteNextCommand()
        {
            ushort address = 0;
            // Nothing happens unless Address parses as a ushort, so an empty or non-numeric field
            // leaves the command without effect.
            if (ushort.TryParse(Address, out address))
            {
                if (this.CurrentObject is ICommandStation commandStation && CurrentObject is IProgramingTrack programingTrack && CurrentObject is IConfigurationVariable configurationVariable)
                {
                    // A change request with no new address counts as no change, so the car is
                    // added under the current address.
                    if (IsChangeAddress && string.IsNullOrEmpty(NewAddress))
                    {
                        IsChangeAddress = false;
                    }

                    App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs()
                    {
                        HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Progress,
                        Message = Translation.GetTranslation("process.initializeDecoder")
                    });
                    await Task.Run(() =>
                    {
                        Task.Delay(300).Wait();
                    });

                    if (IsChangeAddress)
                    {
                        ushort newAddress = 0;
                        // The new address must lie in 1..9998. Anything else removes the HUD,
                        // shows an alert on the main thread and returns without adding the car.
                        if (ushort.TryParse(NewAddress, out newAddress) && newAddress > 0 && newAddress < 9999)
                        {
                            // An address equal to the current one skips all decoder writes.
                            if (newAddress != address)
                            {
                                var cv29 = await configurationVariable.ReadConfigurationVariableProgMode(0, 0, 29);
                                // Addresses 1..99 go to CV1 and clear bit 5 of CV29, since 223
                                // keeps every other bit; for example, 42 writes CV1 = 42. From 100
                                // up, ConvertLongAddress yields the CV17/CV18 pair and bit 5 is
                                // set.
                                if (newAddress < 100)
                                {
                                    await configurationVariable.WriteConfigurationVariableProgMode(0, 0, 1, (byte)newAddress);
                                    cv29 &= 223;
                                }
                                else
                                {
                                    var cv17_18 = iDecoder.ConvertLongAddress(newAddress);
                                    await configurationVariable.WriteConfigurationVariableProgMode(0, 0, 17, cv17_18.Key);
                                    await configurationVariable.WriteConfigurationVariableProgMode(0, 0, 18, cv17_18.Value);
                                    cv29 |= 32;
                                }
                                // CV29 is written after the address CVs, using the value read
                                // before the change with only bit 5 altered.
                                await configurationVariable.WriteConfigurationVariableProgMode(0, 0, 29, cv29);
                                // From here on the car is registered under the new address, not
                                // the one in Address.
                                address = newAddress;
                            }
                        }
                        else
                        {
                            App.OnRemoveHud(this, new EventArgs());
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.valueUnsuitableTitle"), Translation.GetTranslation("dialog.managedCarAddAddressInvalid"), Translation.GetTranslation("dialog.ok"));
                            });
                            return;
                        }
                    }

                    var mc = (CurrentObject as IManagedCars).AddManagedCar(address);
                    await App.Current.MainPage.Navigation.PushAsync(new CarItemPage(new CarListViewModel.CarItem(mc)));
                    // After the push, the entry at Count - 2 is the page directly below the new
                    // car page; removing it takes that page out of the back navigation.
                    App.Current.MainPage.Navigation.RemovePage(App.Current.MainPage.Navigation.NavigationStack[App.Current.MainPage.Navigation.NavigationStack.Count - 2]);

                    App.OnRemoveHud(this, new EventArgs());
                }
            }
        }

        public string Address
        {
            get
            {
                return this.address;
            }
            set
            {
                // A value of exactly "3" turns IsChangeAddress on. Any other value turns it off
                // only when NewAddress is empty or made only of '3' characters: "33" becomes ""
                // and clears it, while "5" leaves it as it was.
                if (value.Equals("3"))
                {
                    this.IsChangeAddress = true;
                }
                else if (string.IsNullOrEmpty(this.NewAddress.Replace("3", string.Empty)))
                {
                    this.IsChangeAddress = false;
                }
                // IsChangeAddress is updated before the address field, so its change notification
                // is raised first.
                SetProperty(ref this.address, value);
            }
        }

        public string NewAddress
        {
            get
            {
                return this.newAddress;
            }
            set
            {
                SetProperty(ref this.newAddress, value);
            }
        }

        /// <summary>
        /// This flag is set by the page or by the Address setter. ExecuteNextCommand reads it to
        /// decide whether to write a new address, and clears it when NewAddress is empty.
        /// </summary>
        public bool IsChangeAddress
        {
            get
            {
                return this.isChangeAddress;
            }
            set
            {
                SetProperty(ref this.isChangeAddress, value);
            }
        }
    }
}
