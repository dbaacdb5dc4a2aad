/*
 * Shows a command station's current state by wrapping the given object in a view model that serves
 * as both the binding context and the ViewModel property. The page sets the view model's IsLoaded
 * flag while it is on screen.
 */
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels.Information;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommandStationCurrentStatePage : ContentPage
    {
        public CommandStationCurrentStateViewModel ViewModel { get; private set; }

        public CommandStationCurrentStatePage(ICurrentStateInformation currentObject)
        {
            // Set before InitializeComponent, so bindings created from the XAML already have a
            // context.
            BindingContext = ViewModel = new CommandStationCurrentStateViewModel(currentObject);

            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                // Android only: the navigation bar shows no back button for this page.
                NavigationPage.SetHasBackButton(this, false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // Cleared before the base call, mirroring OnAppearing, which sets it after.
            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
    }
}
