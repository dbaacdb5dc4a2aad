/*
 * Builds one toolbar power item per SUSI device the station reports, or a single generic item when
 * it reports none, and keeps them in a dictionary keyed by device key or the Z21 value. Clicking
 * an item runs the view model's toggle command with either the page or that device. When
 * IsSusiEnabled changes, a handler redraws every icon on the main thread. OnAppearing puts the
 * items into the shared toolbar model and refills the function buttons, and OnDisappearing takes
 * the same items back out.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using PriteDor.Interfaces.CommandStation;
using BrilaTor.Files;
using System.Collections.Generic;
using BrilaTor.Enums;
using BrilaTor.Translation;
using PriteDor.ViewModels.Throttle;
using PriteDor.ViewModels;
using PriteDor.Layouts;

namespace PriteDor.Views.Throttle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThrottleSusiPage : ContentPage
    {
        /// <summary>
        /// Key of the one generic SUSI power item, used when the station lists no SUSI devices.
        /// </summary>
        private enum CommandStation { Z21 }

        /// <summary>
        /// Holds either the single CommandStation.Z21 entry or one entry per device key, never
        /// both, because the constructor fills it from one branch only.
        /// </summary>
        public Dictionary<object, ToolbarItem> ToolbarItemsSusiPowerState;

        public ThrottleSusiViewModel ViewModel { get; private set; }

        public ThrottleSusiPage(ISusi susiObject)
        {
            ToolbarItemsSusiPowerState = new Dictionary<object, ToolbarItem>();

            // The view model is assigned before InitializeComponent, so the XAML bindings resolve
            // against it from the start.
            BindingContext = ViewModel = new ThrottleSusiViewModel(susiObject);

            InitializeComponent();

            // Icon changes are sent to the main thread because toolbar items are UI objects and
            // the change may be raised on another thread.
            ViewModel.PropertyChanged += (sender, e)  =>
            {
                if (e.PropertyName == nameof(ViewModel.IsSusiEnabled))
                {
                    //update toolbar icon for susi power state icon
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The Z21 key exists only when the station listed no devices, so the one
                        // generic item simply mirrors IsSusiEnabled.
                        if (ToolbarItemsSusiPowerState.ContainsKey(CommandStation.Z21))
                        {
                            ToolbarItemsSusiPowerState[CommandStation.Z21].IconImageSource =  MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.toggle, ViewModel.IsSusiEnabled ? "flash_on" : "flash_off", eIconColor.grey);
                        }
                        else if (ViewModel.Susi.SusiSelectedDevice == null) {
                            foreach (var key in ToolbarItemsSusiPowerState.Keys)
                            {
                                ToolbarItemsSusiPowerState[key].IconImageSource =  MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.toggle, "flash_off", eIconColor.grey);
                            }
                        } else {
                            foreach (var key in ToolbarItemsSusiPowerState.Keys)
                            {
                                // Equals is used because keys are stored as object; == on object
                                // would compare references, not the boxed key values.
                                if (ViewModel.Susi.SusiSelectedDevice.Value.Key.Equals(key))
                                {
                                    ToolbarItemsSusiPowerState[key].IconImageSource =  MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.toggle, ViewModel.IsSusiEnabled ? "flash_on" : "flash_off", eIconColor.grey);
                                } else 
                                {
                                    ToolbarItemsSusiPowerState[key].IconImageSource =  MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.toggle, "flash_off", eIconColor.grey);
                                }
                            }
                        }
                    });
                }
            };

            var devices = ViewModel.Susi.GetSusiAvailableDevices();
            // When the station lists no devices, a single generic item stands in for them.
            if (devices.Length == 0) 
            {
                //icon to enable susi state
                var powerItem = new ToolbarItem
                {
                    Text = Translation.GetTranslation("toolbar.power", false),
                    IconImageSource =  MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.toggle, ViewModel.IsSusiEnabled ? "flash_on" : "flash_off", eIconColor.grey)
                };
                // The page itself is passed as the command parameter, unlike the per-device items,
                // which pass their device.
                powerItem.Clicked += (sender1, e1) => ViewModel.ToggleSusiStateCommand.Execute(this);
                ToolbarItemsSusiPowerState.Add(CommandStation.Z21, powerItem);
            } else {
                var susiSelectedDevice = ViewModel.Susi.SusiSelectedDevice;

                for (int i = 0; i < devices.Length; i++)
                {
                    string icon = "flash_off";

                    if (susiSelectedDevice != null)
                    {
                        // At start only the selected device shows flash_on, and only if SUSI is
                        // enabled; for example, with two devices and the second selected and
                        // enabled, the icons are flash_off and flash_on.
                        if (susiSelectedDevice.Value.Key == devices[i].Key && ViewModel.IsSusiEnabled)
                        {
                            icon = "flash_on";
                        }
                    }

                    // The device is copied into a local so each click handler captures its own
                    // device; capturing i would give devices.Length at click time.
                    object value = devices[i];
                    var deviceItem = new ToolbarItem
                    {
                        Text = devices[i].Value,
                        IconImageSource =  MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.toggle, icon, eIconColor.grey)
                    };
                    deviceItem.Clicked += (sender1, e1) => ViewModel.ToggleSusiStateCommand.Execute(value);
                    // A repeated device key makes Add throw, because dictionary keys must be
                    // unique.
                    ToolbarItemsSusiPowerState.Add(devices[i].Key, deviceItem);
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var model = ToolbarItemsViewModel.GetInstance();

            // The toolbar model is a shared instance, so these items show only while this page is
            // on screen and are removed again in OnDisappearing.
            foreach(var item in ToolbarItemsSusiPowerState.Values)
            {
                model.ToolbarItems.Add(item);
            }

            ViewModel.IsLoaded = true;

            // Function buttons are added on every appearance, so the layout is cleared first to
            // drop the ones added by an earlier appearance.
            WrapLayoutFunctions.Children.Clear();
            foreach(var button in ViewModel.Functions)
            {
                WrapLayoutFunctions.Children.Add(button);
            }
        }

        protected override void OnDisappearing()
        {
            var model = ToolbarItemsViewModel.GetInstance();

            foreach(var item in ToolbarItemsSusiPowerState.Values)
            {
                model.ToolbarItems.Remove(item);
            }

            // IsLoaded goes back to false after the items are removed, undoing what OnAppearing
            // set.
            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
    }
}
