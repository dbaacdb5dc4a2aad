/*
 * A Xamarin.Forms page that wraps the given function mappings in a GeneralViewModel, binds itself
 * to it, and sets the view model's IsLoaded flag to true while the page is shown and false once it
 * is hidden.
 */
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels.FunctionMapping;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.FunctionMapping
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FunctionMappingGeneralPage : ContentPage
    {
        public GeneralViewModel ViewModel { get; private set; }

        public FunctionMappingGeneralPage(IFunctionMappings functionMappings)
        {
            ViewModel = new GeneralViewModel(functionMappings);

            // Set before InitializeComponent, so the bindings created from the XAML find the view
            // model already in place.
            BindingContext = ViewModel;

            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // Cleared before the base call, the reverse of the order used in OnAppearing.
            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
    }
}
