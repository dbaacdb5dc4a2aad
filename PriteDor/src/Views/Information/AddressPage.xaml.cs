/*
 * Xamarin.Forms page that wraps the passed object in an AddressViewModel, binds its XAML to it,
 * and keeps the view model's IsLoaded flag true only while the page is on screen.
 */
using PriteDor.ViewModels.Information;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressPage : ContentPage {
        public AddressViewModel ViewModel { get; private set; }

        public AddressPage(object currentObject) {
            // The binding context is set before InitializeComponent, so the XAML elements get the
            // view model as soon as they are created.
            BindingContext = ViewModel = new AddressViewModel(currentObject);
            InitializeComponent();

            // Only Android hides the navigation back button; other platforms keep it.
            if (Device.RuntimePlatform == Device.Android) {
                NavigationPage.SetHasBackButton(this, false);
            }
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing() {
            // The flag is cleared before the base handler runs, mirroring OnAppearing, which sets
            // it after.
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }
    }
}
