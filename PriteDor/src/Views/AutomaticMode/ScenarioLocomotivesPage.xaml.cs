/*
 * Binds a ScenarioCarsViewModel built from the passed object and scenario, and on each appearance
 * marks it and every car in its Cars array as loaded.
 */
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels.AutomaticMode;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.AutomaticMode
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScenarioLocomotivesPage : ContentPage
    {
        public ScenarioCarsViewModel ViewModel
        {
			get;
			private set;
		}

        public ScenarioLocomotivesPage(object currentObject, IAutomaticModeScenario scenario)
        {
			// Set before InitializeComponent so the XAML bindings find this context as they are
			// built.
			BindingContext = ViewModel = new ScenarioCarsViewModel(currentObject, scenario);

			InitializeComponent();
		}

		protected override void OnAppearing()
        {
			base.OnAppearing();

            ViewModel.IsLoaded = true;
            // Cars must be non-null here.
            for (int i = 0; i < ViewModel.Cars.Length; ++i)
            {
                ViewModel.Cars[i].IsLoaded = true;
            }
        }
    }
}
