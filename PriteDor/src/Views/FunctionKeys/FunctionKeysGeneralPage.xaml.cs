/*
 * Builds a page whose view model, made from the given function keys, is its binding context and is
 * flagged loaded whenever the page appears.
 */
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels.FunctionKeys;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.FunctionKeys
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FunctionKeysGeneralPage : ContentPage
    {
        public GeneralViewModel ViewModel { get; private set; }

        public FunctionKeysGeneralPage(IFunctionKeys functionGeneral)
        {
            // Bound before InitializeComponent so the XAML's bindings find this view model as they
            // are created.
            BindingContext = ViewModel = new GeneralViewModel(functionGeneral);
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
