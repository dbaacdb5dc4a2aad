/*
 * Drives an analog track through a ThrottleAnalogViewModel built from the given track, and offers
 * track power and, for tracks that have a tester, NEM651 tester power as toolbar buttons. Button
 * icons follow the view model's property changes, and clicks run the view model's toggle commands.
 * The buttons live in the shared ToolbarItemsViewModel instance only while the page is visible.
 * The short-circuit handler and the IsLoaded flag follow the same appear and disappear cycle. A
 * short circuit closes the HUD and then shows an alert.
 */
using Xamarin.Forms;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using PriteDor.ViewModels.Throttle;
using BrilaTor.Helpers;
using PriteDor.ViewModels;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.Abstracts;

namespace PriteDor.Views.Throttle
{
    public partial class ThrottleAnalogPage : ContentPage
    {
        public ToolbarItem ToolbarItemTrackPowerState;
        /// <summary>
        /// Stays null unless the track implements ITester and reports HasTester, so every use of it
        /// is guarded by a null check.
        /// </summary>
        public ToolbarItem ToolbarItemNem651PowerState;

        public ThrottleAnalogViewModel ViewModel { get; private set; }
        public ThrottleAnalogPage(PriteDor.Interfaces.CommandStation.IAnalogTrack analogTrack)
        {
            // The view model is assigned as BindingContext before InitializeComponent, so the XAML
            // bindings can resolve against it when they are created.
            BindingContext = ViewModel = new ThrottleAnalogViewModel(analogTrack);

            InitializeComponent();
            // Reacts to only two property names and ignores all others; each icon change is posted
            // to the main thread so the handler works from whatever thread raises the event.
            ViewModel.PropertyChanged += delegate (object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "IsAnalogTrackEnabled":
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.ToolbarItemTrackPowerState.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, ViewModel.IsAnalogTrackEnabled ? "flash_on" : "flash_off", eIconColor.black);
                        });
                        break;
                    case "IsTesterNem651Enabled":
                        // The NEM651 button does not exist for tracks without a tester, so this
                        // change has nothing to update in that case.
                        if (this.ToolbarItemNem651PowerState != null)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.ToolbarItemNem651PowerState.IconImageSource = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath((byte)SolderaFunctionSymbol.Symbol.LightOldLokNem651, ViewModel.IsTesterNem651Enabled, eIconColor.black);
                            });
                        }
                        break;
                }
            };

            // Toolbar items
            ToolbarItemTrackPowerState = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.power"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, ViewModel.IsAnalogTrackEnabled ? "flash_on" : "flash_off", eIconColor.black)
            };
            // Passes the page itself as the command parameter.
            ToolbarItemTrackPowerState.Clicked += delegate (System.Object sender1, EventArgs e1)
            {
                ViewModel.ToggleAnalogTrackStateCommand.Execute(this);
            };

            // Both conditions are needed: the track must be an ITester and must report an actual
            // tester before the NEM651 button is built.
            if (ViewModel.AnalogTrack is PriteDor.Interfaces.CommandStation.ITester && (ViewModel.AnalogTrack as PriteDor.Interfaces.CommandStation.ITester).HasTester)
            {
                ToolbarItemNem651PowerState = new ToolbarItem
                {
                    Text = Translation.GetTranslation("toolbar.powerNem651"),
                    IconImageSource = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath((byte)SolderaFunctionSymbol.Symbol.LightOldLokNem651, ViewModel.IsTesterNem651Enabled, eIconColor.black)
                };
                ToolbarItemNem651PowerState.Clicked += delegate (System.Object sender1, EventArgs e1)
                {
                    ViewModel.ToggleTesterNem651StateCommand.Execute(this);
                };
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The toolbar list is shared across pages, so this page adds its buttons on each
            // appearance and takes them out again in OnDisappearing.
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // When present, the NEM651 button is added ahead of the track power button.
            if (ToolbarItemNem651PowerState != null)
            {
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemNem651PowerState);
            }
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemTrackPowerState);

            // A DrateViaProgrammer is switched to power on whenever this page appears.
            if (ViewModel.AnalogTrack is DrateViaProgrammer) 
            {
                (ViewModel.AnalogTrack as iCommandStation).PowerMode = (ushort)iCommandStation.ePowerType.on;
            }


            (ViewModel.AnalogTrack as PriteDor.Interfaces.CommandStation.ICommandStation).ShortCircuitOccurred += CommandStation_ShortCircuitOccurred;
            // Set only after the short-circuit subscription, marking the page as active for the
            // view model.
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemTrackPowerState);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemNem651PowerState);

            (ViewModel.AnalogTrack as PriteDor.Interfaces.CommandStation.ICommandStation).ShortCircuitOccurred -= CommandStation_ShortCircuitOccurred;
            // Cleared after unsubscribing, mirroring the order in OnAppearing.
            ViewModel.IsLoaded = false;
        }

        private void CommandStation_ShortCircuitOccurred(object sender, EventArgs e)
        {
            // The alert is shown on the main thread; the lambda is async so the delay does not
            // block that thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The HUD is removed first so it does not stay over the short-circuit alert.
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                await Task.Delay(300);   // Give time to close the Hud
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.shortCircuitTitle"), Translation.GetTranslation("dialog.shortCircuitMessage"), Translation.GetTranslation("dialog.ok"));
            });
        }
    }
}
