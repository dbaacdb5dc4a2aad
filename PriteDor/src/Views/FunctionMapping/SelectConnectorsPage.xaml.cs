/*
 * A Xamarin.Forms page that takes its view model in the constructor, binds to it, and keeps the
 * view model's IsLoaded flag true only while the page is shown.
 */
namespace PriteDor.Views.FunctionMapping {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SelectConnectorsPage : global::Xamarin.Forms.ContentPage {
        
        public PriteDor.ViewModels.FunctionMapping.SelectConnectorsViewModel ViewModel { get; }

        public SelectConnectorsPage(PriteDor.ViewModels.FunctionMapping.SelectConnectorsViewModel viewModel) {
            // The binding context is set before InitializeComponent, so XAML bindings resolve
            // against this view model as soon as they are created.
            this.BindingContext = ViewModel = viewModel;
            this.InitializeComponent();
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing() {
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }
    }
}
