/*
 * Hosts the information section as a master-detail layout whose menu list either swaps the detail
 * page or opens an external link. Setting CurrentPage wraps the page per platform, rewires one
 * shared toolbar collection onto it and raises a change notification. ViewModel_PropertyChanged
 * handles that notification by copying the detail page's title, and its view model's later title
 * changes, onto this page. Window size and master visibility changes are forwarded to the App
 * instance.
 */
using PriteDor.ViewModels;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common.Information {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoMasterDetailPage : MasterDetailPage{
        public InfoMasterDetailPage() {
            InitializeComponent();

            // Starts with the menu open.
            IsPresented = true;

            if (Device.RuntimePlatform == Device.Android) {
                NavigationPage.SetHasBackButton(this, false);
            }
            else if (Device.RuntimePlatform == Device.iOS) {
                MasterBehavior = MasterBehavior.Popover;
            }

            // ustawia strone z obiektem AboutSolderaPage jako aktualna
            CurrentPage = new AboutSolderaPage();

            // reaguje na wybranie eleemntu w listView
            MasterPage.ListView.ItemSelected += ListView_ItemSelected;
            // Called by hand because the CurrentPage assignment above raised its notification
            // before this handler is subscribed, so the first page's title would otherwise not be
            // copied.
            ViewModel_PropertyChanged(this, new PropertyChangedEventArgs(nameof(CurrentPage)));
            // event wykrywa zmiane rozmiaru okna
            SizeChanged += (sender, e) => {
                ((App)Application.Current).OnWindowSizeChanged(Width, Height);
            };
            PropertyChanged += (sender, e) => {
                if (e.PropertyName.Equals(nameof(IsPresented))) {
                    ((App)Application.Current).OnStackLayoutOrientationChanged();
                }
                return;
            };
            PropertyChanged += ViewModel_PropertyChanged;
        }


        /// <summary>
        /// Holds the handler last attached to the shared toolbar collection so the next assignment
        /// can detach it; on the first assignment it is null and the removal does nothing.
        /// </summary>
        NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

        /// <summary>
        /// On Android the getter returns the NavigationPage wrapper, not the page that was
        /// assigned.
        /// </summary>
        public Page CurrentPage {
            get => Detail;
            set{
                // On Android the page is wrapped so it gets its own navigation bar, and toolbar
                // items are copied onto that wrapper.
                if (Device.RuntimePlatform == Device.Android) {
                    var navPage = new NavigationPage(value);
                    var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
                    // Each assignment replaces the handler on the shared toolbar collection. The
                    // IsVisible check keeps hidden pages from copying in the shared items.
                    toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
                    toolbarItemsChangedHandler = (sender1, e1) => {
                        if (navPage.IsVisible) {
                            navPage.ToolbarItems.Clear();
                            foreach (ToolbarItem menuItem in toolbarItemsViewModel.ToolbarItems) {
                                navPage.ToolbarItems.Add(menuItem);
                            }
                        }
                    };
                    toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
                    Detail = navPage;
                }
                else {
                    // On other platforms the shared toolbar items are copied onto this page's own
                    // toolbar instead.
                    Detail = value;
                    var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
                    toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
                    toolbarItemsChangedHandler = (sender1, e1) => {
                        if (IsVisible) {
                            ToolbarItems.Clear();
                            foreach (ToolbarItem menuItem in toolbarItemsViewModel.ToolbarItems) {
                                ToolbarItems.Add(menuItem);
                            }
                        }
                    };
                    toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
                }

                // On UWP the detail title is moved up to this page and blanked on the detail.
                if (Device.RuntimePlatform == Device.UWP && Detail is not null) {
                    Title = Detail.Title;
                    Detail.Title = string.Empty;
                }
                OnPropertyChanged(nameof(CurrentPage));
            }
        }
        /// <summary>
        /// Menu entries with a TargetType create a new page instance, which needs a parameterless
        /// constructor or Activator throws; entries with only a TargetLink open externally.
        /// </summary>
        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            var item = e.SelectedItem as InfoMasterDetailPageMenuItem;
            if (item is null) return;
            if (item.TargetType is not null) {
                // Clears every active flag so only the chosen entry is marked.
                foreach (InfoMasterDetailPageMenuItem menu in MasterPage.ListView.ItemsSource) {
                    menu.IsActive = false;
                }
                CurrentPage = (Page)Activator.CreateInstance(item.TargetType);
                item.IsActive = true;
                if (Device.RuntimePlatform == Device.Android) {
                    // Closes the menu on Android after a page is chosen.
                    IsPresented = false;
                }

            }
            else if (!string.IsNullOrEmpty(item.TargetLink)) {
                bool isOpen = false;
                try {
                    // The boolean result is ignored, so the fallback below runs only when this
                    // call throws.
                    await Launcher.TryOpenAsync(new Uri(item.TargetLink));
                    isOpen = true;
                }
                catch(Exception) { }  
                if (isOpen==false) {
                    try {
                        Device.OpenUri(new Uri(item.TargetLink));
                        isOpen = true;
                    }
                    catch(Exception) { }
                }
            }
            // Clearing the selection lets the same entry fire ItemSelected again when tapped a
            // second time.
            MasterPage.ListView.SelectedItem = null;
        }
        /// <summary>
        /// Responds only to CurrentPage notifications, raised by the setter and by the
        /// constructor's manual call.
        /// </summary>
        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(CurrentPage)) {
                if (Detail is not null) {
                    Title = Detail.Title;
                    if(Device.RuntimePlatform == Device.UWP)Detail.Title = string.Empty;
                    // Each time a page with a BaseViewModel becomes current, a new listener is
                    // added; it reads Detail when the event fires, so it follows whichever page is
                    // then shown.
                    if (Detail.BindingContext is  BaseViewModel) {
                        (Detail.BindingContext as BaseViewModel).PropertyChanged += (sender1, e1) => {
                            if (e1.PropertyName.Equals(nameof(Title))) {
                                Title = (Detail.BindingContext as BaseViewModel).Title;
                            }
                        };
                    }
                }
            }
        }
    }
}
