/*
 * Hosts a page that builds a protocol configuration view model for the given object and binds to
 * it, raising the model's IsLoaded flag while the page is shown and lowering it when hidden.
 */
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels.Information;
using PriteDor.Views.Information;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommandStationProtocolConfigurationPage : ContentPage
    {
        public CommandStationProtocolConfigurationViewModel ViewModel { get; private set; }

        public CommandStationProtocolConfigurationPage(IProtocolConfiguration currentObject, CommandStationProtocolConfigurationViewModel.eConfigurationView configurationView = CommandStationProtocolConfigurationViewModel.eConfigurationView.All)
        {
            // The model is assigned before InitializeComponent, so XAML bindings resolve against
            // it from the start; BindingContext and ViewModel hold the same instance.
            this.BindingContext = this.ViewModel = new CommandStationProtocolConfigurationViewModel(currentObject, configurationView);
            InitializeComponent();
            // Only on Android is the navigation bar's back button hidden.
            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsLoaded = true;
        }
        protected override void OnDisappearing()
        {
            // Cleared before the base call, mirroring OnAppearing, which sets it after.
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }
    }
}
