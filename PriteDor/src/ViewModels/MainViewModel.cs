/*
 * Holds a single object, such as a project, command station or decoder, and decides which buttons
 * a main screen shows for it and which page each button opens. The constructor takes the title
 * from the project name or the station name and keeps it in step through PropertyChanged, posting
 * each update to the main thread. Every IsButton*Visible getter tests the runtime type of
 * CurrentObject against an interface and, for most of them, one of its capability flags. Most
 * commands follow one pattern: they show a loading HUD, pause briefly, build a MasterIosPage on
 * iOS phones or a MasterPage elsewhere around a MasterViewModel with a section key, then push it
 * modally on Android and onto the navigation stack on other platforms. Print instead builds a web
 * view or PDF page, or shows an alert when neither page can be made.
 */
using PriteDor.Interfaces.Common;
using PriteDor.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using BrilaTor.Translation;
using PriteDor.Models;
using BrilaTor.EventArgs;
using PriteDor.Models.Implementions;
using PriteDor.Views.Common;
using BrilaTor.Models;
using PriteDor.Enums;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.CommandStation;
using IPrint = PriteDor.Interfaces.Project.IPrint;
using ISusi = PriteDor.Interfaces.CommandStation.ISusi;

namespace PriteDor.ViewModels
{
    /// <summary>
    /// The IsButton*Visible getters are worked out from CurrentObject on every read. Nothing in
    /// this class raises a change notification for them, so if a capability flag changes after
    /// binding, this class does not push that change to the view.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        private bool hasSearchBar;
       
        /// <summary>
        /// Set only in the constructor, and read by every getter and command. Its type is object,
        /// so all behaviour is chosen by runtime type checks against interfaces and concrete
        /// classes.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Starts as true and changes only through the setter below.
        /// </summary>
        private bool searchResultNotVisible = true;
        private string searchTerm = string.Empty;

