using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PriteDor.ViewModels.Debugger;

namespace PriteDor.Views.Debugger
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DrateViaBoxConfigPage : ContentPage
    {
        public DrateViaBoxConfigViewModel ViewModel { get; private set; }
        public DrateViaBoxConfigPage()
        {
            // BindingContext is set before InitializeComponent so the XAML bindings resolve
            // against this view model from the first layout pass.
            BindingContext = ViewModel = new DrateViaBoxConfigViewModel();

            InitializeComponent();
        }

        /// <summary>
        /// As the SmartBox's left menu opens it, with the box it was chosen for.
        /// </summary>
        public DrateViaBoxConfigPage(Models.Implementions.DrateViaBox drateViaBox) : this()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set on every appearance, after base.OnAppearing.
            ViewModel.IsLoaded = true;
        }
    }
}
