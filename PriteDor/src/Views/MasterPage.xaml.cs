using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Threading.Tasks;
using PriteDor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.Files;
using PriteDor.Interfaces.CommandStation;

namespace PriteDor.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MasterPage : MasterDetailPage
	{
		public MasterViewModel ViewModel { get; private set; }

		private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

		public MasterPage(MasterViewModel viewModel)
		{
			InitializeComponent();

			IsPresented = true;		 // always show because of error on iOS (native part of navigation not accessible)

			if (Device.RuntimePlatform == Device.Android)
            {
				// do not show BackButton in Master Page
				NavigationPage.SetHasBackButton(this, false);

				// do not show master page on start
				IsPresented = false;
			}
            else if (Device.RuntimePlatform == Device.iOS)
            {
				MasterBehavior = MasterBehavior.Popover;
            }
			
			ViewModel = viewModel;  

			ViewModel.PropertyChanged += ViewModel_PropertyChanged;

			Master = new MasterMenuPage(ViewModel);

			// Runs the handler once so Detail and Title are set before the first CurrentPage
			// change.
			ViewModel_PropertyChanged(this, new PropertyChangedEventArgs( nameof(ViewModel.CurrentPage)));

			SizeChanged += (sender, e) => { (Application.Current as App).OnWindowSizeChanged(Width, Height); };
			// Reports opening and closing of the menu as a layout orientation change.
			PropertyChanged += ( sender, e) => { if (e.PropertyName.Equals(nameof(IsPresented))) (Application.Current as App).OnStackLayoutOrientationChanged(); };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

			IsPresented = true;     // allways show because of error on iOS
			ViewModel.IsLoaded = true;

			if (Device.RuntimePlatform == Device.Android)
            {
				// close menu after 10 s if no option was selected
				Device.StartTimer(TimeSpan.FromSeconds(10), () =>
				{
					// Closes the menu only if the page is still loaded and the menu is still open;
					// returning false runs the timer once.
					if (ViewModel.IsLoaded && IsPresented) IsPresented = false;
					return false;
				});
			}
        }

        protected override void OnDisappearing()
        {
			if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.WPF) IsPresented = false;
			ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
				// not working on iOS, because navigation is handled natively on iOS !
				if (Application.Current.MainPage.Navigation.NavigationStack.Count == 1 && Application.Current.MainPage.Navigation.ModalStack.Count > 0 && Application.Current.MainPage.Navigation.ModalStack[0] == this &&
					ViewModel.CurrentObject is ICommandStation)  // if main page is no longer in NavigatonStack ...
				{
					// The disconnect runs off the UI thread after 500 ms, so the back navigation
					// is not blocked by it.
					Task.Run(async () =>
					{
						await Task.Delay(500);
						await (ViewModel.CurrentObject as ICommandStation).Disconnect();
					});
				}
			}
			else
            {
				// on Windows only Disconnect if no other pages were navigated
				if (Application.Current.MainPage.Navigation.NavigationStack.Count == 2 && ViewModel.CurrentObject is ICommandStation)
				{
					Task.Run(async () =>
					{
						await Task.Delay(500);
						await (ViewModel.CurrentObject as ICommandStation).Disconnect();
					});
				}
			}
            return base.OnBackButtonPressed();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

			(Application.Current as App).OnWindowSizeChanged(width, height);
        }

        /// <summary>
        /// Rebuilds Detail whenever CurrentPage changes. On Android each change replaces the
        /// handler on the shared toolbar collection. Each change adds another Title handler to the
        /// new view model; earlier Title handlers stay attached.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.CurrentPage))
            {
                if (Device.RuntimePlatform == Device.Android)
                {
					NavigationPage navPage = new NavigationPage(ViewModel.CurrentPage);	// Navigation Bar for Android
					NavigationPage.SetHasBackButton(ViewModel.CurrentPage, false);			// do not show back button, because it is not always working correctly ...

					// share toolbar with MasterView
					var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
					if (toolbarItemsChangedHandler != null) toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
					toolbarItemsChangedHandler = (sender1, e1) =>
					{
						// The toolbar list is shared by every page, so only the visible
						// NavigationPage copies it, clearing first so items are not added twice.
						if (navPage.IsVisible)		// only if page is visible, because list is static and will otherwise cause artefacts !
						{
							navPage.ToolbarItems.Clear();
							foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
							{
								navPage.ToolbarItems.Add(toolbarItem);
							}
						}
					};
					toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;

					Detail = navPage;
                }
				else
				{
					Detail = ViewModel.CurrentPage; 
				}

				if (Detail != null)
                {
					Title = Detail.Title;
					// On UWP the detail title is cleared so only this page shows the title.
					if (Device.RuntimePlatform == Device.UWP) Detail.Title = string.Empty;
					// Title updates may come from any thread, so the page title is set on the main
					// thread.
					if (Detail.BindingContext is BaseViewModel) (Detail.BindingContext as BaseViewModel).PropertyChanged += (sender1, e1) => { if (e1.PropertyName.Equals(nameof(Title))) Device.BeginInvokeOnMainThread(() => { Title = (Detail.BindingContext as BaseViewModel).Title; }); };
				}
			}
        }
    }
}
