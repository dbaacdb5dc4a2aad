/*
 * Backs the detail page of one function mapping by wrapping an IFunctionMapping model and exposing
 * as bindable properties its name, direction and speed conditions, shift mode, required on and off
 * function keys, and physical, logical and sound outputs. Most setters write straight into the
 * model and then raise change notifications for every property that reads the same model data.
 * Model_PropertyChanged forwards changes made on the model side to the matching view model
 * properties on the main thread. The three change commands open selection pages whose events write
 * the chosen keys or outputs back through the same setters. Deleting asks for confirmation,
 * removes the mapping and, when a MasterPage is showing, rebuilds its menu and shows the general
 * function mapping page for CurrentObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.Enums;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;
using static PriteDor.Models.Implementions.SolderaFunctionDecoder56124;
using static PriteDor.Models.Implementions.DrateViaDecoderXP5_1;
using static PriteDor.Models.Implementions.ZendalixIntelliDrive;
using PriteDor.Views;
using PriteDor.Views.FunctionMapping;
using Xamarin.Forms;

namespace PriteDor.ViewModels.FunctionMapping
{
    /// <summary>
    /// Details einer Funktionszuordnung
    /// </summary>
    public class MappingDetailViewModel : BaseViewModel
    {
        #region Member

        /// <summary>
        /// Backing field for IsSoundFlagsVisible; nothing outside the property writes it, and it is
        /// recomputed as a side effect every time ListResultSound is read.
        /// </summary>
        private bool isSoundFlagsVisible;

        /// <summary>
        /// Aktuelles Objekt
        /// </summary>
        public object CurrentObject { get; private set; } = null;

        /// <summary>
        /// Modell
        /// </summary>
        public IFunctionMapping Model { get; private set; } = null;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Both arguments are stored first because the title, the commands and the event
        /// subscription all read Model, so model must not be null. Title is composed once here from
        /// the translated heading and the current Name, so a later rename through Name does not
        /// change the title. The subscription to Model.PropertyChanged is made last and routes
        /// model-side changes through Model_PropertyChanged.
        /// </summary>
        public MappingDetailViewModel(object currentObject, IFunctionMapping model)
        {
            // Aktuelles Objekt
            this.CurrentObject = currentObject;

            // Modell
            this.Model = model;

            // Titel
            this.Title = $"{Translation.GetTranslation("title.functionMapping", false)} - {Name}";

            // Ergebnisse ändern
            this.ChangeResultClicked = new Command(() => OnChangeResultClicked());

            // Funktionstasten, die ein- sein müssen ändern
            this.ChangeFunctionKeysEnabledClicked = new Command(() => OnChangeFunctionKeysEnabledClicked());

            // Funktionstasten, die aus sein müssen ändern
            this.ChangeFunctionKeysDisabledClicked = new Command(() => OnChangeFunctionKeysDisabledClicked());

            // Lösche Mapping
            DeleteMappingCommand = new Command(() => OnDeleteMappingCommand());

            // Modell geändert
            Model.PropertyChanged += Model_PropertyChanged;
        }

        /// <summary>
        /// Translates model property names into the view model properties that are computed from
        /// them, so bindings refresh when the model changes outside this view model; the sender is
        /// not inspected.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The switch runs inside BeginInvokeOnMainThread so that bound controls are notified
            // on the UI thread, whatever thread raised the model event.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Property names not listed here are ignored; for example a change of Model.Name
                // or Model.Direction raises nothing on this view model.
                switch (e.PropertyName)
                {
                    case nameof(IFunctionMapping.HasOffs):
                        this.OnPropertyChanged(nameof(IsFunctionKeysDisabledVisible));
                        break;

                    case nameof(IFunctionMapping.OnsCv):
                        this.OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                        break;

                    case nameof(IFunctionMapping.OffsCv):
                        this.OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                        break;

                    case nameof(IFunctionMapping.OutsCv):
                        this.OnPropertyChanged(nameof(ListResultCv));
                        break;

                    case nameof(IFunctionMapping.DirectionCv):
                        this.OnPropertyChanged(nameof(IsCheckDirectionCv));
                        break;

                    case nameof(IFunctionMapping.DrivingCv):
                        this.OnPropertyChanged(nameof(IsCheckSpeedCv));
                        break;

                    case nameof(IFunctionMapping.IsShiftModeCv):
                        this.OnPropertyChanged(nameof(IsShiftModeCv));
                        break;

                    // Output lists raise both the text and the matching Has flag, because each Has
                    // flag is derived from whether that text is empty.
                    case nameof(IFunctionMapping.OutsLogical):
                        this.OnPropertyChanged(nameof(ListResultLogic));
                        this.OnPropertyChanged(nameof(HasListResultLogic));
                        break;

                    case nameof(IFunctionMapping.OutsPhysical):
                        this.OnPropertyChanged(nameof(ListResultAux));
                        this.OnPropertyChanged(nameof(HasListResultAux));
                        break;

                    case nameof(IFunctionMapping.OutsSound):
                        this.OnPropertyChanged(nameof(ListResultSound));
                        this.OnPropertyChanged(nameof(HasListResultSound));
                        break;
                }
            });
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            // Pure pass-through to the model; the setter writes and notifies even when the value
            // is unchanged, and it is also used to rename the mapping after function keys are
            // selected.
            get { return Model.Name; }
            set
            {
                Model.Name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Befehl, um die Zuordnung zu entfernen
        /// </summary>
        public ICommand RemoveMappingCommand { get; private set; }

        /// <summary>
        /// Zuordnung entfernen
        /// </summary>
        public void OnRemoveMappingCommand()
        {
            // Asks with translated yes and no buttons and calls Model.Remove only on yes; it does
            // not consult CanRemove, ignores the value Remove returns and does not navigate
            // afterwards, whereas OnDeleteMappingCommand does all three.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // DisplayAlert with accept and cancel texts returns true when the accept button,
                // here the translated yes, is pressed.
                if (await Application.Current.MainPage.DisplayAlert(
                    Translation.GetTranslation("dialog.deleteFunctionMappingTitle", false),
                    Translation.GetTranslation("dialog.deleteFunctionMappingQuestion", false),
                    Translation.GetTranslation("dialog.yes", false),
                    Translation.GetTranslation("dialog.no", false)))
                {
                    // Zuordnung entfernen
                    Model.Remove();
                }
                ;
            });
        }

        #region Fahrtrichtung

        /// <summary>
        /// Fahrtrichtung sichtbar?
        /// </summary>
        public bool IsCheckDirectionVisible
        {
            get
            {
                // Visibility of the direction section depends only on the model's HasDirection,
                // not on whether a direction is currently set.
                return this.Model.HasDirection;
            }
        }

        /// <summary>
        /// Fahrtrichtung geprüft und aktiviert?
        /// </summary>
        public bool IsCheckDirectionEnabled
        {
            get
            {
                // A null Direction means the mapping does not check the direction at all; either
                // value, forward or backward, counts as enabled.
                return Model.Direction.HasValue;
            }
            set
            {
                // Turning the check on keeps an existing direction and falls back to forward only
                // when none is set; turning it off clears Direction to null. Example: Direction is
                // Backward and the check is set on again, so it stays Backward.
                if (value)
                {
                    // Standard ist vorwärts
                    if (Model.Direction == null)
                    {
                        Model.Direction = eDirections.Forward;
                    }
                }
                else
                {
                    Model.Direction = null;
                }

                // Notifications go out whether or not the model changed, so both direction
                // options, the CV editors, the result flags and the sound list re-read the model.
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsCheckDirectionForward));
                OnPropertyChanged(nameof(IsCheckDirectionBackward));
                OnPropertyChanged(nameof(IsCheckDirectionCv));
                OnPropertyChanged(nameof(IsCheckSpeedCv));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                OnPropertyChanged(nameof(HasNoListResult));
                OnPropertyChanged(nameof(ListResultSound));
            }
        }

        /// <summary>
        /// Fahrtrichtung vorwärts geprüft?
        /// </summary>
        public bool IsCheckDirectionForward
        {
            get
            {
                return (Model.Direction == eDirections.Forward);
            }
            set
            {
                // Only a true value while the check is enabled writes the model; a false value
                // does nothing here, because selecting the other option writes the other
                // direction. While the check is off Direction stays null, so neither option reads
                // as checked.
                if ((this.IsCheckDirectionEnabled) && (value))
                {
                    Model.Direction = eDirections.Forward;
                }

                // Raised even when the write was skipped, so bindings re-read the model value and
                // a control that was toggled without effect shows the stored state again.
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsCheckDirectionBackward));
                OnPropertyChanged(nameof(IsCheckDirectionCv));
                OnPropertyChanged(nameof(IsCheckSpeedCv));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
            }
        }

        /// <summary>
        /// Fahrtrichtung rückwärts geprüft?
        /// </summary>
        public bool IsCheckDirectionBackward
        {
            get
            {
                return (Model.Direction == eDirections.Backward);
            }
            set
            {
                // Same rule as the forward option: only a true value with the check enabled sets
                // Backward; anything else leaves Direction as it is.
                if ((this.IsCheckDirectionEnabled) && (value))
                {
                    Model.Direction = eDirections.Backward;
                }

                OnPropertyChanged(nameof(IsCheckDirectionForward));
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsCheckDirectionCv));
                OnPropertyChanged(nameof(IsCheckSpeedCv));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                OnPropertyChanged(nameof(ListResultCv));
            }
        }

        /// <summary>
        /// Konfigurationsvariable für Fahrtrichtung
        /// </summary>
        public ConfigurationVariableViewModel IsCheckDirectionCv
        {
            // A new ConfigurationVariableViewModel is built on every read, so raising this
            // property's notification hands the binding a wrapper over the model's current
            // DirectionCv.
            get { return new ConfigurationVariableViewModel(Model.DirectionCv, false); }
        }

        #endregion

        #region Fahrgeschwindigkeit

        /// <summary>
        /// Fahgeschwindigkeit sichtbar?
        /// </summary>
        public bool IsCheckSpeedVisible
        {
            get
            {
                // Visibility of the speed section comes from the model's HasDriving only.
                return this.Model.HasDriving;
            }
        }

        /// <summary>
        /// Fahrgeschwindigkeit geprüft und aktiviert?
        /// </summary>
        public bool IsCheckSpeedEnabled
        {
            get
            {
                // Driving is a nullable bool used as a three-way state: null means speed is not
                // checked, false means stopped and true means moving.
                return Model.Driving.HasValue;
            }
            set
            {
                // Enabling keeps an existing stop or go choice and defaults to stop (false) only
                // when Driving is null; disabling sets it back to null.
                if (value)
                {
                    // Standard ist Stopp
                    if (Model.Driving == null)
                    {
                        Model.Driving = false;
                    }
                }
                else
                {
                    Model.Driving = null;
                }

                OnPropertyChanged();
                OnPropertyChanged(nameof(IsCheckSpeedStop));
                OnPropertyChanged(nameof(IsCheckSpeedGo));
                OnPropertyChanged(nameof(IsCheckDirectionCv));
                OnPropertyChanged(nameof(IsCheckSpeedCv));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                OnPropertyChanged(nameof(ListResultCv));
                OnPropertyChanged(nameof(HasNoListResult));
                OnPropertyChanged(nameof(ListResultSound));
            }
        }

        /// <summary>
        /// Fahrgeschwindigkeit Stopp geprüft?
        /// </summary>
        public bool IsCheckSpeedStop
        {
            get
            {
                // Comparing the nullable Driving with false is true only for an explicit false, so
                // a null value reads as neither stop nor go.
                return (Model.Driving == false);
            }
            set
            {
                // Writes only for a true value while the speed check is enabled; a false value
                // leaves Driving unchanged, since choosing go writes true instead.
                if ((this.IsCheckSpeedEnabled) && (value))
                {
                    Model.Driving = false;
                }

                OnPropertyChanged();
                OnPropertyChanged(nameof(IsCheckSpeedGo));
                OnPropertyChanged(nameof(IsCheckDirectionCv));
                OnPropertyChanged(nameof(IsCheckSpeedCv));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                OnPropertyChanged(nameof(ListResultCv));
            }
        }

        /// <summary>
        /// Fahrgeschwindigkeit Go geprüft?
        /// </summary>
        public bool IsCheckSpeedGo
        {
            get
            {
                // True only for an explicit true; null and false both read as not go.
                return (Model.Driving == true);
            }
            set
            {
                // Same rule as the stop option: only a true value with the speed check enabled
                // sets Driving to true.
                if ((this.IsCheckSpeedEnabled) && (value))
                {
                    Model.Driving = true;
                }

                OnPropertyChanged(nameof(IsCheckSpeedStop));
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsCheckDirectionCv));
                OnPropertyChanged(nameof(IsCheckSpeedCv));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                OnPropertyChanged(nameof(ListResultCv));
            }
        }

        /// <summary>
        /// Konfigurationsvariable für Fahrgeschwindigkeit
        /// </summary>
        public ConfigurationVariableViewModel IsCheckSpeedCv
        {
            // Fresh wrapper over Model.DrivingCv on each read, so notifications of this property
            // surface the current CV.
            get { return new ConfigurationVariableViewModel(Model.DrivingCv, false); }
        }

        #endregion

        #region Schaltbetrieb

        /// <summary>
        /// Schaltbetrieb sichtbar?
        /// </summary>
        public bool IsShiftModeVisible
        {
            get
            {
                // Visibility of the shift mode switch is taken from the model's HasShiftMode.
                return this.Model.HasShiftMode;
            }
        }

        /// <summary>
        /// Schaltbetrieb?
        /// </summary>
        public bool IsShiftMode
        {
            get
            {
                // Pass-through of the model's shift mode flag.
                return Model.IsShiftMode;
                
            }
            set
            {
                // The value goes straight into the model; the CV wrappers and all three result
                // lists are then notified, because they are read back from the model after a shift
                // mode change.
                Model.IsShiftMode = value;

                OnPropertyChanged();
                OnPropertyChanged(nameof(IsShiftModeCv));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                OnPropertyChanged(nameof(ListResultCv));
                OnPropertyChanged(nameof(HasNoListResult));
                OnPropertyChanged(nameof(HasNoListResult));
                OnPropertyChanged(nameof(ListResultAux));
                OnPropertyChanged(nameof(ListResultLogic));
                OnPropertyChanged(nameof(ListResultSound));
            }
        }

        /// <summary>
        /// Konfigurationsvariable für Schaltbetrieb
        /// </summary>
        public ConfigurationVariableViewModel IsShiftModeCv
        {
            get { return new ConfigurationVariableViewModel(Model.IsShiftModeCv, false); }
        }

        #endregion

        #region Funktionstasten, die eingeschaltet sein müssen

        /// <summary>
        /// Mögliche auszuwählende Funktionstasten, die eingeschaltet sein müssen
        /// </summary>
        public IFunctionKey[] PossibleFunctionKeysEnabled
        {
            // Offers every switching function of the model except those already required off,
            // matched by Number, so one key cannot be required both on and off. Example: possible
            // keys F0 to F3 with F2 required off gives F0, F1 and F3. Keys already required on
            // stay in the result.
            get
            {
                // Ergebnis
                List<IFunctionKey> lstPossibleFunctionKeysEnabled = new();

                // Alle möglichen Funktionstasten
                foreach (IFunctionKey possibleSwitchingFunction in Model.PossibleSwitchingFunctions)
                {
                    // Vorhanden?
                    bool vorhanden = false;

                    // Funktionstasten mit aus
                    foreach (IFunctionKey funcItem in FunctionKeysDisabled)
                    {
                        // Keys are matched by Number, not by reference, so two distinct key
                        // objects with the same number count as the same key.
                        if (possibleSwitchingFunction.Number == funcItem.Number)
                        {
                            vorhanden = true;
                            break;
                        }
                    }

                    if (!vorhanden)
                    {
                        lstPossibleFunctionKeysEnabled.Add(possibleSwitchingFunction);
                    }
                }

                return lstPossibleFunctionKeysEnabled.ToArray();
            }
        }

        /// <summary>
        /// Funktionstasten, die eingeschaltet sein müssen ändern möglich?
        /// </summary>
        public bool CanFunctionKeysEnabledChanged
        {
            get
            {
                // Editing counts as possible only with at least two candidates; exactly one
                // candidate or none gives false.
                return this.PossibleFunctionKeysEnabled.Length > 1;
            }
        }

        /// <summary>
        /// Zugewiesene Funktionstasten, die eingeschaltet sein müssen
        /// </summary>
        public IFunctionKey[] FunctionKeysEnabled
        {
            get
            {
                // Returns a copy of Model.Ons, so changing the returned array does not change the
                // model; a new set has to go through the setter.
                return Model.Ons.ToList().ToArray();
            }
            set
            {
                // Replaces the model list as a whole: clear, then add each key in the given order;
                // value must not be null.
                Model.Ons.Clear();
                foreach (IFunctionKey item in value)
                {
                    Model.Ons.Add(item);
                }

                // Besides the key list text, the CV wrappers, the result CV, the empty-result flag
                // and the sound list are notified, because all of them read the model again after
                // the required keys change.
                OnPropertyChanged(nameof(ListFunctionKeysEnabled));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                OnPropertyChanged(nameof(ListResultCv));
                OnPropertyChanged(nameof(HasNoListResult));
                OnPropertyChanged(nameof(ListResultSound));
            }
        }

        /// <summary>
        /// Funktionstasten, die eingeschaltet sein müssen als Liste
        /// </summary>
        public string ListFunctionKeysEnabled
        {
            get
            {
                // One line per key: F plus the number and, when the name is not empty, a colon and
                // the name. Example: key 3 named Horn gives "F3: Horn", unnamed key 0 gives "F0".
                // An empty set yields "-" instead of an empty string.
                StringBuilder list = new StringBuilder();
                foreach (IFunctionKey item in FunctionKeysEnabled)
                {
                    list.AppendLine($"F{item.Number}{(item.Name.Equals(string.Empty) ? string.Empty : $": {item.Name}")}");
                }

                if (list.Length == 0)
                {
                    list.Append("-");
                }

                return list.ToString();
            }
        }

        /// <summary>
        /// Konfigurationsvariable für Funktionstasten, die eingeschaltet sein müssen
        /// </summary>
        public ConfigurationVariableViewModel ListFunctionKeysEnabledCv
        {
            get { return new ConfigurationVariableViewModel(Model.OnsCv, true); }
        }

        /// <summary>
        /// Befehl, um die Funktionstasten, die eingeschaltet sein müssen ändern
        /// </summary>
        public ICommand ChangeFunctionKeysEnabledClicked { get; private set; }

        /// <summary>
        /// Funktionstasten, die eingeschaltet sein müssen ändern ausgelöst
        /// </summary>
        private async void OnChangeFunctionKeysEnabledClicked()
        {
            // View-Model anlegen
            var viewModel = new SelectFunctionKeysViewModel(Translation.GetTranslation("label.functionMappingOnKeys", false),
                PossibleFunctionKeysEnabled,
                FunctionKeysEnabled,
                Model.IsOnsMultiSelect);

            // Event-Handler für Änderungen
            viewModel.SelectedFunctionKeysChanged += (sender1, e1) =>
            {
                // Übernehmen
                FunctionKeysEnabled = e1.SelectedFunctionKeys;
                // The FunctionKeysEnabled setter does not raise HasChangeResult, so it is raised
                // here once the selection has been taken over.
                OnPropertyChanged(nameof(HasChangeResult));

                // Wenn min. eine eingeschaltete Funktionstaste vorhanden ist, dann diesen den Namen dieser voranstellen
                if (FunctionKeysEnabled.Length > 0)
                {
                    // After a selection with at least one key, the mapping is renamed after the
                    // first selected key with its number padded to two digits. Example: key 5
                    // named Light gives "F05-Light". This overwrites any name typed before; an
                    // empty selection leaves the name as it is.
                    this.Name = $"F{FunctionKeysEnabled[0].Number:00}-{FunctionKeysEnabled[0].Name}";
                }
            };

            // Seite auslösen
            Page page = null;
            // The page is constructed inside Task.Run on a pool thread, and only the push is
            // queued to the main thread; the selection handler is attached beforehand, so the page
            // is created with it already in place.
            await Task.Run(() =>
            {
                page = new SelectFunctionKeysPage(viewModel);
            });

            // Anzeige starten
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Popup aktiv?
                if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
                {
                    // When a modal page is already on the stack, the selection page is pushed
                    // modally as well; otherwise it goes onto the normal navigation stack.
                    await Application.Current.MainPage.Navigation.PushModalAsync(page);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(page);
                }
            });
        }

        #endregion

        #region Funktionstasten, die ausgeschaltet sein müssen

        /// <summary>
        /// Mögliche auszuwählende Funktionstasten, die ausgeschaltet sein müssen
        /// </summary>
        public IFunctionKey[] PossibleFunctionKeysDisabled
        {
            // Mirror of PossibleFunctionKeysEnabled: offers every switching function except those
            // already required on, again matched by Number.
            get
            {
                // Ergebnis
                List<IFunctionKey> lstPossibleFunctionKeysDisabled = new();

                // Alle möglichen Funktionstasten
                foreach (IFunctionKey possibleSwitchingFunction in Model.PossibleSwitchingFunctions)
                {
                    // Vorhanden?
                    bool vorhanden = false;

                    // Funktionstasten mit ein
                    foreach (IFunctionKey funcItem in FunctionKeysEnabled)
                    {
                        if (possibleSwitchingFunction.Number == funcItem.Number)
                        {
                            vorhanden = true; 
                            break;
                        }
                    }

                    // Vorhanden?
                    if (!vorhanden)
                    {
                        lstPossibleFunctionKeysDisabled.Add(possibleSwitchingFunction);
                    }
                }

                return lstPossibleFunctionKeysDisabled.ToArray();
            }
        }

        /// <summary>
        /// Zugewiesene Funktionstasten, die ausgeschaltet sein müssen
        /// </summary>
        public IFunctionKey[] FunctionKeysDisabled
        {
            get
            {
                // A null Offs list is reported as an empty array, so the key list text and the
                // candidate filter work without it.
                if (Model.Offs == null)
                {
                    return Array.Empty<IFunctionKey>();
                }
                return Model.Offs.ToList().ToArray();
            }
            set
            {
                // Unlike the getter, the setter expects Model.Offs to exist and value to be
                // non-null; it clears and refills the list in the given order.
                Model.Offs.Clear();
                foreach (IFunctionKey item in value)
                {
                    Model.Offs.Add(item);
                }

                OnPropertyChanged(nameof(ListFunctionKeysDisabled));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                OnPropertyChanged(nameof(ListResultCv));
                OnPropertyChanged(nameof(HasNoListResult));
                OnPropertyChanged(nameof(ListResultSound));
            }
        }

        /// <summary>
        /// Funktionstasten, die ausgeschaltet sein müssen ändern möglich?
        /// </summary>
        public bool CanFunctionKeysDisabledChanged
        {
            get
            {
                // Same two-candidate rule as for the required-on keys.
                return this.PossibleFunctionKeysDisabled.Length > 1;
            }
        }

        /// <summary>
        /// Sichtbar / Unsichtbar
        /// </summary>
        public bool IsFunctionKeysDisabledVisible
        {
            get
            {
                // Taken from Model.HasOffs; it is re-notified both when the model reports HasOffs
                // and after any output change in ResultListChanged.
                return Model.HasOffs;
            }
        }

        /// <summary>
        /// Funktionstasten, die ausgeschaltet sein müssen als Liste
        /// </summary>
        public string ListFunctionKeysDisabled
        {
            get
            {
                // Same line format as the required-on list, and "-" when no key is required off.
                StringBuilder list = new StringBuilder();
                foreach (IFunctionKey item in FunctionKeysDisabled)
                {
                    list.AppendLine($"F{item.Number}{(item.Name.Equals(string.Empty) ? string.Empty : $": {item.Name}")}");
                }

                if (list.Length == 0)
                {
                    list.Append("-");
                }

                return list.ToString();
            }
        }

        /// <summary>
        /// Konfigurationsvariable für Funktionstasten, die ausgeschaltet sein müssen
        /// </summary>
        public ConfigurationVariableViewModel ListFunctionKeysDisabledCv
        {
            // Fresh wrapper over Model.OffsCv on each read.
            get { return new ConfigurationVariableViewModel(Model.OffsCv, true); }
        }

        /// <summary>
        /// Befehl, um die Funktionstasten, die ausgeschaltet sein müssen ändern
        /// </summary>
        public ICommand ChangeFunctionKeysDisabledClicked { get; private set; }

        /// <summary>
        /// Funktionstasten, die ausgeschaltet sein müssen ändern ausgelöst
        /// </summary>
        private async void OnChangeFunctionKeysDisabledClicked()
        {
            // View-Model anlegen
            var viewModel = new SelectFunctionKeysViewModel(
                Translation.GetTranslation("label.functionMappingOffKeys", false),
                PossibleFunctionKeysDisabled,
                FunctionKeysDisabled,
                true);

            // Event-Handler für Änderungen
            viewModel.SelectedFunctionKeysChanged += (sender1, e1) =>
            {
                // Übernehmen
                FunctionKeysDisabled = e1.SelectedFunctionKeys;
                // Unlike the required-on selection, the off keys always allow multiple selection
                // and choosing them does not rename the mapping; only HasChangeResult is raised
                // after the setter has written the model.
                OnPropertyChanged(nameof(HasChangeResult));
            };

            // Seite auslösen
            Page page = null;
            // Page construction runs inside Task.Run as for the required-on keys, with the push
            // queued to the main thread.
            await Task.Run(() =>
            {
                page = new SelectFunctionKeysPage(viewModel);
            });

            // Anzeige starten
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Popup aktiv?
                if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
                {
                    // Modal push when a modal page is already showing, normal push otherwise.
                    await Application.Current.MainPage.Navigation.PushModalAsync(page);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(page);
                }
            });
        }

        #endregion

        #region Ergebnis

        /// <summary>
        /// Ergebnis ändern möglich?
        /// </summary>
        public bool HasChangeResult
        {
            get
            {
                // Counts candidates across all three output kinds; changing is possible only with
                // at least two in total. Example: one auxiliary output and nothing else gives 1,
                // so false; one auxiliary output plus one sound slot gives 2, so true.
                return ((this.PossibleResultAux.Length + this.PossibleResultLogic.Length + this.PossibleResultSound.Length) > 1);
            }
        }

        /// <summary>
        /// Befehl, um die Ergebnisse ändern
        /// </summary>
        public ICommand ChangeResultClicked { get; private set; }

        /// <summary>
        /// Ergebnis ändern ausgelöst
        /// </summary>
        private async void OnChangeResultClicked()
        {
            // At least one required-on key must be set before outputs can be chosen; otherwise a
            // translated message is shown and no page opens.
            if (FunctionKeysEnabled.Length == 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The alert's task is not awaited; the method has already returned by the time
                    // the message appears.
                    Application.Current.MainPage.DisplayAlert(
                        Translation.GetTranslation("dialog.functionMappingEnabledFunctionKeyRequiredTitle", false),
                        Translation.GetTranslation("dialog.functionMappingEnabledFunctionKeyRequiredMessage", false),
                        Translation.GetTranslation("dialog.ok", false));
                });
                return;
            }

            // Ausgewählte Ausgänge der Steckverbinderfunktionen
            List<SelectConnectorsViewModel.ConnectorGroupViewModel> connectors = new();

            // Zusatzausgänge
            if (this.PossibleResultAux.Length > 0)
            {
                // A group is added only for output kinds that have candidates, in the fixed order
                // auxiliary outputs, special-function outputs, sounds; each group receives the
                // current selection from the model.
                connectors.Add(new SelectConnectorsViewModel.ConnectorGroupViewModel(
                    this.Model,
                    Translation.GetTranslation("label.functionMappingOutputs", false),
                    PossibleResultAux,
                    ResultAux));
            }

            // Ausgänge mit Sonderfunktionen
            if (this.PossibleResultLogic.Length > 0)
            {
                connectors.Add(new SelectConnectorsViewModel.ConnectorGroupViewModel(
                    this.Model,
                    Translation.GetTranslation("label.functionMappingSpecial", false),
                    PossibleResultLogic,
                    ResultLogic));
            }

            // Sounds
            if (this.PossibleResultSound.Length > 0)
            {
                connectors.Add(new SelectConnectorsViewModel.ConnectorGroupViewModel(
                    this.Model,
                    Translation.GetTranslation("label.functionMappingSounds", false),
                    PossibleResultSound,
                    ResultSound));
            }

            // View-Model anlegen
            var viewModel = new SelectConnectorsViewModel(this.Model, connectors.ToArray());

            // The results page title is this page's title with the translated results label
            // appended.
            viewModel.Title = $"{this.Title} - {Translation.GetTranslation("label.functionMappingResults", false)}";

            // Event-Handler für Änderungen
            viewModel.SelectedConnectorsPhysicalChanged += (sender1, e1) =>
            {
                // Übernehmen
                this.ResultPhysical = e1.SelectedConnectors;
                // Each handler writes its selection back into the model through the matching
                // setter and then refreshes the dependent properties through ResultListChanged.
                ResultListChanged();
            };

            // Event-Handler für Änderungen
            viewModel.SelectedConnectorsLogicalChanged += (sender1, e1) =>
            {
                // Übernehmen
                this.ResultLogical = e1.SelectedConnectors;
                // Logical selections go through ResultLogical, which clears and refills
                // Model.OutsLogical.
                ResultListChanged();
            };

            // Event-Handler für Änderungen
            viewModel.SelectedSoundslotsChanged += (sender1, e1) =>
            {
                // Übernehmen
                this.ResultSound = e1.SelectedSoundslots;
                // The sound handler goes through the ResultSound setter, which writes nothing when
                // the model has no sound list.
                ResultListChanged();
            };

            // Seite auslösen
            Page page = null;
            // As for the key pages, the page is constructed inside Task.Run and pushed on the main
            // thread.
            await Task.Run(() =>
            {
                page = new SelectConnectorsPage(viewModel);
            });

            // Anzeige starten
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Popup aktiv?
                if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
                {
                    // Modal push when a modal page is already showing, normal push otherwise.
                    await Application.Current.MainPage.Navigation.PushModalAsync(page);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(page);
                }
            });
        }

        /// <summary>
        /// Ergebnis geändert
        /// </summary>
        private void ResultListChanged()
        {
            // Konfigurationsvariable für Funktionstasten aktualisieren, falls diese maskiert ist.
            OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
            // Besides the CV wrappers, the visibility flags of the off keys, speed and direction
            // sections and HasChangeResult are re-raised, because they are read from the model and
            // bindings re-read them only when notified after outputs change.
            OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
            OnPropertyChanged(nameof(ListResultCv));
            OnPropertyChanged(nameof(IsFunctionKeysDisabledVisible));
            OnPropertyChanged(nameof(IsCheckSpeedVisible));
            OnPropertyChanged(nameof(IsCheckDirectionVisible));
            OnPropertyChanged(nameof(HasChangeResult));
        }

        /// <summary>
        /// Ergebnisliste
        /// </summary>
        public eConnectorPhysical[] Result
        {
            get
            {
                // Copies Model.OutsPhysical into a new array, so the caller gets a snapshot rather
                // than the model list.
                List<eConnectorPhysical> lstResultListe = new();
                foreach (eConnectorPhysical item in Model.OutsPhysical)
                {
                    lstResultListe.Add(item);
                }

                return lstResultListe.ToArray();
            }
        }

        /// <summary>
        /// Physische Ergebnisliste
        /// </summary>
        public eConnectorPhysical[] ResultPhysical
        {
            set
            {
                // Write-only: clears and refills Model.OutsPhysical, then notifies the auxiliary
                // and logic result texts and flags and the CV wrappers, since all of them read the
                // model.
                Model.OutsPhysical.Clear();
                foreach (var item in value)
                {
                    Model.OutsPhysical.Add(item);
                }

                OnPropertyChanged(nameof(HasNoListResult));
                OnPropertyChanged(nameof(HasListResultAux));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                OnPropertyChanged(nameof(ListResultCv));
                OnPropertyChanged(nameof(ListResultAux));
                OnPropertyChanged(nameof(HasListResultLogic));
                OnPropertyChanged(nameof(ListResultLogic));
            }
        }

        /// <summary>
        /// Logische Ergebnisliste
        /// </summary>
        public eConnectorLogical[] ResultLogical
        {
            set
            {
                // Same pattern for Model.OutsLogical, with the same set of notifications as the
                // physical setter.
                Model.OutsLogical.Clear();
                foreach (var item in value)
                {
                    Model.OutsLogical.Add(item);
                }

                OnPropertyChanged(nameof(HasNoListResult));
                OnPropertyChanged(nameof(HasListResultAux));
                OnPropertyChanged(nameof(ListFunctionKeysEnabledCv));
                OnPropertyChanged(nameof(ListFunctionKeysDisabledCv));
                OnPropertyChanged(nameof(ListResultCv));
                OnPropertyChanged(nameof(ListResultAux));
                OnPropertyChanged(nameof(HasListResultLogic));
                OnPropertyChanged(nameof(ListResultLogic));
            }
        }

        /// <summary>
        /// Es ist kein Ergebnis vorhanden?
        /// </summary>
        public bool HasNoListResult
        {
            get
            {
                // True only when all three result texts are empty; because each text is rebuilt
                // from the model, reading this property also rebuilds the sound list and with it
                // updates IsSoundFlagsVisible.
                return (!HasListResultAux)
                    && (!HasListResultLogic)
                    && (!HasListResultSound);
            }
        }

        /// <summary>
        /// Es ist ein Zusatzausgangsergebnis vorhanden?
        /// </summary>
        public bool HasListResultAux
        {
            get
            {
                // Comparing with string.Empty works because ListResultAux has no placeholder: no
                // outputs gives exactly an empty string, unlike the "-" of the function key lists.
                return (this.ListResultAux != string.Empty);
            }
        }

        /// <summary>
        /// Mögliche ziel auszuwählende Zusatzausgänge
        /// </summary>
        public eConnectorPhysical[] PossibleResultAux
        {
            get
            {
                // Ergebnis
                List<eConnectorPhysical> possibleResultAux = new();

                // Liste der möglichen Funktionen
                if (Model.PossibleOutsPhysical != null)
                {
                    // Copies the model's possible physical outputs; a null list gives an empty
                    // array, so callers can use Length without a null check.
                    foreach (eConnectorPhysical item in Model.PossibleOutsPhysical)
                    {
                        possibleResultAux.Add(item);
                    }
                }

                return possibleResultAux.ToArray();
            }
        }

        /// <summary>
        /// Aktuelle ZusatzausgangsergebnisListe
        /// </summary>
        public eConnectorPhysical[] ResultAux
        {
            get
            {
                // Null-tolerant copy of the current physical outputs; a null model list gives an
                // empty array.
                List<eConnectorPhysical> resultAux = new();
                if (Model.OutsPhysical != null)
                {
                    foreach (eConnectorPhysical item in Model.OutsPhysical)
                    {
                        resultAux.Add(item);
                    }
                }

                return resultAux.ToArray();
            }
        }

        /// <summary>
        /// Ziele aus liste der Ergebnisse holen
        /// </summary>
        public string ListResultAux
        {
            get
            {
                // Each line starts with the enum name, replaced by the translation under
                // "eConnectorName." plus that name when one exists. For the three decoder mapping
                // types checked below, the description of the first decoder connector whose Name
                // equals the output is appended after a colon; other model types keep the bare
                // text. Example: translation Front and connector description white give "Front:
                // white".
                StringBuilder list = new StringBuilder();
                foreach (var item in ResultAux)
                {
                    // Text holen
                    string text = item.ToString();
                    if (Translation.HasTranslation($"eConnectorName.{item.ToString()}"))
                    {
                        text = Translation.GetTranslation($"eConnectorName.{item.ToString()}", false);
                    }

                    // Ist Zendalix IntelliDrive?
                    if (Model is ZendalixIntelliDriveFunctionComplexMapping)
                    {
                        // The IntelliDrive complex mapping reaches its connectors through its
                        // Decoder.
                        var model = Model as ZendalixIntelliDriveFunctionComplexMapping;
                        foreach (IConnector decoderPort in model.Decoder.GetConnectors())
                        {
                            if (decoderPort.Name == item)
                            {
                                text += $": {decoderPort.Description}";
                                break;
                            }
                        }
                    }
                    // Ist SOLDERA Function Decoder 56124 mit 1 CV?
                    else if (Model is FunctionDecoder56124FunctionMapping1CV)
                    {
                        // Both 56124 mapping variants, with one or two CVs, reach their connectors
                        // through FunctionDecoder and append descriptions the same way.
                        var model = Model as FunctionDecoder56124FunctionMapping1CV;
                        foreach (IConnector decoderPort in model.FunctionDecoder.GetConnectors())
                        {
                            if (decoderPort.Name == item)
                            {
                                text += $": {decoderPort.Description}";
                                break;
                            }
                        }
                    }
                    // Ist SOLDERA Function Decoder 56124 mit 2 CVs?
                    else if (Model is FunctionDecoder56124FunctionMapping2CVs)
                    {
                        var model = Model as FunctionDecoder56124FunctionMapping2CVs;
                        foreach (IConnector decoderPort in model.FunctionDecoder.GetConnectors())
                        {
                            if (decoderPort.Name == item)
                            {
                                text += $": {decoderPort.Description}";
                                break;
                            }
                        }
                    }

                    // Eintrag der Liste hinzufügen
                    list.AppendLine($"{text}");
                }

                // Lines end with a newline and an empty list gives an empty string, which
                // HasListResultAux relies on.
                return list.ToString();
            }
        }

        /// <summary>
        /// Es ist ein Ergebnis mit Sonderfunktion vorhanden?
        /// </summary>
        public bool HasListResultLogic
        {
            get
            {
                // Same empty-string test as for the auxiliary outputs, applied to the
                // special-function list.
                return (this.ListResultLogic != string.Empty);
            }
        }

        /// <summary>
        /// Mögliche ziel auszuwählende Ausgänge mit Sonderfunktionen
        /// </summary>
        public eConnectorLogical[] PossibleResultLogic
        {
            get
            {
                // Ergebnis
                List<eConnectorLogical> possibleResultLogic = new();

                // Liste der möglichen Funktionen
                if (Model.PossibleOutsLogical != null)
                {
                    // A null list of possible logical outputs gives an empty array.
                    foreach (eConnectorLogical item in Model.PossibleOutsLogical)
                    {
                        possibleResultLogic.Add(item);
                    }
                }

                return possibleResultLogic.ToArray();
            }
        }

        /// <summary>
        /// Aktuelle Ergebnisliste mit Sonderfunktionen
        /// </summary>
        public eConnectorLogical[] ResultLogic
        {
            get
            {
                // Null-tolerant copy of the current logical outputs.
                List<eConnectorLogical> resultLogical = new();
                if (Model.OutsLogical != null)
                {
                    foreach (eConnectorLogical item in Model.OutsLogical)
                    {
                        resultLogical.Add(item);
                    }
                }

                return resultLogical.ToArray();
            }
        }

        /// <summary>
        /// Ziele aus liste der Ergebnisse holen
        /// </summary>
        public string ListResultLogic
        {
            get
            {
                // Same translation and description rules as ListResultAux, but connector
                // descriptions are looked up only for the IntelliDrive complex mapping and the
                // XP5.1 complex block mapping.
                StringBuilder list = new StringBuilder();
                foreach (var item in ResultLogic)
                {
                    // Text holen
                    string text = item.ToString();
                    if (Translation.HasTranslation($"eConnectorName.{item.ToString()}"))
                    {
                        text = Translation.GetTranslation($"eConnectorName.{item.ToString()}", false);
                    }

                    // Ist Zendalix IntelliDrive?
                    if (Model is ZendalixIntelliDriveFunctionComplexMapping)
                    {
                        var model = Model as ZendalixIntelliDriveFunctionComplexMapping;
                        foreach (IConnector decoderPort in model.Decoder.GetConnectors())
                        {
                            if (decoderPort.Name == item)
                            {
                                text += $": {decoderPort.Description}";
                                break;
                            }
                        }
                    }
                    // Ist SOLDERA Smart Decoder XP5.1?
                    else if (Model is SmartDecoderXP5_1FunctionMappingComplexBlock)
                    {
                        // The XP5.1 complex block mapping also reaches its connectors through
                        // Decoder.
                        var model = Model as SmartDecoderXP5_1FunctionMappingComplexBlock;
                        foreach (IConnector decoderPort in model.Decoder.GetConnectors())
                        {
                            if (decoderPort.Name == item)
                            {
                                text += $": {decoderPort.Description}";
                                break;
                            }
                        }
                    }

                    // Eintrag der Liste hinzufügen
                    list.AppendLine($"{text}");
                }

                // No placeholder for an empty list, so HasListResultLogic can compare with
                // string.Empty.
                return list.ToString();
            }
        }

        /// <summary>
        /// Es ist ein Sounds vorhanden?
        /// </summary>
        public bool HasListResultSound
        {
            get
            {
                // Reading this flag rebuilds the sound text and therefore also updates
                // IsSoundFlagsVisible.
                return (this.ListResultSound != string.Empty);
            }
        }

        /// <summary>
        /// Mögliche ziel auszuwählende Sounds
        /// </summary>
        public ISoundslot[] PossibleResultSound
        {
            get
            {
                // Ergebnis
                List<ISoundslot> possibleResultSlots = new();

                // Liste der möglichen Funktionen
                if (Model.PossibleOutsSound != null)
                {
                    // A null list of possible sound slots gives an empty array.
                    foreach (ISoundslot item in Model.PossibleOutsSound)
                    {
                        possibleResultSlots.Add(item);
                    }
                }

                return possibleResultSlots.ToArray();
            }
        }

        /// <summary>
        /// Aktuelle Sound-Ergebnisliste
        /// </summary>
        public ISoundslot[] ResultSound
        {
            get
            {
                // Unlike the other result getters, this returns null when the model has no sound
                // list, so callers have to handle null; ListResultSound does.
                if (Model.OutsSound == null)
                {
                    return null;
                }

                return Model.OutsSound.ToArray();
            }
            set
            {
                // The model is written only when it has a sound list; otherwise the selection is
                // dropped, but the notifications are still raised.
                if (Model.OutsSound != null)
                {
                    Model.OutsSound.Clear();
                    foreach (var item in value)
                    {
                        Model.OutsSound.Add(item);
                    }
                }

                OnPropertyChanged(nameof(HasNoListResult));
                OnPropertyChanged(nameof(ListResultSound));
            }
        }

        /// <summary>
        /// Ziele aus liste der Ergebnisse holen
        /// </summary>
        public string ListResultSound
        {
            get
            {
                StringBuilder list = new StringBuilder();

                // Read once into a local so the model list is copied only once per build.
                var resultSound = this.ResultSound;

                // Reset first, then set inside the loop, so the flags show only when at least one
                // sound slot is listed and CurrentObject is an IFunctionMappings with
                // HasMappingSoundFlag set; an empty or null list hides them.
                this.IsSoundFlagsVisible = false;
                
                if (resultSound != null)
                {
                    foreach (ISoundslot item in resultSound)
                    {
                        // One line per slot, the Id and, when the name is not empty, a colon and
                        // the name. Example: slot 12 named Whistle gives "12: Whistle". No slots
                        // gives an empty string.
                        list.AppendLine($"{item.Id}{(item.Name.Equals(string.Empty) ? string.Empty : $": {item.Name}")}");

                        this.IsSoundFlagsVisible = (this.CurrentObject is IFunctionMappings) ? (this.CurrentObject as IFunctionMappings).HasMappingSoundFlag : false;
                    }
                }

                return list.ToString();
            }
        }

        /// <summary>
        /// Konfigurationsvariable für Ergebnisse
        /// </summary>
        public ConfigurationVariableViewModel ListResultCv
        {
            // Fresh wrapper over Model.OutsCv on each read.
            get { return new ConfigurationVariableViewModel(Model.OutsCv, true); }
        }

        /// <summary>
        /// Sound-Flags sichtbar?
        /// </summary>
        public bool IsSoundFlagsVisible
        {
            get { return this.isSoundFlagsVisible; }
            // Setting goes through the base SetProperty with the backing field; ListResultSound is
            // the only writer shown.
            set { SetProperty(ref this.isSoundFlagsVisible, value); }
        }

        /// <summary>
        /// Sound-Flag
        /// </summary>
        public int SoundFlag
        {
            get { return Model.OutSoundFlag; }
            set
            {
                // Writes reach the model only while IsLoaded is true; otherwise the value is
                // discarded, but the notification is still raised so the binding re-reads the
                // model. The value is cast to byte, so in the default unchecked context only the
                // low eight bits are kept: 300 is stored as 44.
                if (IsLoaded)
                {
                    Model.OutSoundFlag = (byte)value;
                }

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Sound-Flag: Konfigurationsvariable
        /// </summary>
        public ConfigurationVariableViewModel SoundFlagCv
        {
            // Fresh wrapper over Model.OutSoundFlagCv on each read.
            get { return new ConfigurationVariableViewModel(Model.OutSoundFlagCv, true); }
        }

        #endregion

        #region Löschen

        /// <summary>
        /// Befehl, um das Mapping zu löschen
        /// </summary>
        public ICommand DeleteMappingCommand { get; private set; }

        /// <summary>
        /// Löschen ausgelöst
        /// </summary>
        private void OnDeleteMappingCommand()
        {
            // When the model reports that it cannot be removed, the command does nothing and shows
            // no message.
            if (Model.CanRemove)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await Application.Current.MainPage.DisplayAlert(
                        Translation.GetTranslation("dialog.mappingDeleteTitle", false),
                        Translation.GetTranslation("dialog.mappingDeleteQuestion", false),
                        Translation.GetTranslation("dialog.delete", false),
                        Translation.GetTranslation("dialog.cancel", false)))
                    {
                        // Model.Remove returns whether the removal succeeded, and navigation
                        // happens only then. If the current page of the NavigationPage main page
                        // is a MasterPage, its menu is rebuilt and its content replaced by the
                        // general function mapping page for CurrentObject, passed as
                        // IFunctionMappings (null when CurrentObject is of another type).
                        if (Model.Remove())
                        {
                            if (((Application.Current.MainPage as NavigationPage).CurrentPage) is MasterPage)
                            {
                                ((Application.Current.MainPage as NavigationPage).CurrentPage as MasterPage).ViewModel.RefreshMenu();
                                ((Application.Current.MainPage as NavigationPage).CurrentPage as MasterPage).ViewModel.CurrentPage = new FunctionMappingGeneralPage(this.CurrentObject as IFunctionMappings);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Kann das Mapping gelöscht werden?
        /// </summary>
        public bool CanRemove
        {
            // Exposes Model.CanRemove for binding; Model_PropertyChanged does not forward changes
            // of it, so bindings re-read it only when this property is notified.
            get { return Model.CanRemove; }
        }

        #endregion

        #endregion
    }
}
