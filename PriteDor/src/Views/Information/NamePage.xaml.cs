/*
 * Shows a page bound to a NameViewModel built from the given object; the view model's IsLoaded
 * flag follows whether the page is on screen, and Android hides the back button.
 */
using PriteDor.ViewModels.Information;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NamePage : ContentPage
    {
        public NameViewModel ViewModel { get; private set; }

        public NamePage(object currentObject)
        {
            // Assigned before InitializeComponent, so the XAML bindings find this view model when
            // they are created.
            BindingContext = this.ViewModel = new NameViewModel(currentObject);

            InitializeComponent();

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
            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
    }
}
