/*
 * Shows the configuration variables of an ISusi object and supplies the page's toolbar buttons.
 * The constructor wraps the object in a view model and creates read and write items that run its
 * commands. It also creates power items: one item under key 1 when the object lists no devices,
 * otherwise one item per device under that device's key. A PropertyChanged handler keeps the power
 * icons in step with IsSusiEnabled. OnAppearing adds every item to the ToolbarItemsViewModel
 * collection and OnDisappearing removes the same instances, so the two must stay paired.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using Xamarin.Forms.Internals;
using BrilaTor.Translation;
using BrilaTor.Files;
using BrilaTor.Enums;
using BrilaTor.Models;
using PriteDor.ViewModels.CV;
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels;

namespace PriteDor.Views.CV {
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SusiConfigurationVariablesPage : ContentPage {
        #region Constructor
        public SusiConfigurationVariablesPage (ISusi currentObject) {
            // The view model is assigned before InitializeComponent, so the XAML bindings find it
            // as soon as the page is built.
            BindingContext = ViewModel = new SusiConfigurationVariableViewModel(currentObject);
            
            InitializeComponent ();
            // The runtime platform string is compared with the enum member's name; only on Android
            // is the navigation back button hidden.
            if (Device.RuntimePlatform == BrilaTor.Enums.ePlatform.Android.ToString()) {
                NavigationPage.SetHasBackButton(this, false);
            }

            #region Toolbaritems
            ToolbarItemRead = new ToolbarItem() {
                Text = Translation.GetTranslation("toolbar.read"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.file, "file_upload", eIconColor.white),
            };
            ToolbarItemRead.Clicked += (sender1, e1) => {
                ViewModel.ReadCvCommand.Execute(null);
            };

            ToolbarItemWrite = new ToolbarItem() {
                Text = Translation.GetTranslation("toolbar.write"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.file, "file_download", eIconColor.white)
            };
            ToolbarItemWrite.Clicked += (sender1, e1) => {
                ViewModel.WriteCvCommand.Execute(null);
            };

            // Only IsSusiEnabled changes are handled. The icon updates run through
            // BeginInvokeOnMainThread, so they reach the UI thread whatever thread raised the
            // event.
            ViewModel.PropertyChanged += (sender, e) => {
                if (e.PropertyName == nameof(ViewModel.IsSusiEnabled)) {
                    Device.BeginInvokeOnMainThread(() => {
                        // Key 1 exists only in the single-item mode built below, and that item's
                        // icon follows IsSusiEnabled directly.
                        if (ToolbarItemsSusiPowerState.ContainsKey(1)) { // SUSI Not available or Power not controleable
                            ToolbarItemsSusiPowerState[1].IconImageSource =
                                MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.image, ViewModel.IsSusiEnabled ? "flash_on" : "flash_off", eIconColor.white);
                        } else {
                            KeyValuePair<object, string>? selectedDevice = ViewModel.CurrentObject.SusiSelectedDevice;
                            // In per-device mode only the selected device can show flash_on, and
                            // only while enabled. For example, with devices A and B, A selected
                            // and enabled, A shows flash_on and B shows flash_off; with no
                            // selection every item shows flash_off.
                            foreach (var key in ToolbarItemsSusiPowerState.Keys) {
                                if (selectedDevice != null) {
                                    if ((((KeyValuePair<object, string>)selectedDevice).Key).Equals(key)) {
                                        ToolbarItemsSusiPowerState[key].IconImageSource =
                                            MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.image, ViewModel.IsSusiEnabled ? "flash_on" : "flash_off", eIconColor.white);
                                    } else {
                                        ToolbarItemsSusiPowerState[key].IconImageSource =
                                            MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.image, "flash_off", eIconColor.white);
                                    }
                                } else {
                                    ToolbarItemsSusiPowerState[key].IconImageSource =
                                    MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.image, "flash_off", eIconColor.white);
                                }
                            }
                        }
                    });
                }
            };

            // The device list is read once here, so the set of power items is fixed for the page's
            // lifetime.
            KeyValuePair<object, string>[] selectableSusiDevices = ViewModel.CurrentObject.GetSusiAvailableDevices();
            if (selectableSusiDevices.Length == 0) {

                ToolbarItem toolbarItem = new ToolbarItem() {
                    Text = Translation.GetTranslation("toolbar.power"),
                    IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.image, ViewModel.IsSusiEnabled ? "flash_on" : "flash_off", eIconColor.white),
                };
                toolbarItem.Clicked += (sender1, e1) => {
                    // In single-item mode the page itself is the command parameter, while device
                    // items below pass their device pair.
                    ViewModel.ToggleSusiStateCommand.Execute(this);
                };

                ToolbarItemsSusiPowerState.Add(1, toolbarItem);
            } else {
                KeyValuePair<object, string>? selectedSusiDevice = ViewModel.CurrentObject.SusiSelectedDevice;

                for (int i = 0; i < selectableSusiDevices.Length; i++) {
                    string iconPath = "flash_off";
                    if (selectedSusiDevice != null) {
                        // The same rule as the change handler applies here: flash_on only for the
                        // selected device while enabled.
                        if(((KeyValuePair<object, string>)selectedSusiDevice).Key == selectableSusiDevices[i].Key && ViewModel.IsSusiEnabled) {
                            iconPath = "flash_on";
                        }
                    }

                    // Each click handler must capture its own device pair. Capturing the loop
                    // variable i would leave every handler reading i after the loop ends, which is
                    // one past the last index.
                    object commandParameter = selectableSusiDevices[i];
                    ToolbarItem toolbarItem = new ToolbarItem() {
                        Text = selectableSusiDevices[i].Value,
                        IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.image, iconPath, eIconColor.white)
                    };
                    toolbarItem.Clicked += (sender1, e1) => {
                        ViewModel.ToggleSusiStateCommand.Execute(commandParameter);
                    };

                    // Dictionary.Add throws if two devices share a key.
                    ToolbarItemsSusiPowerState.Add(selectableSusiDevices[i].Key, toolbarItem);
                }
            }
            #endregion
        }
        #endregion


        #region ToolbarItems
        public ToolbarItem ToolbarItemRead;
        public ToolbarItem ToolbarItemWrite;
        /// <summary>
        /// Maps a device key, or 1 in single-item mode, to its toolbar item. It is filled once in
        /// the constructor and then read by the change handler and by OnAppearing and
        /// OnDisappearing.
        /// </summary>
        public Dictionary<object, ToolbarItem> ToolbarItemsSusiPowerState = new Dictionary<object, ToolbarItem>();
        #endregion

        #region ViewModel
        public SusiConfigurationVariableViewModel ViewModel {
            get;
            private set;
        }
        #endregion

        #region Events
        /// <summary>
        /// Overrides Content Appeard event
        /// </summary>
        protected override void OnAppearing () {
            base.OnAppearing ();
            #region Toobaritems
            // Power items are added first, then read and write, which fixes their order in the
            // collection.
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            foreach (ToolbarItem toolbarItem in ToolbarItemsSusiPowerState.Values) {
                toolbarItemsViewModel.ToolbarItems.Add(toolbarItem);
            }
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemRead);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemWrite);
            #endregion
            // IsLoaded is set only after the toolbar items are in place.
            ViewModel.IsLoaded = true;
        }

        /// <summary>
        /// Overrides ContentDisappearing event
        /// </summary>
        protected override void OnDisappearing () {
            // Leaving the page switches the state off on the object itself, not through the view
            // model.
            ViewModel.CurrentObject.IsSusiEnabled = false;
            #region ToolbarItems
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // The same instances added in OnAppearing are removed here, so no item of this page
            // stays in the collection afterwards.
            foreach (ToolbarItem toolbarItem in ToolbarItemsSusiPowerState.Values) {
                toolbarItemsViewModel.ToolbarItems.Remove(toolbarItem);
            }
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemRead);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemWrite);
            #endregion

            ViewModel.IsLoaded = false;
            // The base handler runs last, after the items are removed and the loaded flag is
            // cleared.
            base.OnDisappearing ();
        }
        #endregion
    }
}
