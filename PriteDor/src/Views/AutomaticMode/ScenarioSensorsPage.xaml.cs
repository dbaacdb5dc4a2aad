/*
 * Builds a view model from the given object and scenario, binds the page to it, and flags the view
 * model and each of its sensors as loaded whenever the page appears.
 */
using System;
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels.AutomaticMode;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.AutomaticMode
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScenarioSensorsPage : ContentPage
    {
        public ScenarioSensorsViewModel ViewModel { get; private set; }
        public ScenarioSensorsPage(Object currentObject, IAutomaticModeScenario scenario)
        {
            // Assigned before InitializeComponent so bindings declared in XAML already find the
            // view model when the page loads.
            BindingContext = ViewModel = new ScenarioSensorsViewModel(currentObject, scenario);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returns to this page, so the loaded flags are
            // set again each time.
            ViewModel.IsLoaded = true;
            for (int i = 0; i < ViewModel.Sensors.Length; i++)
            {
                ViewModel.Sensors[i].IsLoaded = true;
            }
        }
    }
}
