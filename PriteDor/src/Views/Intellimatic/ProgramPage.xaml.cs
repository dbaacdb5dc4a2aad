/*
 * Xamarin.Forms page that builds a ProgramViewModel from a current object and an Intellimatic
 * program, binds it, and marks it loaded each time the page appears.
 */
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels.Intellimatic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Intellimatic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgramPage : ContentPage
    {
        public ProgramViewModel ViewModel { get; private set; }

        public ProgramPage()
        {
            InitializeComponent();
        }
       
        public ProgramPage(object currentObject, IIntellimaticProgram intellimaticProgram)
        {
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against this view model when they are created.
            BindingContext = ViewModel = new ProgramViewModel(currentObject, intellimaticProgram);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first.
            ViewModel.IsLoaded = true;
        }

    }
}
