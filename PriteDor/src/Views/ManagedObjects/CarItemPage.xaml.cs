/*
 * Shows one car item and shares its refresh and delete toolbar items through the singleton
 * ToolbarItemsViewModel collection. The constructor copies the shared items onto this page and
 * builds a handler that re-copies them whenever the collection changes. OnAppearing subscribes
 * that handler and adds this page's two items to the shared collection. OnDisappearing removes
 * them, unsubscribes, and may ask whether to store or dismiss the changes. Selecting a function
 * pushes a CarFunctionPage with the save prompt turned off.
 */
using BrilaTor.Files;
using PriteDor.ViewModels;
using PriteDor.ViewModels.ManagedObjects;
using System;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.ManagedObjects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarItemPage : ContentPage
    {
        private CarListViewModel.CarItem ViewModel;
        private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;


        public ToolbarItem ToolbarItemDelete { get; private set; }
        public ToolbarItem ToolbarItemRefresh { get; private set; }

        public CarItemPage(CarListViewModel.CarItem viewModel)
        {
            // The binding context is set before InitializeComponent so the XAML bindings resolve
            // against the car item as the page loads.
            BindingContext = ViewModel = viewModel;
            InitializeComponent();

            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            foreach (var toolbarItem in toolbarItemsViewModel.ToolbarItems)
            {
                ToolbarItems.Add(toolbarItem);
            }
            // The handler rebuilds the whole toolbar rather than applying the change it reports,
            // so this page always shows the shared items in their shared order, but only while the
            // page is visible.
            toolbarItemsChangedHandler = (sender, e) =>
            {
                if (this.IsVisible)
                {
                    //refresh shown items when the collection has changed
                    this.ToolbarItems.Clear();
                    foreach (var toolbarItem in toolbarItemsViewModel.ToolbarItems)
                    {
                        this.ToolbarItems.Add(toolbarItem);
                    }
                }
            };

            ToolbarItemDelete = new ToolbarItem()
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.delete", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "delete")
            };
            ToolbarItemDelete.Clicked += (sender, e) => ViewModel.DeleteCommand.Execute(null);



            ToolbarItemRefresh = new ToolbarItem()
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.refresh", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "autorenew")
            };
            ToolbarItemRefresh.Clicked += (sender, e) => ViewModel.RefreshRailcomCommand.Execute(null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Unsubscribing first keeps exactly one subscription when OnAppearing runs again, for
            // example after returning from a CarFunctionPage.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
            // Adding these items raises CollectionChanged, so the handler subscribed just above
            // puts them onto this page's toolbar.
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemRefresh);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemDelete);


            ViewModel.IsLoaded = true;
        }


        private async void ListViewFunction_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (!(e.SelectedItem is CarListViewModel.CarItemFunction item))
                return;

            // Turning this flag off means the push below, which triggers OnDisappearing, skips the
            // save prompt there.
            ViewModel.ShowSaveDialog = false;
            // The selection is cleared after returning, because ItemSelected would not fire again
            // for the same row while it stays selected.
            await Navigation.PushAsync(new CarFunctionPage(item));

            (sender as ListView).SelectedItem = null;
        }

        protected override async void OnDisappearing()
        {
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // The handler is still subscribed here, so these removals also trigger a toolbar
            // rebuild before it is detached.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemRefresh);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemDelete);
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;


            // The prompt appears only when both flags are true: "Ja" stores the changes and any
            // other answer dismisses them. Because the method awaits the alert,
            // base.OnDisappearing runs only after the user answers.
            if (ViewModel.ShowSaveDialog && ViewModel.ShowSaveIcon)
            {
                // show dialog if car changed 
                if (await DisplayAlert("Änderungen speichern", "Sie haben Änderungen an Lok durchgeführt, sollen diese gespeichert werden? ", "Ja", " Nein"))
                    ViewModel.StoreChanges();
                else
                    ViewModel.DismissChanges();
            }

            base.OnDisappearing();
        }

        private void ToolbarItemDelete_Clicked(object sender, EventArgs e)
        {
            ViewModel.DeleteCommand.Execute(null);
        }

        private void ToolbarItemRefresh_Clicked(object sender, EventArgs e)
        {
            ViewModel.RefreshRailcomCommand.Execute(null);
        }

    }
}
