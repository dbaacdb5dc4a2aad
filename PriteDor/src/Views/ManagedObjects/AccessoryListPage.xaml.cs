using System;
using BrilaTor.Files;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Layouts;
using PriteDor.ViewModels;
using PriteDor.ViewModels.ManagedObjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrilaTor.Translation.Translation;

namespace PriteDor.Views.ManagedObjects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessoryListPage : ContentPage
    {
        // View model instance
        AccessoryListViewModel ViewModel;

        /// <summary>
        /// Toolbar item for "Add accessory"
        /// </summary>
        ToolbarItem ToolbarItemAddAccessory;

        /// <summary>
        /// Toolbar item for "Clear accessories"
        /// </summary>
        ToolbarItem ToolbarItemClearAccessories;

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessoryListPage(IManagedAccessories currentObject)
        {
            // Binding context
            BindingContext = ViewModel = new AccessoryListViewModel(currentObject);

            // Initialize UI
            InitializeComponent();

            // TOOLBAR EVENTS

            // Add
            ToolbarItemAddAccessory = new ToolbarItem
            {
                Text = GetTranslation("toolbar.add"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.content, "add")
            };
            // Handlers are attached once in the constructor, so repeated appearances reuse the
            // same items without stacking extra handlers.
            ToolbarItemAddAccessory.Clicked += (sender1, e1) =>
            {
                // The command is run with no parameter; the view model decides what a new entry
                // contains.
                ViewModel.AddAccessoryCommand.Execute(null);
            };

            // Clear
            ToolbarItemClearAccessories = new ToolbarItem
            {
                Text = GetTranslation("toolbar.clear"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "delete_forever")
            };
            ToolbarItemClearAccessories.Clicked += (sender1, e1) =>
            {
                // Clears every entry at once; any confirmation is up to the command.
                ViewModel.ClearAccessoriesCommand.Execute(null);
            };
        }

        /// <summary>
        /// Initialize page when appearing
        /// </summary>
        protected override void OnAppearing()
        {
            // Initialize base
            base.OnAppearing();

            // Add toolbar items
            ToolbarItemsViewModel currentInstance = ToolbarItemsViewModel.GetInstance();
            // The toolbar items live in a shared collection, not on this page, so they are added
            // on every appearance and must be removed again in OnDisappearing; otherwise they
            // would stay visible on other pages or be added twice.
            currentInstance.ToolbarItems.Add(ToolbarItemAddAccessory);
            currentInstance.ToolbarItems.Add(ToolbarItemClearAccessories);

            // Load items
            ViewModel.LoadItemsCommand.Execute(null);

            // Mark as loaded
            ViewModel.IsLoaded = true;
        }

        /// <summary>
        /// When disappearing
        /// </summary>
        protected override void OnDisappearing()
        {
            // Mark as unloaded
            ViewModel.IsLoaded = false;

            // Remove toolbar items
            ToolbarItemsViewModel currentInstance = ToolbarItemsViewModel.GetInstance();
            // Removes the exact instances created in the constructor, so the add and remove pairs
            // must keep referring to the same objects.
            currentInstance.ToolbarItems.Remove(ToolbarItemAddAccessory);
            currentInstance.ToolbarItems.Remove(ToolbarItemClearAccessories);

            // Default
            base.OnDisappearing();
        }

        /// <summary>
        /// ListViewAccessories - ItemSelected event
        /// </summary>
        async void ListViewAccessories_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Check if current item is valid
            AccessoryListViewModel.AccessoryItem currentItem = e.SelectedItem as AccessoryListViewModel.AccessoryItem;
            // Fires again with a null item when the selection is reset below; this return keeps
            // that reset from opening another page.
            if (currentItem == null)
                return;

            // Open item details page
            await Navigation.PushAsync(new AccessoryItemPage(currentItem));

            // Restore default
            (sender as ListView).SelectedItem = null;
        }
    }
}
