/*
 * Runs a database update through UpdatingDatabaseViewModel and shows progress on a page whose
 * toolbar mirrors the shared collection held by ToolbarItemsViewModel. The page adds and removes
 * its own Refresh and Next items in that shared collection as the view model's IsRunning changes.
 * Each change to the collection then rebuilds the visible toolbar on the main thread. OnAppearing
 * starts the update only on the first appearance, and OnDisappearing takes the page's items back
 * out of the shared collection.
 */
using System;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.DataStore;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using i18n = BrilaTor.Translation;

namespace PriteDor.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatingDatabasePage : ContentPage
    {
        /// <summary>
        /// Also serves as the BindingContext. Its IsRunning, IsFinished and IsError flags decide
        /// which toolbar items are offered.
        /// </summary>
        public UpdatingDatabaseViewModel ViewModel { get; }

        // declare here to keep value if the user leave this page and comming back
        private bool updateProcessCalled;

        public ToolbarItem ToolbarItemNext { get; private set; }

        public ToolbarItem ToolbarItemRefresh { get; private set; }

        public UpdatingDatabasePage(bool isRunning = false)
        {
            BindingContext = ViewModel = new UpdatingDatabaseViewModel();
            
            // Copy the shared items up front so the toolbar matches the collection before any
            // change event fires.
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            foreach (var item in toolbarItemsViewModel.ToolbarItems)
            {
                ToolbarItems.Add(item);
            }

            // The whole toolbar is rebuilt on every change, but only while the page is visible.
            // The work is dispatched to the main thread so the toolbar is touched on the UI thread
            // whichever thread raised the event.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += delegate
            {
                if (IsVisible)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        ToolbarItems.Clear();
                        foreach (var item in toolbarItemsViewModel.ToolbarItems)
                        {
                            ToolbarItems.Add(item);
                        }
                    });
                }
            };

            ToolbarItemNext = new ToolbarItem
            {
                Text = i18n.Translation.GetTranslation("toolbar.next", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next", eIconColor.grey)
            };
            // Next replaces Application.Current.MainPage instead of pushing a page, so this page
            // leaves the navigation entirely. It opens settings when ApplicationShowSettings is
            // set, otherwise the Expert or compact welcome page.
            ToolbarItemNext.Clicked += delegate
            {
                new Command(() =>
                {
                    if (Models.Datastore.ApplicationShowSettings)
                    {
                        Application.Current.MainPage = new NavigationPage(new SettingsPage());
                    }
                    else
                    {
                        Application.Current.MainPage = new NavigationPage(Models.Datastore.ApplicationUserInterfaceMode == PriteDor.Enums.eUserInterfaceMode.Expert ? new WelcomePage() : new WelcomeCompactPage());
                    }
                }).Execute(true);
            };

            ToolbarItemRefresh = new ToolbarItem
            {
                Text = i18n.Translation.GetTranslation("toolbar.refresh", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "autorenew", eIconColor.grey)
            };
            ToolbarItemRefresh.Clicked += delegate
            {
                ViewModel.StartUpadateCommand.Execute(null);
            };

            // IsStart is set only when the caller passes isRunning as false, which is the default.
            if (!isRunning)
            {
                ViewModel.IsStart = true;
            }

            // Both items are removed first so the Adds below never duplicate them. Refresh comes
            // back whenever a run stops. Next is added only when this page is the single page on
            // the root navigation stack and no modal is open.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                if (e.PropertyName == nameof(ViewModel.IsRunning))
                {
                    toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemNext);
                    toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemRefresh);
                    if (!ViewModel.IsRunning)
                    {
                        toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemRefresh);
                        if (ViewModel.IsFinished)
                        {
                            if (Application.Current.MainPage.Navigation.NavigationStack.Count == 1 &&
                                Application.Current.MainPage.Navigation.ModalStack.Count == 0)
                            {
                                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemNext);
                            }
                        }
                        else
                        {
                            // On error, Next is still offered if the lookup of manufacturer 162
                            // returns an entry.
                            if (ViewModel.IsError && await NmraManufacturer.GetNmraManufacturer(162) != null)
                            {
                                if (Application.Current.MainPage.Navigation.NavigationStack.Count == 1 &&
                                    Application.Current.MainPage.Navigation.ModalStack.Count == 0)
                                {
                                    toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemNext);
                                }
                            }
                        }
                    }
                }
            };

            InitializeComponent();

            // On Android the back button is hidden, so the toolbar items are the way forward.
            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.IsLoaded = true;

            // Later appearances do not restart the update. They only restore Refresh when no run
            // is in progress.
            if (!updateProcessCalled)
            {
                ViewModel.StartUpadateCommand.Execute(null);
            }
            else
            {
                if (!ViewModel.IsRunning)
                {
                    var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
                    // Removing before adding keeps a single Refresh item and moves it to the end
                    // of the collection.
                    toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemRefresh);
                    toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemRefresh);
                }
            }

            updateProcessCalled = true;
        }

        protected override void OnDisappearing()
        {
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Removing the page's items keeps them from appearing on other pages that mirror the
            // same shared collection.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemNext);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemRefresh);

            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
    }
}
