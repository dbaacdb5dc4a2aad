/*
 * Shows a Wi-Fi configuration through a view model and keeps this page's toolbar in step with a
 * shared, singleton list of toolbar items. When the page appears it adds its own save item to that
 * shared list, marks the view model loaded, then copies the list into its toolbar. When it
 * disappears it takes the save item back out. Clicking save runs the view model's store command
 * with true.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels.Information;

namespace PriteDor.Views.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WiFiConfigurationPage : ContentPage
    {
        public ToolbarItem ToolbarItemStoreConfiguration;

        public WiFiConfigurationViewModel ViewModel { get; private set; }

        private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

        public WiFiConfigurationPage(IWiFiConfiguration currentObject)
        {
            // The same instance is both the binding context and ViewModel, so the XAML bindings
            // and the code-behind act on one state.
            BindingContext = ViewModel = new WiFiConfigurationViewModel(currentObject);
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android) NavigationPage.SetHasBackButton(this, false);

            ToolbarItemStoreConfiguration = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.save", false),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.content, "save", BrilaTor.Enums.eIconColor.white)
            };
            ToolbarItemStoreConfiguration.Clicked += (sender1, e1) =>
            {
                ViewModel.StoreConfigurationCommand.Execute(true);
            };
        }

        public void InitToolbarMenu()
        {
            ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = ViewModels.ToolbarItemsViewModel.GetInstance();
            ToolbarItems.Clear();
            foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems) ToolbarItems.Add(toolbarItem);
            // Drops the handler from an earlier call so that repeated appearances never stack
            // handlers on the shared collection.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
            toolbarItemsChangedHandler = (sender, e) =>
            {
                // The handler stays attached after the page disappears, so rebuilding happens only
                // while the page is visible.
                if (IsVisible)
                {
                    ToolbarItems.Clear();
                    foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems) ToolbarItems.Add(toolbarItem);
                }
            };
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The item is added before InitToolbarMenu runs, so the copy made there already
            // includes the save item.
            ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemStoreConfiguration);
            ViewModel.IsLoaded = true;
            InitToolbarMenu();
        }
        protected override void OnDisappearing()
        {
            // Removing the item raises CollectionChanged on the shared list, and the handler
            // rebuilds this toolbar only if IsVisible is still true.
            ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemStoreConfiguration);
            base.OnDisappearing();
        }
    }
}
