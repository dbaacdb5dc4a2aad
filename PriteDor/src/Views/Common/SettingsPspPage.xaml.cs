/*
 * Shows a list of programmers and keeps this page's toolbar in step with a shared, app-wide
 * toolbar collection. The constructor builds four toolbar items and wires a view-model listener
 * that adds or removes three of them when a selection is made. OnAppearing subscribes a mirroring
 * handler and adds the refresh item, and OnDisappearing undoes both. While the page is visible,
 * the shared collection is the source and the page's own ToolbarItems is rebuilt from it.
 */
using Xamarin.Forms;

namespace PriteDor.Views.Common
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsPspPage : global::Xamarin.Forms.ContentPage
    {
        public global::PriteDor.ViewModels.Common.SettingsPspViewModel ViewModel { get; private set; }

        public SettingsPspPage ()
        {

            // The binding context is set before InitializeComponent so that XAML bindings resolve
            // against this view model on first load.
            BindingContext = ViewModel = new global::PriteDor.ViewModels.Common.SettingsPspViewModel();
            InitializeComponent ();
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                NavigationPage.SetHasBackButton(this, false);

            // ***** Setup Toolbar Items Start *****
            var toolbarItemsViewModel = global::PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
            // This only seeds the page with whatever the shared collection holds at construction
            // time; later changes arrive through toolbarItemsChangedHandler.
            foreach (var toolbarItem in toolbarItemsViewModel.ToolbarItems)
                ToolbarItems.Add(toolbarItem);

            // if ToolbarItems have changed
            toolbarItemsChangedHandler = (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) =>
            {
                // The page is rebuilt only while visible, so a hidden page sharing the collection
                // does not take items. Clearing and re-adding keeps the page's order identical to
                // the shared collection.
                if (IsVisible)
                {
                    ToolbarItems.Clear();
                    foreach (var toolbarItem in toolbarItemsViewModel.ToolbarItems)
                        ToolbarItems.Add(toolbarItem);
                }
            };

            // The lambda reads the four toolbar properties when it runs, not when it is created,
            // so they must be assigned before the view model raises these changes.
            ViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "HasSelectedDrateViaProgrammer")
                {
                    // The shared collection drives page toolbars through the mirroring handler, so
                    // changes to it are marshalled to the UI thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Removing first prevents duplicates when the items are re-added. Removing
                        // an item that is not present leaves the collection unchanged. The items
                        // are re-added in the order firmware, power, Wi-Fi.
                        toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemFirmwareUpdate);
                        toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemWiFiSettings);
                        toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemPowerSettings);
                        if (ViewModel.HasSelectedDrateViaProgrammer)
                        {
                            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemFirmwareUpdate);
                            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemPowerSettings);
                            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemWiFiSettings);
                        }
                    });
                }else if (e.PropertyName == "IsFirmwareUpdateAvailable")
                {
                    // Only the icon colour changes: white when an update is available and grey
                    // otherwise. The Clicked handler stays attached in both cases.
                    if(ViewModel.IsFirmwareUpdateAvailable)
                        ToolbarItemFirmwareUpdate.IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "get_app", BrilaTor.Enums.eIconColor.white);
                    else
                        ToolbarItemFirmwareUpdate.IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "get_app", BrilaTor.Enums.eIconColor.grey);
                }
            };

            var toolbarItemRefresh = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.refresh"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "autorenew")
            };
            ToolbarItemRefresh = toolbarItemRefresh;
            // Each toolbar item runs its view-model command with a null parameter. CanExecute is
            // not checked here.
            ToolbarItemRefresh.Clicked += (sender1, e1) => ViewModel.RefreshListCommand.Execute(null);

            var toolbarItemFirmware = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.install"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "get_app")
            };
            ToolbarItemFirmwareUpdate = toolbarItemFirmware;
            ToolbarItemFirmwareUpdate.Clicked += (sender1, e1) => ViewModel.SmartProgrammerUpdateFirmwareCommand.Execute(null);

            var toolbarItemPower = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.power"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.image, "tune")
            };
            ToolbarItemPowerSettings = toolbarItemPower;
            ToolbarItemPowerSettings.Clicked += (sender1, e1) => ViewModel.SmartProgrammerEditPowerCommand.Execute(null);

            var toolbarItemWiFi = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.wifi"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.communication, "wifi")
            };
            ToolbarItemWiFiSettings = toolbarItemWiFi;
            ToolbarItemWiFiSettings.Clicked += (sender1, e1) => ViewModel.SmartProgrammerEditWiFiCommand.Execute(null);
            // ***** Setup Toolbar Items End *****
        }
    
        /// <summary>
        /// These are assigned once in the constructor. OnDisappearing and the selection listener
        /// identify items by these references when removing them.
        /// </summary>
        public ToolbarItem ToolbarItemFirmwareUpdate { get; private set; }
        public ToolbarItem ToolbarItemWiFiSettings { get; private set; }
        public ToolbarItem ToolbarItemPowerSettings { get; private set; }
        public ToolbarItem ToolbarItemRefresh { get; private set; }

        /// <summary>
        /// The delegate is kept in a field so that OnDisappearing can unsubscribe the exact
        /// instance; a new lambda would not match it.
        /// </summary>
        private System.Collections.Specialized.NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // set ToolbarItems
            global::PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
            // Refresh is added on every appearance and removed on disappearance, so repeated
            // visits do not stack copies.
            global::PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemRefresh);

            // set Page status
            ViewModel.IsLoaded = true;
        }
        /// <summary>
        /// All four items are removed while the handler is still subscribed, so each removal passes
        /// through it before unsubscription. Removing the programmer-specific items means they do
        /// not remain in the shared toolbar after the page is left.
        /// </summary>
        protected override void OnDisappearing()
        {
            // set Page status
            ViewModel.IsLoaded = false;

            // remove ToolbarItems
            var toolbarItemsViewModel = global::PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemFirmwareUpdate);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemWiFiSettings);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemPowerSettings);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemRefresh);
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;

            base.OnDisappearing();
        }

        // selected drateviaprogrammer
        private void SmartProgrammers_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A selection of any other type is ignored and leaves the current programmer
            // unchanged.
            if (e.SelectedItem is global::PriteDor.ViewModels.Common.SettingsPspViewModel.DrateViaProgrammerViewModel)
                this.ViewModel.SelectedDrateViaProgrammer = e.SelectedItem as global::PriteDor.ViewModels.Common.SettingsPspViewModel.DrateViaProgrammerViewModel;
            
            // Clearing the selection lets the same row be tapped again. If this raises the event a
            // second time, the null item fails the type check above.
            if (sender is ListView)
                (sender as ListView).SelectedItem = null;
        }
    }
}
