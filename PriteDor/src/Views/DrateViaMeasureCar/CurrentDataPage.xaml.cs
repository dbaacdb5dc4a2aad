/*
 * Shows a page bound to a view model built from the object passed in, and marks that view model as
 * loaded each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PriteDor.ViewModels.DrateViaMeasureCar;

namespace PriteDor.Views.DrateViaMeasureCar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrentDataPage : ContentPage
    {
        public CurrentDataViewModel ViewModel { get; private set; }

        public CurrentDataPage(object currentObject)
        {
            // The binding context is set before the XAML loads, so its bindings find the view
            // model when they are created.
            BindingContext = ViewModel = new CurrentDataViewModel(currentObject);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first.
            this.ViewModel.IsLoaded = true;
        }
    }
}
