/*
 * Shows the view model's smart programmers and connects through its commands. The view model is
 * bound before the XAML loads, IsLoaded marks when the page is visible, and a single listed
 * programmer is connected automatically.
 */
using PriteDor.ViewModels.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectDrateViaProgrammerPage : ContentPage
    {
        public ConnectDrateViaProgrammerViewModel ViewModel { get; private set; }
        
        public ConnectDrateViaProgrammerPage(ConnectDrateViaProgrammerViewModel viewModel)
        {
            // Set before InitializeComponent so bindings have a source as soon as the XAML is
            // built.
            BindingContext = ViewModel = viewModel;
            InitializeComponent();

            if (Device.RuntimePlatform == "Android")
            {
                NavigationPage.SetHasBackButton(this, false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsLoaded = true;
            // With exactly one programmer, connect at once; zero or several leave the choice to
            // the user.
            if (ViewModel.SmartProgrammers.Count == 1)
            {
                ViewModel.ConnectToSmartProgrammerCommand.Execute(ViewModel.SmartProgrammers[0]);
            }
        }

        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }

        private void SmartProgrammers_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Each tapped item runs its own connect command with no parameter.
            if (e.SelectedItem is ConnectDrateViaProgrammerViewModel.DrateViaProgrammerViewModel)
            {
                (e.SelectedItem as ConnectDrateViaProgrammerViewModel.DrateViaProgrammerViewModel).ConnectToSmartProgrammerCommand.Execute(null);
            }

            // Clearing the selection lets the same row be tapped again; the resulting null
            // selection fails the type check above.
            if (sender is ListView)
            {
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