        /// <summary>
        /// IProjectInformation is checked before ICommandStation, so an object that implements both
        /// takes its title from ProjectName. If the object is neither, Title keeps whatever
        /// BaseViewModel gives it. The commands are created for every object type, whichever branch
        /// ran.
        /// </summary>
        public MainViewModel(object currentObject)
        {
            this.CurrentObject = currentObject;

            if (this.CurrentObject is IProjectInformation)
            {
                this.Title = (this.CurrentObject as IProjectInformation).ProjectName;

                (this.CurrentObject as IProjectInformation).PropertyChanged += (sender, e) =>
                {
                    // Only a change to ProjectName updates the title. Notifications for any other
                    // property are ignored.
                    if (e.PropertyName.Equals(nameof(IProjectInformation.ProjectName)))
                    {
                        // The event can be raised off the UI thread, so the bound Title is set
                        // through BeginInvokeOnMainThread. That call queues the work and returns
                        // without waiting for it.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The name is read again when the queued action runs, so the title
                            // shows the value at that moment rather than the value when the event
                            // fired.
                            this.Title = (this.CurrentObject as IProjectInformation).ProjectName;
                        });
                    }
                };
            }
            else if(this.CurrentObject is ICommandStation)
            {
                // Same pattern as the project branch, keyed on the command station's Name.
                this.Title = (this.CurrentObject as ICommandStation).Name;

                (this.CurrentObject as ICommandStation).PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName.Equals(nameof(ICommandStation.Name)))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.Title = (this.CurrentObject as ICommandStation).Name;
                        });
                    }
                };
            }
           
            // Each Command is created from an action alone, so CanExecute is always true. Whether
            // the user can reach a command depends only on the matching IsButton*Visible property.
            OpenThrottleCommand = new Command(OnOpenThrottleCommand);
            ShowInformationCommand = new Command(OnShowInformationCommand);
            EditEquipmentCommand = new Command(OnEditEquipmentCommand);
            EditEngineParameterCommand = new Command(OnEditEngineParameterCommand);
            EditFunctionKeysCommand = new Command(OnEditFunctionKeysCommand);
            EditFunctionMappingsCommand = new Command(OnEditFunctionMappingsCommand);
            EditSoundCommand = new Command(OnEditSoundCommand);
            ShowConfigurationVariableCommand = new Command(OnShowConfigurationVariableCommand);
            ShowManagedObjectsCommand = new Command(OnShowManagedObjectsCommand);
            OpenAutomaticModeCommand = new Command(OnOpenAutomaticModeCommand);
            ShowDebuggerCommand = new Command(OnShowDebuggerCommand);
            ShowDrateViaMeasureCarCommand = new Command(OnShowDrateViaMeasureCarCommand);
            EditIntellimaticCommand = new Command(OnEditIntellimaticCommand);
            PrintCommand = new Command(OnPrintCommand);
            EditAnalogConfigurationCommand = new Command(OnEditAnalogConfigurationCommand);
        }

        public bool HasSearchBar
        {
            get { return false; }
            set { SetProperty(ref hasSearchBar, value); }
        }

        /// <summary>
        /// Stored through SetProperty, so bound views are notified when the value changes.
        /// </summary>
        public bool SearchResultNotVisible
        {
            get { return searchResultNotVisible; }
            set { SetProperty(ref searchResultNotVisible, value); }
        }

        /// <summary>
        /// Decoders and command stations both get a throttle button, but OnOpenThrottleCommand
        /// opens a different layout for each.
        /// </summary>
        public bool IsButtonThrottleVisible
        {
            get
            {
                if (this.CurrentObject is BaseDecoder)
                {
                    return true;
                }

                if (this.CurrentObject is ICommandStation)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Checks run in order and the first match returns true. IProjectInformation,
        /// IProtocolConfiguration, IDirectCurrent and IErrorLog count by type alone; the others
        /// also need their Has* flag. For example, an object that implements IRailcom with
        /// HasRailcom false and also implements IErrorLog still shows the button through the
        /// IErrorLog check.
        /// </summary>
        public bool IsButtonInformationVisible
        {
            get
            {
                if(this.CurrentObject is IDecoderDetail && (this.CurrentObject as IDecoderDetail).HasDecoderDetail) { return true; }
                if(this.CurrentObject is IProjectInformation) { return true; }
                if(this.CurrentObject is IRailcom && (this.CurrentObject as IRailcom).HasRailcom) { return true; }
                if(this.CurrentObject is IMfx && (this.CurrentObject as IMfx).HasMfx) { return true; }
                if(this.CurrentObject is IProtocolConfiguration) { return true; }
                if(this.CurrentObject is IDirectCurrent) { return true; }
                if(this.CurrentObject is IErrorLog) { return true; }
                if(this.CurrentObject is IWiFiConfiguration && (this.CurrentObject as IWiFiConfiguration).HasWiFiConfiguration) { return true; }
                if(this.CurrentObject is IPowerManagement && (this.CurrentObject as IPowerManagement).HasPowerManagement) { return true; }

                return false;
            }
        }

        public bool IsButtonEquipmentVisible
        {
            get
            {
                // Needs both the IConnectors interface and HasConnectors to be true.
                if(this.CurrentObject is IConnectors && (this.CurrentObject as IConnectors).HasConnectors) { return true; }

                return false;
            }
        }

        public bool IsButtonEngineVisible
        {
            get
            {
                // Needs IEngineBase with HasEngine true. The matching command opens the "engine"
                // section.
                if(this.CurrentObject is IEngineBase && (this.CurrentObject as IEngineBase).HasEngine) { return true; }

                return false;
            }
        }

        public bool IsButtonFunctionKeysVisible
        {
            get
            {
                // Gated on CanToggleFunctionKey rather than a Has* flag. The command opens the
                // "function" section.
                if(this.CurrentObject is IFunctionKeys && (this.CurrentObject as IFunctionKeys).CanToggleFunctionKey) { return true; }

                return false;
            }
        }
        
        public bool IsButtonMappingsVisible
        {
            get
            {
                // The global interface mode is checked first, so outside Expert mode this returns
                // false whatever CurrentObject supports.
                if(Datastore.ApplicationUserInterfaceMode != eUserInterfaceMode.Expert) { return false; }
                if(this.CurrentObject is IFunctionMappings && (this.CurrentObject as IFunctionMappings).HasFunctionMapping) { return true; }

                return false;
            }
        }

        public bool IsButtonSoundVisible
        {
            get
            {
                // Needs ISounds with HasSound true. The command opens the "sound" section.
                if(this.CurrentObject is ISounds && (this.CurrentObject as ISounds).HasSound) { return true; }

                return false;
            }
        }

        public bool IsButtonConfigurationVariableVisible
        {
            get
            {
                // IConfigurationVariable, IDecoderDetails and ISusi each count by type alone.
                // ISusi here is the command-station interface picked by the using alias at the top
                // of the file.
                if(this.CurrentObject is IConfigurationVariable) { return true; }
                if(this.CurrentObject is IDecoderDetails) { return true; }
                if(this.CurrentObject is ISusi) { return true; }
                if(this.CurrentObject is IConfigurationVariables)
                {
                    // An IConfigurationVariables object needs either standard or SUSI variables.
                    // Having SUSI variables alone is enough.
                    if((this.CurrentObject as IConfigurationVariables).HasConfigurationVariables || (this.CurrentObject as IConfigurationVariables).HasSusiConfigurationVariables)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool IsButtonShuttleVisible
        {
            get
            {
                // Automatic mode is what the command opens, under the section key "shuttle".
                if(this.CurrentObject is IAutomaticMode && (this.CurrentObject as IAutomaticMode).HasAutomaticMode) { return true; }

                return false;
            }
        }

        public bool IsButtonManagedObjectsVisible
        {
            get
            {
                // Any IManagedCars object shows the button, without a further flag.
                if(this.CurrentObject is IManagedCars) { return true; }

                return false;
            }
        }

        /// <summary>
        /// A DrateViaBox gets the debugger even if it does not implement ILog.
        /// </summary>
        public bool IsButtonDebuggerVisible
        {
            get
            {
                // The concrete class is tested before the interface check; both return true, so
                // the order only matters for reading.
                if(this.CurrentObject is PriteDor.Models.Implementions.DrateViaBox) { return true; }
                else if(this.CurrentObject is ILog) { return true; }

                return false;
            }
        }

        public bool IsButtonDrateViaMeasureCarVisible
        {
            get
            {
                // Any object implementing IDrateViaMeasureCar shows the button. The command opens
                // the "smartmeasurecar" section.
                if(this.CurrentObject is PriteDor.Interfaces.Cars.IDrateViaMeasureCar) { return true; }

                return false;
            }
        }

        public bool IsButtonIntellimaticVisible
        {
            get
            {
                return false;
            }
        }

        public bool IsButtonPrintVisible
        {
            get
            {
                // Visible if either print flag is set. When both are set, OnPrintCommand uses the
                // web view path.
                if (this.CurrentObject is IPrint && (((IPrint)this.CurrentObject).HasPrintAsPdf || ((IPrint)this.CurrentObject).HasPrintAsWebView)) { return true; }

                return false;
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string SearchTerm
        {
            get { return searchTerm; }
            set { SetProperty(ref searchTerm, value); }
        }

        public ICommand OpenThrottleCommand { get; private set; }
        /// <summary>
        /// Unlike the other commands, the page here is built on the calling thread, not inside
        /// Task.Run. As an async void handler, it sends any exception to the synchronization
        /// context, not to the command's caller.
        /// </summary>
        private async void OnOpenThrottleCommand()
        {
            // The HUD is raised before the 250 ms await. The await hands control back to the UI
            // thread, which gives it a chance to draw the HUD before the page is built.
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page openPage = null;

            // A decoder's car is also stored in the app-wide TemporaryCar, where other code can
            // read it once the throttle page is open.
            if (this.CurrentObject is BaseDecoder)
            {
                (Xamarin.Forms.Application.Current as App).TemporaryCar = ((BaseDecoder)this.CurrentObject).Decoder.Car;

                // The decoder's own car and its command station are wrapped in a new
                // DrateViaProgrammer, so the throttle always opens with the compact layout
                // for that single car, not the full command-station throttle.
                DrateViaProgrammer fakeCs = new DrateViaProgrammer((this.CurrentObject as BaseDecoder).Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer);
                // Set before fakeCs is handed to MasterViewModel, so the view model is built with
                // the flag already false.
                fakeCs.UseManagedCars = false;

                // Only iOS phones get MasterIosPage. iOS tablets, Android and every other platform
                // get MasterPage.
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    openPage = new MasterIosPage(new MasterViewModel(fakeCs, "throttle_compact"));
                }
                else
                {
                    openPage = new MasterPage(new MasterViewModel(fakeCs, "throttle_compact"));
                }
            }
            else
            {
                // This path is taken for command stations and any other non-decoder object; it
                // opens the full "throttle" section on the object itself.
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    openPage = new MasterIosPage(new MasterViewModel(this.CurrentObject, "throttle"));
                }
                else
                {
                    openPage = new MasterPage(new MasterViewModel(this.CurrentObject, "throttle"));
                }
            }

            // Android pushes the page modally. The other platforms use PushAsync, which needs
            // MainPage to be hosted in a NavigationPage.
            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(openPage);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(openPage);
            }
        }

        public ICommand ShowInformationCommand { get; private set; }
        /// <summary>
        /// The page and its MasterViewModel are built on a thread-pool thread. The page variable is
        /// captured by the lambda and read only after the awaited Task.Run has finished, so it is
        /// already assigned when the push runs.
        /// </summary>
        private async void OnShowInformationCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "information"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "information"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand EditEquipmentCommand { get; private set; }
        /// <summary>
        /// Same pattern, with the section key "equipment"; the button shows only for IConnectors
        /// objects that have connectors.
        /// </summary>
        private async void OnEditEquipmentCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "equipment"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "equipment"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand EditEngineParameterCommand { get; private set; }
        /// <summary>
        /// Same pattern, with the section key "engine".
        /// </summary>
        private async void OnEditEngineParameterCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "engine"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "engine"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand EditFunctionKeysCommand { get; private set; }
        /// <summary>
        /// Same pattern, with the section key "function".
        /// </summary>
        private async void OnEditFunctionKeysCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "function"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "function"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand EditFunctionMappingsCommand { get; private set; }
        /// <summary>
        /// Same overall pattern as the other commands, with the section key "mapping", plus an
        /// optional conversion step before the page is built.
        /// </summary>
        private async void OnEditFunctionMappingsCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            // The lambda is async, so Task.Run unwraps the inner task. The outer await therefore
            // waits for both the conversion and the page build, not just for the first await
            // inside the lambda.
            await Task.Run(async () =>
            {
                // An ZendalixIntelliDrive still using simple mapping is converted to complex
                // mapping before the mapping page is built. That page is only reached after this
                // conversion has run, and the conversion changes the decoder object itself, not
                // just what is shown.
                if (this.CurrentObject is ZendalixIntelliDrive && !(this.CurrentObject as ZendalixIntelliDrive).IsComplexMappingEnabled)
                {
                    // Awaited, so the mapping view model is built only after the conversion has
                    // finished.
                    await (this.CurrentObject as ZendalixIntelliDrive).ConvertSimpleMappingToComplexMapping();
                }

                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "mapping"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "mapping"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand EditSoundCommand { get; private set; }
        /// <summary>
        /// Same pattern, with the section key "sound".
        /// </summary>
        private async void OnEditSoundCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "sound"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "sound"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand ShowConfigurationVariableCommand { get; private set; }
        /// <summary>
        /// Same pattern, with the section key "cv". It serves every type accepted by
        /// IsButtonConfigurationVariableVisible, including SUSI-only objects.
        /// </summary>
        private async void OnShowConfigurationVariableCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "cv"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "cv"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand ShowManagedObjectsCommand { get; private set; }
        /// <summary>
        /// Same pattern, with the section key "managedObjects".
        /// </summary>
        private async void OnShowManagedObjectsCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "managedObjects"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "managedObjects"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand OpenAutomaticModeCommand { get; private set; }
        /// <summary>
        /// Same pattern, with the section key "shuttle"; the button is shown for IAutomaticMode
        /// objects with HasAutomaticMode.
        /// </summary>
        private async void OnOpenAutomaticModeCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "shuttle"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "shuttle"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand ShowDebuggerCommand { get; private set; }
        /// <summary>
        /// Same pattern, with the section key "debugger", reached from DrateViaBox or any ILog
        /// object.
        /// </summary>
        private async void OnShowDebuggerCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "debugger"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "debugger"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand ShowDrateViaMeasureCarCommand { get; private set; }
        /// <summary>
        /// Same pattern, with the section key "smartmeasurecar".
        /// </summary>
        private async void OnShowDrateViaMeasureCarCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "smartmeasurecar"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "smartmeasurecar"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand EditIntellimaticCommand { get; private set; }
        /// <summary>
        /// Same pattern, with the section key "intellimatic".
        /// </summary>
        private async void OnEditIntellimaticCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "intellimatic"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "intellimatic"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        public ICommand PrintCommand { get; private set; }
        /// <summary>
        /// Uses a 100 ms pause instead of 250 ms. The print page is built from the object's own
        /// print output rather than from a MasterViewModel section.
        /// </summary>
        private async void OnPrintCommand() 
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(100);

            if (this.CurrentObject is IPrint)
            {
                Page page = null;

                // The web view is tried first, and the PDF only if there is no web view. If
                // HasPrintAsWebView is true but GetPrintWebview returns null, the PDF is not
                // tried: page stays null and the alert is shown.
                if (((IPrint)this.CurrentObject).HasPrintAsWebView)
                {
                    await Task.Run(() =>
                    {
                        var view = ((IPrint)this.CurrentObject).GetPrintWebview();

                        if (view != null)
                        {
                            page = new WebViewPrintPage(view);
                        }
                    });
                }
                else if(((IPrint)this.CurrentObject).HasPrintAsPdf)
                {
                    await Task.Run(() =>
                    {
                        // The PDF is produced on a thread-pool thread, and a null result leaves
                        // page null.
                        var view = ((IPrint)this.CurrentObject).GetPrintPdf();

                        if (view != null)
                        {
                            page = new PdfPrintPage(view);
                        }
                    });
                }

                // page is null when neither flag is set or the chosen getter returned null.
                if (page != null)
                {
                    // The print page is pushed with PushAsync on every platform, including
                    // Android, where the other commands push modally.
                    await App.Current.MainPage.Navigation.PushAsync(page);
                }
                else
                {
                    // The HUD is removed first, then there is a 100 ms pause before the alert. The
                    // alert has a translated title, an empty message and a single OK button.
                    App.OnRemoveHud(this, new System.EventArgs());
                    await Task.Delay(100);
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.functionNotImplementedTitle"), string.Empty, Translation.GetTranslation("dialog.ok"));
                }
            }
        }

        /// <summary>
        /// Requires HasDirectCurrent to be true, whereas IsButtonInformationVisible accepts any
        /// IDirectCurrent object by type alone.
        /// </summary>
        public bool IsButtonAnalogConfigurationVisible 
        {
            get
            {
                if(this.CurrentObject is IDirectCurrent && (this.CurrentObject as IDirectCurrent).HasDirectCurrent) { return true; }

                return false;
            }
        }

        public ICommand EditAnalogConfigurationCommand { get; private set;  }
        /// <summary>
        /// Public, unlike the other handlers. It otherwise follows the shared pattern, with the
        /// section key "analog".
        /// </summary>
        public async void OnEditAnalogConfigurationCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.loading") });
            await Task.Delay(250);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "analog"));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "analog"));
                }
            });

            if (Device.RuntimePlatform == Device.Android)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(page);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }
    }
}
