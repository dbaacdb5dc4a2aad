/*
 * Shows a firmware view bound to a FirmwareViewModel and mirrors its own toolbar from a shared
 * ToolbarItemsViewModel instance. While the page is shown, it listens to that shared collection
 * and adds a check-for-update item to it. The install item is added only when the available and
 * current firmware versions differ. Version property changes from the view model re-run that test
 * on the main thread. On disappearing, both items are removed and the listener is detached.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Debugger;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrilaTor.Files.MaterialDesignIcon;

namespace PriteDor.Views.Debugger
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirmwarePage : ContentPage
    {
        public FirmwareViewModel ViewModel
        {
            get; private set;
        }

        public ToolbarItem ToolbarCheckForUpdate;
        public ToolbarItem ToolbarInstallUpdate;

        private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

        public FirmwarePage(object currentObject)
        {
            // The view model becomes the binding context before InitializeComponent, so the XAML
            // bindings resolve against it when they are created.
            BindingContext = this.ViewModel = new FirmwareViewModel(currentObject);
            InitializeComponent();

            /** ToolbarItems **/
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // This copies the shared items once. Later changes reach the page only through the
            // handler below, which is attached in OnAppearing.
            foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
            {
                this.ToolbarItems.Add(toolbarItem);
            }
            toolbarItemsChangedHandler = (sender, e) =>
            {
                if (IsVisible)
                {
                    // Clearing and re-adding keeps the page toolbar in the same order as the
                    // shared collection.
                    this.ToolbarItems.Clear();
                    foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
                    {
                        this.ToolbarItems.Add(toolbarItem);
                    }
                }
            };

            ToolbarCheckForUpdate = new ToolbarItem { Text = Translation.GetTranslation("toolbar.check"), IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIconCategory.action, "assignment_turned_in", eIconColor.white) };
            ToolbarCheckForUpdate.Clicked += delegate
            {
                ViewModel.CheckForUpdateCommand.Execute(true);
            };

            ToolbarInstallUpdate = new ToolbarItem { Text = Translation.GetTranslation("toolbar.install"), IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIconCategory.action, "assignment_returned", eIconColor.white) };
            ToolbarInstallUpdate.Clicked += delegate
            {
                ViewModel.InstallUpdateCommand.Execute(true);
            };

            // Matching is by property-name string, so renaming either version property in the view
            // model stops this refresh without any error.
            ViewModel.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
            {
                // Définition des commandes du header
                if (e.PropertyName.Equals("Firmware1CurrentVersion") || e.PropertyName.Equals("Firmware1AvailableVersion"))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.CheckUpdateButton();
                    });
                }
            };
        }

        private void CheckUpdateButton()
        {
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            // Removing first means repeated calls leave at most one install item in the shared
            // collection.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarInstallUpdate);

            // For example, current "1.2" and available "1.3" differ, so the item is added. Equal
            // versions leave it removed.
            if (!ViewModel.Firmware1AvailableVersion.Equals(ViewModel.Firmware1CurrentVersion))
            {
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarInstallUpdate);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Subscribing before the Add lets that Add raise the handler, so the page toolbar is
            // rebuilt with the new item.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarCheckForUpdate);
            
            ViewModel.IsLoaded = true;

            // This uses whatever versions the view model holds right now. Later values arrive
            // through PropertyChanged.
            this.CheckUpdateButton();
        }

        protected override void OnDisappearing()
        {
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarCheckForUpdate);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarInstallUpdate);
            // Both items are removed while still subscribed, so the page toolbar is rebuilt
            // without them before the handler is detached.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;

            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
    }
}
