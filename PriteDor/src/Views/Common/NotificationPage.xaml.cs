/*
 * Shows a notification list whose toolbar mirrors a shared, app-wide collection of toolbar items.
 * The constructor copies that collection into the page and rebuilds the page's toolbar whenever
 * the collection changes while the page is visible. The page's own refresh item is added to the
 * shared collection on appearing and removed on disappearing, and both changes flow back through
 * that rebuild. Selecting a notification opens its detail page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.Files;
using BrilaTor.Enums;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Common;

namespace PriteDor.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {
        public NotificationViewModel ViewModel { get; private set; }
        public ToolbarItem ToolbarItemRefresh { get; private set; }

        public NotificationPage()
        {
            // The view model is assigned before InitializeComponent, so the XAML bindings see it
            // as soon as they are created.
            this.BindingContext = this.ViewModel = new NotificationViewModel();

            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasBackButton(this, false);

            //ToolbarItem Hinzufügen
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            foreach (var item in toolbarItemsViewModel.ToolbarItems)
            {
                this.ToolbarItems.Add(item);
            }
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += (sender, e) => {
                // Only a visible page rebuilds. Clearing and then re-adding keeps the page's
                // toolbar in the same order as the shared list.
                if(this.IsVisible)
                {
                    this.ToolbarItems.Clear();
                    foreach (var toolbarItem in toolbarItemsViewModel.ToolbarItems)
                    {
                        this.ToolbarItems.Add(toolbarItem);
                    }
                }
            };

            // A single instance is created per page, so the Remove in OnDisappearing finds the
            // exact item that OnAppearing added.
            this.ToolbarItemRefresh = new ToolbarItem { Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.refresh"), IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "autorenew", eIconColor.black) };
            this.ToolbarItemRefresh.Clicked += (sender1, e1) => {
                //Notification aktualisieren
                this.ViewModel.RefreshNotificationsCommand.Execute(this);
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemRefresh);
            this.ViewModel.IsLoaded = true;
        }
        protected override void OnDisappearing()
        {
            this.ViewModel.IsLoaded = false;
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemRefresh);
            base.OnDisappearing();
        }

        #region Events
        private async void ListViewNotifications_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The pattern test is false for null, so clearing the selection or selecting any other
            // item type navigates nowhere.
            if (e.SelectedItem is NotificationViewModel.NotificationItemViewModel notificationViewModel)
            {
                await this.Navigation.PushAsync(new NotificationItemPage(e.SelectedItem as NotificationViewModel.NotificationItemViewModel));
            }
        }
        #endregion
    }
}
