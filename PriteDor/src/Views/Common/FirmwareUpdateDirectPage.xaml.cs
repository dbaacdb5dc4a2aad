/*
 * Creates its own view model as the binding context, sets the view model's IsLoaded flag true
 * while the page is shown and false once it leaves, hides the back button on Android, and opens a
 * detail page for a selected notification.
 */
namespace PriteDor.Views.Common
{
    using PriteDor.ViewModels.Common;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirmwareUpdateDirectPage : ContentPage
    {
        public FirmwareUpdateDirectViewModel ViewModel { get; }

        public FirmwareUpdateDirectPage() : base()
        {
            // Assigned before InitializeComponent, so XAML bindings find the view model when they
            // are created.
            BindingContext = this.ViewModel = new FirmwareUpdateDirectViewModel();

            this.InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // Cleared before the base call, mirroring OnAppearing, which sets it after.
            this.ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }

        private async void ListViewNotifications_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Selections of any other type, including null, push nothing.
            if (e.SelectedItem is NotificationViewModel.NotificationItemViewModel)
            {
                await this.Navigation.PushAsync(new NotificationItemPage(e.SelectedItem as NotificationViewModel.NotificationItemViewModel));
            }
        }
    }
}
