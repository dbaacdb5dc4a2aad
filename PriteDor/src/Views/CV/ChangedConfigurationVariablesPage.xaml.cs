/*
 * Xamarin.Forms page for the changed configuration variables of one object, bound to a view model
 * built from that object. Its IsLoaded flag follows the page's visibility, and items reload on
 * every appearance.
 */
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels.CV;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.CV
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangedConfigurationVariablesPage : ContentPage
    {
        public ChangedConfigurationVariablesViewModel ViewModel { get; private set; }   

        public ChangedConfigurationVariablesPage(IConfigurationVariables currentObject)
        {
            // Set before InitializeComponent so the XAML bindings already see the view model when
            // they are created.
            BindingContext = ViewModel = new ChangedConfigurationVariablesViewModel(currentObject);
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                // Only Android hides the navigation back button.
                Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // IsLoaded is set before the load command executes.
            ViewModel.IsLoaded = true;

            ViewModel.LoadItemsCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
    }
}
