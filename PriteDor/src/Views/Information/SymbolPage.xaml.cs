/*
 * Shows whatever object it receives through a SymbolViewModel, which is also the binding context,
 * and sets the view model's IsLoaded flag only while the page is on screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PriteDor.ViewModels.Information;

namespace PriteDor.Views.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SymbolPage : ContentPage
    {
        public SymbolViewModel ViewModel { get; private set; }

        public SymbolPage(object currentObject)
        {
            // The context is set before InitializeComponent, so XAML bindings see the view model
            // from the start.
            BindingContext = ViewModel = new SymbolViewModel(currentObject);
            InitializeComponent();

            // Only Android hides the navigation bar's back button.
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
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }
    }
}
