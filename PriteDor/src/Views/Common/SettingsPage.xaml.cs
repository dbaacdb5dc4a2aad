/*
 * Provides the settings screen, bound to a new SettingsViewModel, and keeps its toolbar in sync
 * with a shared ToolbarItemsViewModel collection. The constructor copies the shared items,
 * prepares a resync handler and builds a Next button. OnAppearing subscribes the handler and
 * resyncs, and adds Next to the shared items only when this page is the navigation root. Pressing
 * Next asks whether to show settings on the next start, stores the answer in Datastore, and then
 * replaces the main page with a welcome page. OnDisappearing removes Next and unsubscribes,
 * undoing OnAppearing.
 */
using BrilaTor.Translation;
using PriteDor.Models;
using PriteDor.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsViewModel ViewModel { get; private set; }
        public SettingsPage()
        {
            BindingContext = ViewModel = new SettingsViewModel();
            InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }
            // The App receives this page's current width and height on every size change.
            this.SizeChanged += (sender, e) => ((App)Xamarin.Forms.Application.Current).OnWindowSizeChanged(this.Width, this.Height);
            // Toolbar
            var toolbarItemsViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
            foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
            {
                this.ToolbarItems.Add(toolbarItem);
            }
            // Rebuilds this page's toolbar from the shared collection, but only while the page is
            // visible; the event arguments are ignored.
            this.toolbarItemsChanged = (sender, e) =>
            {
                if (this.IsVisible)
                {
                    this.ToolbarItems.Clear();
                    foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
                    {
                        this.ToolbarItems.Add(toolbarItem);
                    }
                }
            };
            {
                // Next
                this.ToolbarItemNext = new ToolbarItem
                {
                    Text = Translation.GetTranslation("toolbar.next"),
                    IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.image, "navigate_next", BrilaTor.Enums.eIconColor.white),
                };
                this.ToolbarItemNext.Clicked += (sender1, e1) =>
                {
                    // The wait below runs on a worker thread, so the main thread stays free to
                    // show the dialog queued on it.
                    Task.Run(() =>
                    {
                        CancellationTokenSource cts = new CancellationTokenSource();
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Yes stores true and No stores false; the Datastore setting is
                            // written either way.
                            if (await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.showSettingsOnNextStartTitle"), Translation.GetTranslation("dialog.showSettingsOnNextStartQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")))
                            {
                                Datastore.ApplicationShowSettings = true;
                            }
                            else
                            {
                                Datastore.ApplicationShowSettings = false;
                            }
                            cts.Cancel();
                        });
                        // Blocks the worker until cts.Cancel runs after the answer is stored, so
                        // navigation always sees the saved choice.
                        WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The new welcome page depends on the mode: Expert gives WelcomePage,
                            // and any other mode gives WelcomeCompactPage.
                            App.Current.MainPage = new NavigationPage(Datastore.ApplicationUserInterfaceMode == Enums.eUserInterfaceMode.Expert ? new WelcomePage() : new WelcomeCompactPage());
                        });
                    });
                };
            }
        }
        public ToolbarItem ToolbarItemNext { get; private set;} 
        private NotifyCollectionChangedEventHandler toolbarItemsChanged;
        protected override void OnAppearing()
        {
            // Toolbar
            base.OnAppearing();
            PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged += this.toolbarItemsChanged;
            // Null arguments are enough here, because the handler only rereads the shared
            // collection.
            this.toolbarItemsChanged(this, null);
            // Next is offered only when this page is the first page in the stack, not when it is
            // pushed over another page.
            if (this == Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[0])
            {
                var toolbarItemsViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
                // This change fires the handler just subscribed, which copies Next into this
                // page's toolbar.
                toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemNext);
            }
            ViewModel.IsLoaded = true;
        }
        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;
            var toolbarItemsViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
            // Removal happens while the handler is still subscribed, so a visible page rebuilds
            // its toolbar without Next.
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemNext);
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= this.toolbarItemsChanged;
            base.OnDisappearing();
        }
    }
}
