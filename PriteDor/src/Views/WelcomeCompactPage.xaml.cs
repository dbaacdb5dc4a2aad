/*
 * Builds the compact welcome page and keeps its toolbar in step with a shared toolbar item
 * collection from ToolbarItemsViewModel.GetInstance(). The constructor copies that shared list
 * into the page's own ToolbarItems and rebuilds it on every change while the page is visible. It
 * also creates four items: application mode, settings, notification and information. OnAppearing
 * adds these four to the shared list, but only when no modal page is open, and OnDisappearing
 * removes them again. The information item opens different navigation depending on the platform
 * and idiom. Notification icon and text changes from the view model are applied on the main
 * thread.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using PriteDor.Views.Common;
using PriteDor.Views.Common.Information;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace PriteDor.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeCompactPage : ContentPage
    {
        /// <summary>
        /// These four items are created once in the constructor. The same instances are then added
        /// to and removed from the shared collection each time the page appears and disappears.
        /// </summary>
        readonly ToolbarItem ToolbarItemSettings;
        readonly ToolbarItem ToolbarItemNotification;
        readonly ToolbarItem ToolbarItemInformation;
        readonly ToolbarItem ToolbarItemApplicationMode;

        /// <summary>
        /// Serves as the page's BindingContext and as the binding source of the application mode
        /// toolbar item.
        /// </summary>
        public WelcomeCompactViewModel ViewModel { get; private set; }
        public WelcomeCompactPage()
        {
            // The binding context is set before InitializeComponent so that bindings declared in
            // XAML resolve against the view model when the page loads.
            BindingContext = ViewModel = new WelcomeCompactViewModel();

            // Xaml
            InitializeComponent();

            // Toolbar
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // The page starts with whatever items the shared collection already holds, for example
            // items contributed by other pages.
            foreach (var toolbarItem in toolbarItemsViewModel.ToolbarItems)
                ToolbarItems.Add(toolbarItem);
            // The handler rebuilds the whole toolbar instead of applying only the change described
            // in e.
            void onToolbarItemsPropertyChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                // While the page is hidden, changes are ignored; the next change that arrives
                // while it is visible rebuilds the full list.
                if (IsVisible)
                {
                    ToolbarItems.Clear();
                    foreach (var i in toolbarItemsViewModel.ToolbarItems)
                        ToolbarItems.Add(i);
                }
            }
            // The subscription is made after the initial copy, so later additions, including this
            // page's own items added in OnAppearing, reach the toolbar through this handler.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += onToolbarItemsPropertyChanged;

            // ToolbarItem - Notification
            ToolbarItemNotification = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.notification"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.social, "notifications_none", eIconColor.white),
            };
            // The page is pushed onto this page's navigation stack, so the back button returns
            // here.
            ToolbarItemNotification.Clicked += async (sender1, e1) => await Navigation.PushAsync(new NotificationPage());

            // ToolbarItem - Settings
            ToolbarItemSettings = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.settings"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "settings", eIconColor.white),
            };
            ToolbarItemSettings.Clicked += async (sender1, e1) => await Navigation.PushAsync(new SettingsPage());

            // ToolbarItem - Information
            ToolbarItemInformation = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.information"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "info", eIconColor.white),
            };

            // Toolbar - Transition based on platform
            #region URL and MasterDetail navigation
            if (Device.RuntimePlatform == Device.Android)
            {
                // MasterDetail in Modal
                ToolbarItemInformation.Clicked += async (sender1, e1) => await Navigation.PushModalAsync(new InfoMasterDetailPage());
            }
            else if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
            {
                // List in Master
                ToolbarItemInformation.Clicked += async (sender1, e1) => {

                    // On iPhone only the master list is pushed as a plain page. Selections are
                    // handled below instead of by a MasterDetail container.
                    var page = new InfoMasterDetailPageMaster();
                    await Navigation.PushAsync(page);
                    
                    // Handle selection
                    page.ListView.ItemSelected += async (sender, e) =>
                    {
                        // The as cast yields null when the selection is cleared. Setting
                        // SelectedItem to null at the end raises ItemSelected again with no item,
                        // and that call stops here.
                        var item = e.SelectedItem as InfoMasterDetailPageMenuItem;
                        if (item == null)
                            return;

                        // A target page type takes precedence; TargetLink is only used when
                        // TargetType is null.
                        if (item.TargetType != null)
                        {
                            // Deactivate all shortcut item
                            foreach (var i in page.ListView.ItemsSource)
                                ((InfoMasterDetailPageMenuItem)i).IsActive = false;

                            // Display Information
                            var talkingPage = (Page)Activator.CreateInstance(item.TargetType);

                            // Adding toolbar items to displayed pages
                            void onToolbarItemsTemporaryPropertyChanged(object sender2, System.Collections.Specialized.NotifyCollectionChangedEventArgs e2)
                            {
                                // The handler captures talkingPage and mirrors the shared toolbar
                                // into it only while that page is visible.
                                if (talkingPage.IsVisible)
                                {
                                    talkingPage.ToolbarItems.Clear();
                                    foreach (var i in toolbarItemsViewModel.ToolbarItems)
                                        talkingPage.ToolbarItems.Add(i);
                                }
                            }
                            // A new handler is subscribed on every selection of a page-type item.
                            toolbarItemsViewModel.ToolbarItems.CollectionChanged += onToolbarItemsTemporaryPropertyChanged;

                            // The item is marked active only after the push finishes, having been
                            // cleared for all items just before.
                            await Navigation.PushAsync(talkingPage);

                            // Focus concern item
                            item.IsActive = true;
                        }
                        else if (!string.IsNullOrEmpty(item.TargetLink))
                        {
                            // isOpen becomes true whenever TryOpenAsync does not throw; its
                            // boolean result is not checked, so the fallback runs only after an
                            // exception.
                            var isOpen = false;
                            try
                            {
                                await Launcher.TryOpenAsync(new Uri(item.TargetLink));
                                isOpen = true;
                            }
                            catch (Exception) { }

                            if (!isOpen)
                            {
                                try
                                {
                                    // The second attempt uses Device.OpenUri; a failure here is
                                    // swallowed too, so a bad link does nothing.
                                    Device.OpenUri(new Uri(item.TargetLink));
                                    isOpen = true;
                                }
                                catch (Exception) { }
                            }
                        }

                        // Clearing the selection lets the same item be tapped again.
                        page.ListView.SelectedItem = null;
                    };
                };
            }
            else // Other platforms
            #endregion
            {
                // MasterDetail in navigation
                ToolbarItemInformation.Clicked += async (sender1, e1) => await Navigation.PushAsync(new InfoMasterDetailPage());
            }

            // ToolbarItem Application mode
            #region Change type application
            ToolbarItemApplicationMode = new ToolbarItem();
            // The item is not part of the XAML tree, so its binding context must be set explicitly
            // to the view model.
            ToolbarItemApplicationMode.BindingContext = ViewModel;
            // The text and icon follow the view model's ApplicationModeText and
            // ApplicationModeIcon properties through bindings.
            ToolbarItemApplicationMode.SetBinding(MenuItem.TextProperty, "ApplicationModeText");
            ToolbarItemApplicationMode.SetBinding(MenuItem.IconImageSourceProperty, "ApplicationModeIcon");
            // The command is executed with no parameter.
            ToolbarItemApplicationMode.Clicked += (sender1, e1) => ViewModel.ToggleApplicationMode.Execute(null);
            // The notification item is updated by hand from PropertyChanged instead of through
            // bindings.
            ViewModel.PropertyChanged += (sender, e) =>
            {
                // PropertyChanged may be raised off the UI thread, so the toolbar item is changed
                // on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    switch (e.PropertyName)
                    {
                        case nameof(ViewModel.ToolbarItemNotificationIcon):
                            // The view model value is cast to ImageSource before it is assigned.
                            ToolbarItemNotification.IconImageSource = (ImageSource)ViewModel.ToolbarItemNotificationIcon;
                            break;
                        case nameof(ViewModel.ToolbarItemNotificationText):
                            ToolbarItemNotification.Text = ViewModel.ToolbarItemNotificationText;
                            break;
                    }
                });
            };

            #endregion
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Items are contributed and IsLoaded set only when the main page's modal stack is
            // empty.
            if (Application.Current.MainPage.Navigation.ModalStack.Count == 0)
            {
                var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
                // Each Add raises CollectionChanged, so every visible subscriber rebuilds its
                // toolbar four times here.
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemApplicationMode);
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemSettings);
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemNotification);
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemInformation);
                // Notify Load
                ViewModel.IsLoaded = true;
            }
        }

        protected override void OnDisappearing()
        {
            // IsLoaded is cleared first. Removal is unconditional; removing an item that was never
            // added, because a modal was open, simply does nothing.
            ViewModel.IsLoaded = false;
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemApplicationMode);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemSettings);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemNotification);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemInformation);
            // base.OnDisappearing runs after the shared items have been withdrawn.
            base.OnDisappearing();
        }
    }
}
