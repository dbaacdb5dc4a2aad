using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Linq;
using Xamarin.Forms;
using BrilaTor.EventArgs;
using System.Threading.Tasks;
using PriteDor.Interfaces.CommandStation;
using BrilaTor.Translation;
using BrilaTor.Models;
using BrilaTor.Models.SolderaProductDatabase;
using DataStore = BrilaTor.Models.DataStore;

namespace PriteDor.ViewModels.Create
{
    /// <summary>
    /// Shows a collection of automatic mode scenarios
    /// </summary>
    public class AutomaticModeScenarioViewModel : BaseViewModel
    {
        /// <summary>
        /// Gets the collection of downloaded scenarios
        /// </summary>
        public ObservableCollection<ScenarioViewModel> Scenarios { get; private set; }

        /// <summary>
        /// Gets the instance of the command station, which will be controlled automatically
        /// </summary>
        public IAutomaticMode CurrentObject { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutomaticModeScenarioViewModel"/> class.
        /// </summary>
        /// <param name="currentObject">Current object to be controlled automatically</param>
        public AutomaticModeScenarioViewModel(IAutomaticMode currentObject)
        {
            // The title comes from a translation key, so it follows the app language at the time
            // this view model is built.
            Title = Translation.GetTranslation("title.automaticModeScenarioDownload");
            // The collection is created once and afterwards only cleared and refilled, so a list
            // bound to Scenarios keeps observing the same instance across refreshes.
            Scenarios = new ObservableCollection<ScenarioViewModel>();
            // The continue command calls into this object with no null check, so it must be set
            // before a selected scenario is continued.
            CurrentObject = currentObject;

            // Create the command to continue with the selected scenario
            ContinueWithScenarioCommand = new Command(() => ExecuteContinueWithScenarioCommand());

            // Create the refresh command
            LoadScenariosCommand = new Command(async () => await ExecuteLoadScenariosCommand());
        }

        /// <summary>
        /// Gets the continue with scenario command
        /// </summary>
        public ICommand ContinueWithScenarioCommand { get; private set; }

        /// <summary>
        /// Function executes the ContinueWithScenario command. The selected scenario
        /// is loaded and imported into the current object.
        /// </summary>
        private async void ExecuteContinueWithScenarioCommand()
        {
            // First check that there is an item to operate on
            if (SelectedItem != null)
            {
                // Get the automatic mode scenario object
                AutomaticModeScenario scenario = SelectedItem.Model;

                // Display the HUD
                App.OnShowHud(this, new ShowHudEventArgs { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.solderaTemplateProcessing") });

                // Populate all the details of the scenario items
                await scenario.Load();

                // Download and import the scenario
                CurrentObject.AutomaticModeImportScenario(scenario);

                // Pop the current page off the stack
                await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PopAsync();

                // Refresh the menu
                ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? (Application.Current.MainPage as NavigationPage).CurrentPage) as Views.MasterPage).ViewModel.RefreshMenu();

                // Remove the hud
                App.OnRemoveHud(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Gets the load scenarios command
        /// </summary>
        public ICommand LoadScenariosCommand { get; private set; }

        /// <summary>
        /// Function executes the refresh command
        /// </summary>
        /// <returns>Is awaitable</returns>
        private async Task ExecuteLoadScenariosCommand()
        {
            // Show the hud to initiate operation
            App.OnShowHud(this, new ShowHudEventArgs { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.solderaTemplateProcessing") });

            // The loading, the update check and the clearing and adding below are guarded here;
            // the finally block removes the HUD shown above once this block ends, whether it
            // succeeded or raised an alert. Each add is posted to the main thread, so items may
            // appear after the HUD is gone, while Clear runs on the calling thread.
            try
            {
                // Wait while loading
                DataStore.AutomaticScenario[] scenarios = await DataStore.AutomaticScenario.GetAutomaticScenarios();

                //Check for updated scenarios if there are no loaded scenarios
                if (scenarios.Length == 0) await DataStore.AutomaticScenario.CheckUpdateAvailable(new System.Threading.CancellationTokenSource());

                // Clear the old scenarios
                Scenarios.Clear();

                // Add the scenarios
                foreach (DataStore.AutomaticScenario scenario in scenarios)
                {
                    // Create the view model
                    ScenarioViewModel viewModel = new ScenarioViewModel(scenario.ToWebServiceAutomaticScenario());

                    // Switch to the main thread
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Add the items
                        Scenarios.Add(viewModel);
                    });
                }
            }
            catch (Exception)
            {
                // Switch to the main thread
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Display an alert message
                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.solderaTemplateNoConnectionTitle"), Translation.GetTranslation("dialog.solderaTemplateNoConnectionMessage"), Translation.GetTranslation("dialog.ok"));
                });
            }

            finally
            {
                // Remove the hud once loaded
                App.OnRemoveHud(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the selected item
        /// </summary>
        public ScenarioViewModel SelectedItem { get; set; }

        /// <summary>
        /// Class models a scenario view model for the list
        /// </summary>
        public class ScenarioViewModel : BaseViewModel
        {
            /// <summary>
            /// Stores the model
            /// </summary>
            public AutomaticModeScenario Model { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="ScenarioViewModel"/> class.
            /// </summary>
            /// <param name="model">Model object to set</param>
            public ScenarioViewModel(AutomaticModeScenario model)
            {
                // Store the model
                Model = model;
            }

            /// <summary>
            /// Gets the scenario name
            /// </summary>
            public string Name => Model.Name.Translation;

            /// <summary>
            /// Gets the graphic image source
            /// </summary>
            public ImageSource Graphic => Model.Icon?.GetStreamImage();

            /// <summary>
            /// Gets the number of stations
            /// </summary>
            public string Stations => Model.Stations.ToString();

            /// <summary>
            /// Gets the number of locomotives
            /// </summary>
            public string Locomotives => Model.Locomotives.ToString();
        }
    }
}
