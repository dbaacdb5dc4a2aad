/*
 * Shows a single notification item and keeps this page's toolbar in step with the collection
 * returned by ToolbarItemsViewModel.GetInstance(). The constructor copies that collection's
 * current items and prepares a change handler and a mark-as-read toolbar item. OnAppearing
 * attaches the handler and adds the item to the collection, and OnDisappearing reverses both
 * steps.
 */
using PriteDor.ViewModels;
using PriteDor.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationItemPage : ContentPage
    {
        public NotificationViewModel.NotificationItemViewModel ViewModel { get; private set; }

        public Xamarin.Forms.ToolbarItem ToolbarItemMarkAsRead { get; private set; }

        private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

        public NotificationItemPage(NotificationViewModel.NotificationItemViewModel viewModel)
        {
            // The binding context is set before InitializeComponent so the XAML bindings resolve
            // against the item view model when the page loads.
            BindingContext = ViewModel = viewModel;
            InitializeComponent();

            if(Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            foreach(ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
            {
                ToolbarItems.Add(toolbarItem);
            }

            // The handler is kept in a field so OnDisappearing can detach this same delegate. It
            // rebuilds the whole toolbar on every change instead of applying the event arguments.
            toolbarItemsChangedHandler = (object sender, NotifyCollectionChangedEventArgs e) =>
            {
                if (IsVisible)
                {
                    ToolbarItems.Clear();

                    foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
                    {
                        ToolbarItems.Add(toolbarItem);
                    }
                }
            };

            ToolbarItemMarkAsRead = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.readed", false),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "done_all", BrilaTor.Enums.eIconColor.white)
            };

            ToolbarItemMarkAsRead.Clicked += ToolbarItem_Clicked;
        }

        private async void ToolbarItem_Clicked(object sender1, EventArgs e1)
        {
            // The item is flagged as deleted here. IsReaded is already set in OnAppearing.
            ViewModel.IsDeleted = true;

            await Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribing before the Add means the Add fires the handler, so the mark-as-read item
            // reaches this page's toolbar.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemMarkAsRead);

            ViewModel.IsLoaded = true;

            ViewModel.IsReaded = true;
        }

        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;

            // The item is removed while the handler is still attached, so the rebuild it triggers
            // can take it off this page's toolbar.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemMarkAsRead);
            ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;

            base.OnDisappearing();
        }
    }
}
