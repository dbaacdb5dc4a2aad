namespace PriteDor.Views.Common.Information {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionButtonsPage : ContentPage {
        public InstructionViewModel ViewModel { get; private set; }

        public InstructionButtonsPage()
        {
            // The web view binds HtmlContent of the instruction view model, which holds the help
            // texts of the main window and of the recurring buttons.
            BindingContext = ViewModel = new InstructionViewModel();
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
