/*
 * Xamarin.Forms page that wraps the given IIntellimatic object in a GeneralViewModel, uses it as
 * the binding context, and marks it loaded whenever the page appears.
 */
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Intellimatic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntellimaticGeneralPage : ContentPage
    {
        public ViewModels.Intellimatic.GeneralViewModel ViewModel { get; private set; }

        public IntellimaticGeneralPage(IIntellimatic currentObject)
        {
            // The view model is bound before InitializeComponent, so the XAML bindings attach to
            // it when the markup is built.
            BindingContext = ViewModel = new ViewModels.Intellimatic.GeneralViewModel(currentObject);
            InitializeComponent();
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first.
            ViewModel.IsLoaded = true;
        }
    }
}
