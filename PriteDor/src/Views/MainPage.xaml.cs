/*
 * Code-behind for the main content page, which wraps whatever object it is given in a
 * MainViewModel and adapts the toolbar, search and back navigation to it. The constructor wires
 * the page to a shared search view model and a shared toolbar-items collection, and it creates
 * save or write toolbar items when the object is a project or decoder that tracks unsaved state.
 * OnAppearing subscribes to both shared view models, and OnDisappearing unsubscribes and removes
 * this page's own items, so the shared toolbar only carries them while the page is shown. The back
 * button is intercepted while search results are open or changes are unsaved. When that happens, a
 * background task asks on the UI thread whether to save or write, then pops the page.
 */
using BrilaTor.Models;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Services;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using PriteDor.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrateViaProgrammer = BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

namespace PriteDor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Shared search view model, taken from GetInstance, so the search bar and result list
        /// reflect state used beyond this page.
        /// </summary>
        public ViewModels.SearchViewModel SearchViewModel { get; private set; }

        public ViewModels.MainViewModel ViewModel { get; private set; }

        /// <summary>
        /// Stays null unless the current object is a project with HasFileSaveState; null items are
        /// skipped when the toolbar is filled in OnAppearing.
        /// </summary>
        public ToolbarItem ToolbarItemSave;
        /// <summary>
        /// Stays null unless the current object is a decoder with HasStoreChangesState.
        /// </summary>
        public ToolbarItem ToolbarItemWrite;

        /// <summary>
        /// The handler is kept in a field so OnDisappearing can unsubscribe the same delegate
        /// instance that OnAppearing subscribed.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler searchViewModelPropertyChanged;
        private System.Collections.Specialized.NotifyCollectionChangedEventHandler toolbarItemsCollectionChanged;

        public MainPage(object currentObject)
        {
            // BindingContext is set before InitializeComponent so the XAML bindings resolve
            // against this view model from the start.
            BindingContext = ViewModel = new MainViewModel(currentObject);

            if (Device.RuntimePlatform == "Android")
            {
                NavigationPage.SetHasBackButton(this, false);
            };

            InitializeComponent();

            SearchViewModel = ViewModels.SearchViewModel.GetInstance();
            SearchViewModel.Initialize();
            // The search bar and result list bind to the search view model instead of the page's
            // own binding context.
            SearchBarSearchTerm.BindingContext = SearchViewModel;
            ListViewSearchResult.BindingContext = SearchViewModel;
            // Keeps the inverse flag in MainViewModel in step with the search view model; the
            // event arguments are ignored, so any property change triggers a refresh.
            searchViewModelPropertyChanged = (sender, e) =>
            {
                ViewModel.SearchResultNotVisible = !SearchViewModel.SearchResultVisible;
            };

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Fills the page's toolbar from the shared collection right away; later changes are
            // mirrored by the handler below.
            foreach (var item in toolbarItemsViewModel.ToolbarItems)
            {
                ToolbarItems.Add(item);
            }
            toolbarItemsCollectionChanged = (sender, e) =>
            {
                // Rebuilds the whole toolbar on any change, but only while the page is visible, so
                // a hidden page does not take over the shared items.
                if (IsVisible)
                {
                    this.ToolbarItems.Clear();
                    foreach (var item in toolbarItemsViewModel.ToolbarItems)
                    {
                        this.ToolbarItems.Add(item);
                    }
                }
            };

            if (ViewModel.CurrentObject is IProject)
            {
                if ((ViewModel.CurrentObject as IProject).HasFileSaveState)
                {
                    //https://docs.microsoft.com/en-us/xamarin/android/platform/toolbar-action-bar/action-bar

                    //https://forums.xamarin.com/discussion/93068/materialdesignicons-and-toolbar-in-various-screens
                    //https://forums.xamarin.com/discussion/43006/how-to-add-two-toolbar-items-two-different-icons-on-android

                    //https://stackoverflow.com/questions/35936103/show-savechanges-dialog-when-pressing-android-back-button
                    // ActionBar
                    ToolbarItemSave = new ToolbarItem
                    { //https://stackoverflow.com/questions/46992241/how-to-bind-a-toolbaritem-icon-changing-text-with-xamarin-forms
                        Text = Translation.GetTranslation("toolbar.saveFile"),
                        IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "save", BrilaTor.Enums.eIconColor.white)
                    };
                    // Clicking save calls the project's save command.
                    ToolbarItemSave.Clicked += (sender1, e1) =>
                    {
                        (ViewModel.CurrentObject as IProject).OnFileSaveCommand();
                    };
                    (ViewModel.CurrentObject as IProject).FileSaveStateChanged += (sender, e) =>
                    {
                        // The icon turns grey when FileSaveState is true and white when it is
                        // false, so an unsaved project shows a white save icon.
                        ToolbarItemSave.IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "save", (ViewModel.CurrentObject as IProject).FileSaveState ? BrilaTor.Enums.eIconColor.grey : BrilaTor.Enums.eIconColor.white);
                    };
                }
            }

            if (ViewModel.CurrentObject is IDecoder)
            {
                if ((ViewModel.CurrentObject as IDecoder).HasStoreChangesState)
                {
                    ToolbarItemWrite = new ToolbarItem
                    { //https://stackoverflow.com/questions/46992241/how-to-bind-a-toolbaritem-icon-changing-text-with-xamarin-forms
                        Text = Translation.GetTranslation("toolbar.saveLoco"),
                        IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.maps, "train", BrilaTor.Enums.eIconColor.white)
                    };
                    // Clicking write calls the decoder's store-changes command.
                    ToolbarItemWrite.Clicked += (sender1, e1) =>
                    {
                        (ViewModel.CurrentObject as IDecoder).OnStoreChangesCommand();
                    };
                    (ViewModel.CurrentObject as IDecoder).StoreChangesStateChanged += (sender, e) =>
                    {
                        // Same colour rule as the save icon: grey once StoreChangesState is true,
                        // white while changes are pending.
                        ToolbarItemWrite.IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.file, "file_download", (ViewModel.CurrentObject as IDecoder).StoreChangesState ? BrilaTor.Enums.eIconColor.grey : BrilaTor.Enums.eIconColor.white);
                    };
                }
            }

            // Registers the throttle menu entries as search hits, so the search on this page can
            // reach the throttle screens.
            if (ViewModel.IsButtonThrottleVisible)
            {
                foreach (ILeftMenuItem item in new MasterViewModel(ViewModel.CurrentObject, "throttle", null).LeftMenuItems)
                {
                    // Only LeftMenuItem entries with a Destination are added; each is retargeted
                    // to "throttle" and its title prefixed, for example "Speed" becomes the
                    // translated throttle label, then " ► Speed".
                    if ((item is LeftMenuItem) && ((item as LeftMenuItem).Destination != null))
                    {
                        (item as LeftMenuItem).Main = "throttle";
                        (item as LeftMenuItem).Title = string.Format("{0} ► {1}", Translation.GetTranslation("button.throttle"), (item as LeftMenuItem).Title);
                        (item as LeftMenuItem).Icon = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.notification, "network_check");
                        SearchViewModel.AddSearchItem(item as LeftMenuItem);
                    }
                }
            }
        }

        #region Overrides //https://www.c-sharpcorner.com/blogs/override-methods-in-xamarin-forms
        //https://forums.xamarin.com/discussion/36012/back-button-in-tab-page
        protected override bool OnBackButtonPressed()
        {
            // While search results are shown, back only clears the search term and the event is
            // consumed.
            if (SearchViewModel.SearchResultVisible)
            {
                SearchBarSearchTerm.Text = "";
                return true;
            }

            // Unsaved project: the dialog and the pop run in OnBackButtonPressedTask, and
            // returning true stops the default back navigation meanwhile.
            if (ViewModel.CurrentObject is IProject)
            {
                if ((ViewModel.CurrentObject as IProject).HasFileSaveState)
                {
                    if ((ViewModel.CurrentObject as IProject).FileSaveState == false)
                    {
                        //https://www.codingame.com/playgrounds/52404/xamarin-forms-navigation-using-the-back-button-and-page-lifecycle-events
                        Task.Run(() => OnBackButtonPressedTask());

                        return true;
                    }
                }
            }

            // Same handling for a decoder with pending changes.
            if (ViewModel.CurrentObject is IDecoder)
            {
                if ((ViewModel.CurrentObject as IDecoder).HasStoreChangesState)
                {
                    if ((ViewModel.CurrentObject as IDecoder).StoreChangesState == false)
                    {
                        //https://www.codingame.com/playgrounds/52404/xamarin-forms-navigation-using-the-back-button-and-page-lifecycle-events
                        Task.Run(() => OnBackButtonPressedTask());

                        return true;
                    }
                }
            }
            // With fewer than three pages on the stack, leaving this page disconnects the command
            // station that belongs to the current object.
            if (Application.Current.MainPage.Navigation.NavigationStack.Count() < 3)
            {
                if (ViewModel.CurrentObject is ICommandStation)
                {
                    (ViewModel.CurrentObject as ICommandStation).Disconnect();
                }
                // For a decoder, track power is switched off before the car's command station is
                // disconnected.
                if (ViewModel.CurrentObject is BaseDecoder)
                {
                    (ViewModel.CurrentObject as BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)PowerMode.PowerMode.Off;
                    (ViewModel.CurrentObject as BaseDecoder).Decoder.Car.CommandStation.Disconnect();
                }
            }

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Runs on a pool thread started by OnBackButtonPressed; the unsaved checks are repeated
        /// here before asking.
        /// </summary>
        private async void OnBackButtonPressedTask()
        {
            if (ViewModel.CurrentObject is IProject)
            {
                if ((ViewModel.CurrentObject as IProject).HasFileSaveState)
                {
                    if ((ViewModel.CurrentObject as IProject).FileSaveState == false)
                    {
                        bool response = false;
                        // The token is cancelled on the UI thread only after the dialog closes and
                        // 150 ms have passed, so the wait below blocks this thread until then and
                        // response holds the answer.
                        var cts = new System.Threading.CancellationTokenSource();
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            response = await DisplayAlert
                            (
                                Translation.GetTranslation("dialog.projectSaveTitle"), Translation.GetTranslation("dialog.projectSaveQuestion"),
                                Translation.GetTranslation("dialog.save"), Translation.GetTranslation("dialog.cancel")
                            );
                            await Task.Delay(150);
                            cts.Cancel();
                        });
                        System.Threading.WaitHandle.WaitAny(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                        if (response)
                        {
                            // Saves only if the user chose save; in either case FileSaveState is
                            // then set to true, so later back presses are not intercepted again.
                            await (ViewModel.CurrentObject as IProject).OnFileSaveCommand();
                        }
                        (ViewModel.CurrentObject as IProject).FileSaveState = true;
                    }
                }
            }
            if (ViewModel.CurrentObject is IDecoder)
            {
                if ((ViewModel.CurrentObject as IDecoder).HasStoreChangesState)
                {
                    if ((ViewModel.CurrentObject as IDecoder).StoreChangesState == false)
                    {
                        // Same wait-for-dialog pattern as above, using the write/cancel question
                        // for decoder changes.
                        bool response = false;
                        var cts = new System.Threading.CancellationTokenSource();
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            response = await DisplayAlert
                            (
                                Translation.GetTranslation("dialog.projectStoreTitle"), Translation.GetTranslation("dialog.projectStoreQuestion"),
                                Translation.GetTranslation("dialog.write"), Translation.GetTranslation("dialog.cancel")
                            );
                            await Task.Delay(150);
                            cts.Cancel();
                        });
                        System.Threading.WaitHandle.WaitAny(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                        if (response)
                        {
                            await (ViewModel.CurrentObject as IDecoder).OnStoreChangesCommand();
                        }
                        (ViewModel.CurrentObject as IDecoder).StoreChangesState = true;
                    }
                }
            }
            // Removal of the HUD and the page pop must run on the UI thread because this method
            // runs in the background.
            Device.BeginInvokeOnMainThread(async () => {
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                await Application.Current.MainPage.Navigation.PopAsync();
            });
        }
        #endregion
        #region Pagesnavigation
        /// <summary>
        /// Subscribes to the shared view models, then calls each handler once with null arguments
        /// so the page matches the current state immediately.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            {
                ToolbarItemsViewModel viewModel = ToolbarItemsViewModel.GetInstance();

                SearchViewModel.PropertyChanged += searchViewModelPropertyChanged;
                searchViewModelPropertyChanged(this, null);
                viewModel.ToolbarItems.CollectionChanged += toolbarItemsCollectionChanged;
                toolbarItemsCollectionChanged(this, null);

                // Adding these items to the shared collection raises CollectionChanged, which
                // rebuilds this page's toolbar with them included; write is added before save.
                if (ToolbarItemWrite != null)
                {
                    viewModel.ToolbarItems.Add(ToolbarItemWrite);
                }
                if (ToolbarItemSave != null)
                {
                    viewModel.ToolbarItems.Add(ToolbarItemSave);
                }
            }

            // Marks the view model as loaded; OnDisappearing clears the flag again.
            ViewModel.IsLoaded = true;

                if (ViewModel.CurrentObject is BaseDecoder)
                {
                    if ((ViewModel.CurrentObject as BaseDecoder).Decoder.Car.CommandStation != null)
                    {
                        // When the decoder's car uses a DrateViaProgrammer command station, track
                        // power is switched off each time the page appears.
                        if ((ViewModel.CurrentObject as BaseDecoder).Decoder.Car.CommandStation is DrateViaProgrammer)
                        {
                            (ViewModel.CurrentObject as BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)PowerMode.PowerMode.Off;
                        }
                    }
                }
        }

        /// <summary>
        /// Forwards each new page size to the application's OnWindowSizeChanged.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            (Application.Current as App).OnWindowSizeChanged(width, height);
        }

        protected override void OnDisappearing()
        {
            // Cleanup mirrors OnAppearing: this page's items are taken out of the shared toolbar,
            // then both subscriptions are dropped.
            ViewModel.IsLoaded = false;
            {
                ToolbarItemsViewModel viewModel = ToolbarItemsViewModel.GetInstance();

                viewModel.ToolbarItems.Remove(ToolbarItemSave);
                viewModel.ToolbarItems.Remove(ToolbarItemWrite);
                viewModel.ToolbarItems.CollectionChanged -= toolbarItemsCollectionChanged;
                SearchViewModel.PropertyChanged -= searchViewModelPropertyChanged;
            }
            base.OnDisappearing();
        }
        #endregion Pagesnavigation
        /// <summary>
        /// Opens the selected search hit in a MasterPage built from the current object, using the
        /// item's Main value and the item as the target.
        /// </summary>
        private async void ListViewSearchResult_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as LeftMenuItem;
            // Also returns when the selection is cleared, which raises the event with a null item.
            if (item == null)
                return;

            // The search term is cleared after the push, the same reset the back button uses when
            // results are showing.
            await Navigation.PushAsync(new MasterPage(new MasterViewModel(ViewModel.CurrentObject, item.Main, item)));
            // Reset Searchbar
            SearchBarSearchTerm.Text = "";
        }
    }
}
