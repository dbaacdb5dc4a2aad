#pragma warning disable 1591

namespace PriteDor.Views.Sound {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SoundGeneralPage : global::Xamarin.Forms.ContentPage {

        public PriteDor.ViewModels.Sound.GeneralViewModel ViewModel { get; private set; }
        public SoundGeneralPage(object currentObject)
        {
            BindingContext = ViewModel = new ViewModels.Sound.GeneralViewModel(currentObject);
            InitializeComponent();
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

#pragma warning restore 1591
