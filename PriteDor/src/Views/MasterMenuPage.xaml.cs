/*
 * Serves as the flyout menu page, binding itself to a MasterViewModel and its search bar and
 * result list to its own SearchViewModel, whose visibility flag is mirrored back into the master
 * view model. While visible, it copies the shared toolbar items from the ToolbarItemsViewModel
 * singleton: it subscribes in OnAppearing and unsubscribes in OnDisappearing. Choosing a menu item
 * shows a loading HUD, builds the target page on a worker thread and hands it to the view model as
 * CurrentPage. Choosing a search result swaps the top navigation page for a new MasterPage. On
 * non-Android platforms, the back button disconnects the current object's command station.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PriteDor.Models;
using PriteDor.ViewModels;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Models.Implementions;

namespace PriteDor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterMenuPage : ContentPage
    {
        public SearchViewModel SearchViewModel { get; private set; }

        public MasterViewModel ViewModel { get; private set; }

        public MasterMenuPage(MasterViewModel viewModel)
        {
            InitializeComponent();
            this.SearchViewModel = new SearchViewModel();
            // The page context is the master view model, but the search bar and result list get
            // explicit contexts, so they bind to SearchViewModel instead of inheriting it.
            this.BindingContext = this.ViewModel = viewModel;
            this.SearchBarSearchTerm.BindingContext = this.SearchViewModel;
            this.ListViewSearchResult.BindingContext = this.SearchViewModel;

            this.SearchViewModel.PropertyChanged += (sender, e) =>
            {
                // This runs on every SearchViewModel property change, keeping
                // SearchResultNotVisible the inverse of SearchResultVisible.
                this.ViewModel.SearchResultNotVisible = !this.SearchViewModel.SearchResultVisible;
            };

            // "Title" is resolved against the page's binding context, the MasterViewModel.
            this.SetBinding(Page.TitleProperty, "Title");
        }

        private void ToolbarItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The rebuild is marshalled to the main thread, whichever thread raised the event,
            // because toolbar items belong to the UI.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (this.IsVisible)
                {
                    // The whole list is rebuilt from the singleton, so the event arguments are
                    // ignored; the Contains check skips an item that appears twice in the shared
                    // list.
                    this.ToolbarItems.Clear();
                    foreach (var item in ToolbarItemsViewModel.GetInstance().ToolbarItems)
                    {
                        if (!this.ToolbarItems.Contains(item))
                        {
                            this.ToolbarItems.Add(item);
                        }
                    }
                }
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ToolbarItemsViewModel ToolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // A synthetic Reset fills the toolbar before subscribing, so current items appear even
            // if the collection never changes while the page is shown.
            this.ToolbarItems_CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            ToolbarItemsViewModel.ToolbarItems.CollectionChanged += this.ToolbarItems_CollectionChanged;

            this.ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            this.ViewModel.IsLoaded = false;

            ToolbarItemsViewModel ToolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Unsubscribing stops the singleton from updating this page while it is hidden and
            // from holding a reference to it.
            ToolbarItemsViewModel.ToolbarItems.CollectionChanged -= this.ToolbarItems_CollectionChanged;

            base.OnDisappearing();
        }

        async void ListViewSearchResult_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (!(e.SelectedItem is LeftMenuItem leftMenuItem))
            {
                return;
            }

            BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.loading") });

            Page page = null;

            // The MasterPage is constructed off the UI thread while the HUD is showing.
            await Task.Run(() =>
            {
                page = new MasterPage(new MasterViewModel(this.ViewModel.CurrentObject, leftMenuItem.Main, leftMenuItem));
            });

            IReadOnlyList<Page> navStack = this.Navigation.NavigationStack;
            // Inserting the new page below the top one and then popping replaces the top page
            // without growing the stack: [A, B] becomes [A, New, B] and then [A, New].
            this.Navigation.InsertPageBefore(page, navStack[navStack.Count - 1]);

            await this.Navigation.PopAsync();

            BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            if (!(args.SelectedItem is LeftMenuItem leftMenuItem))
            {
                return;
            }

            // Items with neither a factory nor a destination type are ignored.
            if (leftMenuItem.Task == null && leftMenuItem.Destination == null)
            {
                return;
            }

            if (leftMenuItem.IsExpert)
            {
                // The confirmation is asked at most once while the answer is true; that answer is
                // stored on App, so later expert items skip the dialog.
                if (!((App)Application.Current).IsRealExpert)
                {
                    // Display alert dialog, if user cancelled the check box, do not start expert member
                    ((App)Application.Current).IsRealExpert = await DisplayAlert(Translation.GetTranslation("dialog.realExpertTitle"), Translation.GetTranslation("dialog.realExpertQuestion"), Translation.GetTranslation("dialog.next"), Translation.GetTranslation("dialog.cancel"));
                }

                if (!((App)Application.Current).IsRealExpert)
                {
                    return;
                }
            }

            BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.loading") });


            ContentPage page = null;

            // Task takes precedence over Destination; an exception from either is only logged,
            // leaving page null.
            var work = Task.Run(() =>
            {
                // Deselect all other elements
                foreach (var item in this.ViewModel.LeftMenuItems)
                {
                    if (item is LeftMenuItem)
                    {
                        (item as LeftMenuItem).IsActive = item == leftMenuItem;
                    }
                }

                try
                {
                    if (leftMenuItem.Task != null)
                    {
                        page = leftMenuItem.Task();
                    }
                    else if (leftMenuItem.Destination != null)
                    {
                        page = (ContentPage)Activator.CreateInstance(leftMenuItem.Destination, leftMenuItem.Parameters);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            });

            // The short delay lets the loading indicator render before the worker is awaited
            // below.
            await Task.Delay(100);
            await work;

            if (page != null)
            {
                // Only the failure branch below removes the HUD here.
                this.ViewModel.CurrentPage = page;
            }
            else
            {
                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
            }

            // This assumes the menu's parent is a FlyoutPage; the cast throws otherwise.
            if (Device.RuntimePlatform == "Android")
            {
                // Android looses the referenve of the menu page, so we hide it afterwards
                ((Xamarin.Forms.FlyoutPage)this.Parent).IsPresented = false;
            }
        }
        
        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform != "Android") // On android, we do not do this, because of screen lock events
            {
                // Check if we are entering the master menu
                if (Application.Current.MainPage.Navigation.NavigationStack.Count == 2)
                {
                    // The two checks are independent; a decoder reaches its command station
                    // through Decoder.Car.
                    if (this.ViewModel.CurrentObject is ICommandStation)
                    {
                        (this.ViewModel.CurrentObject as ICommandStation).Disconnect();
                    }

                    if (this.ViewModel.CurrentObject is BaseDecoder)
                    {
                        (this.ViewModel.CurrentObject as BaseDecoder).Decoder.Car.CommandStation.Disconnect();
                    }
                }
            }

            // The base result is returned in every case, so the back navigation itself is
            // unchanged.
            return base.OnBackButtonPressed();
        }
    }
}
