/*
 * Wraps the given object in an InformationViewModel, binds the page to it before the XAML is
 * built, and sets the view model's IsLoaded flag each time the page appears.
 */
using PriteDor.ViewModels.AutomaticMode;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.AutomaticMode
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformationPage : ContentPage
    {
        public InformationViewModel ViewModel { get; private set; }

        public InformationPage(object currentObject)
        {
            BindingContext = ViewModel = new InformationViewModel(currentObject);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, not only the first.
            ViewModel.IsLoaded = true;
        }
    }
}
