namespace PriteDor.Views.AutomaticMode;

using Interfaces.CommandStation;
using PriteDor.ViewModels.AutomaticMode;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

/// <summary>
/// A page for showing the accessories of an automatic mode scenario.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ScenarioAccessoriesPage : ContentPage
{
    /// <summary>
    /// Gets the view model of this page.
    /// </summary>
    public ScenarioAccessoriesViewModel ViewModel { get; private set; }

    /// <summary>
    /// Constructor of <see cref="ScenarioAccessoriesPage"/>.
    /// </summary>
    /// <param name="currentObject">The current object.</param>
    /// <param name="scenario">The Scenario object.</param>
    public ScenarioAccessoriesPage(object currentObject, IAutomaticModeScenario scenario)
    {
	// The view model is assigned before InitializeComponent so the XAML bindings resolve against
	// it when the controls are created, including the ListView's Accessories source.
	BindingContext = ViewModel = new(currentObject, scenario);
	InitializeComponent();
    }


    /// <summary>
    /// On appearing event handler.
    /// </summary>
    protected override void OnAppearing()
    {
	base.OnAppearing();
	ViewModel.IsLoaded = true;
	
	// Marking each accessory loaded only once the page appears, after the page itself, keeps value
	// changes made while the rows were being built from being treated as edits.
	for(int i = 0; i < ViewModel.Accessories.Length; i++)
	{
	    ViewModel.Accessories[i].IsLoaded = true;
	}
    }/* End of event handler OnAppearing */
}/* End of class ScenarioAccessoriesPage */
