/*
 * Displays an IPowerManagement object through a PowerManagementViewModel used as the binding
 * context, and sets the view model's IsLoaded flag while the page is on screen.
 */
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels.Information;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PowerManagementPage : ContentPage
    {
        public PowerManagementViewModel ViewModel { get; private set; }

        public PowerManagementPage(IPowerManagement currentObject)
        {
            // The binding context is assigned before InitializeComponent, so the XAML bindings
            // already have the view model when they are created.
            BindingContext = ViewModel = new PowerManagementViewModel(currentObject);

            InitializeComponent();

            // Only Android hides the navigation back button; other platforms keep it.
            if (Device.RuntimePlatform == Device.Android)
            {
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
            // IsLoaded is cleared before the base call, mirroring OnAppearing, which sets it
            // after.
            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
    }
}
