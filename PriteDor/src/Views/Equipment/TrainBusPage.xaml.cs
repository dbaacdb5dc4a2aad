/*
 * Hosts a page bound to a view model built from the given train bus mapping, and flags that view
 * model as loaded only while the page is on screen.
 */
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels.Equipment;
using BrilaTor.Files;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Equipment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainBusPage : ContentPage
    {
        public TrainBusViewModel ViewModel { get; private set; }

        public TrainBusPage(ITrainBusMapping trainBus)
        {
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against this view model as the markup loads.
            BindingContext = ViewModel = new TrainBusViewModel(trainBus);
            InitializeComponent();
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
