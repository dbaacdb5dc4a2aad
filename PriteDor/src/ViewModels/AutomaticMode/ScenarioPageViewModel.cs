/*
 * Shows the active scenario of an IAutomaticMode object: its name, cached image, current state
 * name and running flag, and opens the scenario page for loading one. The constructor listens to
 * the object's PropertyChanged and hands each relevant change to the main thread before raising
 * the matching bindings. When the object is also an ICommandStation, setting IsLoaded true
 * subscribes to its short-circuit and power-mode events and setting it false unsubscribes. The
 * scenario image is cached in a field that is cleared whenever the active scenario changes, so the
 * next read fetches the new image.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Views.Create;
using System;
using System.Windows.Input;
using System.Linq;
using Xamarin.Forms;
using BrilaTor.EventArgs;

namespace PriteDor.ViewModels.AutomaticMode
{
    public class ScenarioPageViewModel : BaseViewModel
    {
        public IAutomaticMode CurrentObject { get; private set; }

        private ImageSource scenarioImage;

        public ScenarioPageViewModel(IAutomaticMode currentObject)
        {
            this.CurrentObject = currentObject;
            this.LoadScenarioCommand = new Command(() => this.ExecuteLoadScenarioCommand());

            // Only the three property names below are handled; other changes on the automatic-mode
            // object are ignored.
            this.CurrentObject.PropertyChanged += (sender, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(IAutomaticMode.AutomaticModeIsRunning):
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnPropertyChanged(nameof(IsRunning));
                        });
                        break;
                    case nameof(IAutomaticMode.AutomaticModeActiveScenarioState):
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (this.CurrentObject.AutomaticModeActiveScenarioState != null)
                            {
                                this.CurrentStateName = this.CurrentObject.AutomaticModeActiveScenarioState.Name;
                            }
                            else
                            {
                                // "-" is the placeholder when no state is active, matching the
                                // initial value of currentStateName.
                                this.CurrentStateName = "-";
                            }
                        });
                        break;
                    case nameof(IAutomaticMode.AutomaticModeActiveScenario):
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Dropping the cached image makes the ScenarioImage getter load the
                            // new scenario's image on its next read.
                            this.scenarioImage = null;
                            OnPropertyChanged(nameof(HasScenario));
                            OnPropertyChanged(nameof(HasNoScenario));
                            OnPropertyChanged(nameof(Name));
                            OnPropertyChanged(nameof(ScenarioImage));
                            OnPropertyChanged(nameof(CurrentStateName));
                        });
                        break;
                }
            };

            this.Title = Translation.GetTranslation("title.automaticModeScenario");
        }

        public override bool IsLoaded
        {
            get => base.IsLoaded;
            set
            {
                // Event subscriptions apply only when the automatic-mode object is also a command
                // station; otherwise only the base flag is set.
                if (this.CurrentObject is ICommandStation)
                {
                    if (value == true)
                    {
                        (this.CurrentObject as ICommandStation).ShortCircuitOccurred += CommandStation_ShortCircuitOccurred;
                        (this.CurrentObject as ICommandStation).PowerModeChanged += CommandStation_PowerModeChanged;
                    }
                    else
                    {
                        (this.CurrentObject as ICommandStation).ShortCircuitOccurred -= CommandStation_ShortCircuitOccurred;
                        (this.CurrentObject as ICommandStation).PowerModeChanged -= CommandStation_PowerModeChanged;
                    }
                }

                base.IsLoaded = value;
            }
        }

        private void CommandStation_PowerModeChanged(object sender, CommandStationPowerModeChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                OnPropertyChanged(nameof(IsRunning));
            });
        }

        private void CommandStation_ShortCircuitOccurred(object sender, System.EventArgs e)
        {
            // On a short circuit the running flag is refreshed first, then a modal alert with
            // translated title, message and OK button is shown and awaited inside the main-thread
            // callback.
            Device.BeginInvokeOnMainThread(async () =>
            {
                OnPropertyChanged(nameof(IsRunning));
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.shortCircuitTitle"), Translation.GetTranslation("dialog.shortCircuitMessage"), Translation.GetTranslation("dialog.ok"));
            });
        }

        public bool HasScenario 
        { 
            get => this.CurrentObject.AutomaticModeActiveScenario != null;
        }

        public bool HasNoScenario
        {
            get => this.CurrentObject.AutomaticModeActiveScenario == null;
        }

        public ImageSource ScenarioImage
        {
            get
            {
                // The image is loaded lazily and cached; while no scenario is active the field
                // stays null, so a later read tries again.
                if ((scenarioImage == null) && (this.CurrentObject.AutomaticModeActiveScenario != null))
                {
                    scenarioImage = this.CurrentObject.AutomaticModeActiveScenario.Image;
                }
                return scenarioImage;
            }
        }

        public string Name
        {
            get
            {
                if (this.CurrentObject.AutomaticModeActiveScenario != null)
                {
                    return this.CurrentObject.AutomaticModeActiveScenario.Name;
                }
                return string.Empty;
            }
            set
            {
                // A rename is ignored while not loaded or when no scenario is active, and no
                // notification is raised in either case.
                if (this.IsLoaded)
                {
                    if (this.CurrentObject.AutomaticModeActiveScenario != null)
                    {
                        this.CurrentObject.AutomaticModeActiveScenario.Name = value;
                        OnPropertyChanged(nameof(this.Name));
                    }
                }
            }
        }

        private string currentStateName = "-";

        public bool IsRunning
        {
            get => this.CurrentObject.AutomaticModeIsRunning;
            set
            {
                // Forwards without raising a notification itself; IsRunning is refreshed only by
                // the constructor's handler and the power-mode and short-circuit handlers.
                this.CurrentObject.AutomaticModeIsRunning = value;
            }
        }

        public ICommand LoadScenarioCommand { get; private set; }

        private async void ExecuteLoadScenarioCommand()
        {
            // Pushes the page onto the Detail of the topmost modal FlyoutPage if there is one;
            // otherwise, including when the top modal is not a FlyoutPage, it is pushed onto the
            // main page's navigation.
            await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PushAsync(new AutomaticModeScenarioPage(this.CurrentObject));
        }

        public string CurrentStateName
        {
            get => this.currentStateName;
            set
            {
                SetProperty(ref this.currentStateName, value);
            }
        }
    }
}
