/*
 * Builds a page bound to its own LicenseViewModel and keeps that model's IsLoaded flag true only
 * while the page is on screen.
 */
namespace PriteDor.Views.Common.Information {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LicensePage : Xamarin.Forms.ContentPage {
        public LicenseViewModel ViewModel { get; private set; }

        public LicensePage()
        {
            // The context is set before InitializeComponent, so the bindings the markup creates
            // find it already in place.
            BindingContext = ViewModel = new LicenseViewModel();
            InitializeComponent();
            // Only on Android is the navigation bar's back button hidden for this page.
            if (Device.RuntimePlatform == "Android")
                NavigationPage.SetHasBackButton(this, false);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // The flag is cleared before the base handler runs.
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }
    }
}
