/*
 * Maps the settings of the currently selected equipment object onto bindable properties: auto-off
 * effect speed, front/rear light swapping, PWM frequency, the first input connector and a
 * function-key event trigger. Each getter tests CurrentObject against a capability interface
 * (IAutoOff, IConnectors, IFunctionKeyEventTrigger1) and returns a fallback when the object lacks
 * it, so one view can serve any kind of equipment. Setters write to the model only once IsLoaded
 * is true, and they raise change notifications either way so bindings re-read the model. Enum
 * choices are shown as translated strings and mapped back by comparing translations. Function keys
 * are shown as labels held in a dictionary keyed by key number, built on first use.
 */
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;
using BrilaTor.Translation;

namespace PriteDor.ViewModels.Equipment
{
    public partial class GeneralViewModel : BaseViewModel
    {
        /// <summary>
        /// The control shows only when CurrentObject implements IAutoOff and the model reports that
        /// it has an effect speed; every other object hides it.
        /// </summary>
        public bool IsAutoOffEffectSpeedVisible
        {
            get
            {
                if (!(CurrentObject is IAutoOff)) return false;

                return (CurrentObject as IAutoOff).HasAutoOffEffectSpeed;
            }
        }
        /// <summary>
        /// Reads the speed straight from the IAutoOff model, so the value always reflects the model
        /// rather than a copy kept here; 0 for objects without IAutoOff.
        /// </summary>
        public uint AutoOffEffectSpeed
        {
            get
            {
                if (CurrentObject is IAutoOff) return (CurrentObject as IAutoOff).AutoOffEffectSpeed;

                return 0;
            }
            set
            {
                // Writes are ignored until the view model has loaded, so values pushed by bindings
                // while the page is set up do not overwrite the model; the notification below
                // still fires, and the control then re-reads the model's value.
                if (IsLoaded)
                {
                    // The bound uint is narrowed to a byte before it is written (unchecked by
                    // default, so 300 becomes 44).
                    if (CurrentObject is IAutoOff) (CurrentObject as IAutoOff).AutoOffEffectSpeed = (byte)value;
                }

                OnPropertyChanged(nameof(AutoOffEffectSpeed));
            }
        }
        /// <summary>
        /// Factor reported by the model alongside the speed, read on each access; 1 when there is
        /// no IAutoOff object.
        /// </summary>
        public double AutoOffEffectSpeedMultiplier
        {
            get
            {
                if (CurrentObject is IAutoOff) return (CurrentObject as IAutoOff).AutoOffEffectSpeedMultiplier;

                return 1;
            }
        }
        /// <summary>
        /// Each read wraps the model's configuration variable in a new
        /// ConfigurationVariableViewModel; objects without IAutoOff get an empty wrapper from the
        /// parameterless constructor rather than null.
        /// </summary>
        public ConfigurationVariableViewModel AutoOffEffectSpeedCv
        {
            get
            {
                if (CurrentObject is IAutoOff) return new ConfigurationVariableViewModel((CurrentObject as IAutoOff).AutoOffEffectSpeedCv);

                return new ConfigurationVariableViewModel();
            }
        }
        /// <summary>
        /// Upper bound for the speed as given by the model; 1 when there is no IAutoOff object.
        /// </summary>
        public uint AutoOffEffectSpeedMaximum
        {
            get
            {
                if (CurrentObject is IAutoOff) return (CurrentObject as IAutoOff).AutoOffEffectSpeedMaximum;

                return 1;
            }
        }

        /// <summary>
        /// Visible only for IConnectors objects whose model says the front and rear lights can be
        /// swapped.
        /// </summary>
        public bool IsFrontRearLightsInterchangedVisible
        {
            get
            {
                if (!(CurrentObject is IConnectors)) return false;

                return (CurrentObject as IConnectors).CanInterchangeFrontRearLights;
            }
        }
        public bool IsFrontRearLightsInterchanged
        {
            get
            {
                return CurrentObject is IConnectors ? (CurrentObject as IConnectors).AreFrontRearLightsInterchanged : false;
            }
            set
            {
                // Same loading guard as the speed setter: before loading, the model keeps its
                // value and the binding re-reads it.
                if (IsLoaded)
                {
                    if (CurrentObject is IConnectors) (CurrentObject as IConnectors).AreFrontRearLightsInterchanged = value;
                }

                OnPropertyChanged(nameof(IsFrontRearLightsInterchanged));
                // Both Cv wrappers are notified along with the flag, so changing it also refreshes
                // the PWM frequency Cv; UseHighPwmFrequency notifies in the opposite direction.
                OnPropertyChanged(nameof(IsFrontRearLightsInterchangedCv));
                OnPropertyChanged(nameof(UseHighPwmFrequencyCv));
            }
        }
        /// <summary>
        /// A new wrapper is built on each read; an empty one is returned for objects without
        /// IConnectors.
        /// </summary>
        public ConfigurationVariableViewModel IsFrontRearLightsInterchangedCv
        {
            get
            {
                if (CurrentObject is IConnectors) return new ConfigurationVariableViewModel((CurrentObject as IConnectors).AreFrontRearLightsInterchangedCv);

                return new ConfigurationVariableViewModel();
            }
        }

        /// <summary>
        /// Visible only when the IConnectors model reports that a high PWM frequency can be used.
        /// </summary>
        public bool IsUseHighPwmFrequencyVisible
        {
            get
            {
                if (!(CurrentObject is IConnectors)) return false;

                return (CurrentObject as IConnectors).CanUseHighPwmFrequency;
            }
        }
        public bool UseHighPwmFrequency
        {
            get
            {
                return CurrentObject is IConnectors ? (CurrentObject as IConnectors).UseHighPwmFrequency : false;
            }
            set
            {
                // The model is written only after loading; the four notifications below fire in
                // every case.
                if (IsLoaded)
                {
                    if (CurrentObject is IConnectors) (CurrentObject as IConnectors).UseHighPwmFrequency = value;
                }

                OnPropertyChanged(nameof(UseHighPwmFrequency));
                OnPropertyChanged(nameof(UseHighPwmFrequencyCv));
                // The descriptive text comes from the model and is re-read after the flag changes,
                // together with both Cv wrappers.
                OnPropertyChanged(nameof(UseHighPwmFrequencyText));
                OnPropertyChanged(nameof(IsFrontRearLightsInterchangedCv));
            }
        }
        /// <summary>
        /// Text supplied by the model; an empty string when CurrentObject has no connectors.
        /// </summary>
        public string UseHighPwmFrequencyText
        {
            get
            {
                if (CurrentObject is IConnectors) return (CurrentObject as IConnectors).UseHighPwmFrequencyText;

                return string.Empty;
            }
        }
        public ConfigurationVariableViewModel UseHighPwmFrequencyCv
        {
            get
            {
                if (CurrentObject is IConnectors) return new ConfigurationVariableViewModel((CurrentObject as IConnectors).UseHighPwmFrequencyCv);

                return new ConfigurationVariableViewModel();
            }
        }

        /// <summary>
        /// True only when the object exposes IConnectors and GetInputConnector1 returns a
        /// connector; every ConnectorInput1 property below fetches that connector again on each
        /// access and falls back to a default when it is null.
        /// </summary>
        public bool HasConnectorInput1
        {
            get
            {
                bool hasConnectorInput = false;

                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) hasConnectorInput = true;
                }

                return hasConnectorInput;
            }
        }
        /// <summary>
        /// Builds the header of the input connector section; an empty string when there is no input
        /// connector.
        /// </summary>
        public string HasConnectorInput1Title
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null)
                    {
                        string inputConnectorDescription = string.Empty;

                        if (!string.IsNullOrEmpty(connectorInput.Description))
                        {
                            // Descriptions longer than 10 characters are cut to their first 8 and
                            // marked with " (...)", so name IN1 with description "Door sensor
                            // left" gives "IN1: Door sen (...)"; descriptions of up to 10
                            // characters are shown whole.
                            inputConnectorDescription = string.Format("{0}: {1}", connectorInput.NameString, connectorInput.Description.Length > 10 ? connectorInput.Description.Substring(0, 8) + " (...)" : connectorInput.Description);
                        }
                        else
                        {
                            inputConnectorDescription = connectorInput.NameString;
                        }

                        // The translated label is joined to the connector text with a single
                        // space.
                        return Translation.GetTranslation("label.connectorInputTitle") + " " + inputConnectorDescription;
                    }
                }

                return string.Empty;
            }
        }
        /// <summary>
        /// Backed by a field rather than the model, so the expanded state lives only in this view
        /// model instance.
        /// </summary>
        public bool HasConnectorInput1Expanded
        {
            get
            {
                return hasConnectorInput1Expanded;
            }
            set
            {
                // Before loading, the new value is dropped and the notification below makes the
                // expander re-read the unchanged field.
                if (IsLoaded)
                {
                    hasConnectorInput1Expanded = value;

                    if (value)
                    {
                        //Open Notice, only 1 time
                        if (!hasConnectorInput1WarningShown)
                        {
                            // The alert is queued on the UI thread and not awaited, so the setter
                            // returns at once and the flag below is set before the user dismisses
                            // the dialog; collapsing never resets the flag, so the notice appears
                            // on the first expansion per instance.
                            Device.InvokeOnMainThreadAsync(async () =>
                            {
                                // Application.Current is cast to App to reach its MainPage; the
                                // title, message and button texts all come from translation keys.
                                await (Xamarin.Forms.Application.Current as App).MainPage.DisplayAlert(Translation.GetTranslation("dialog.connectorInputWarningTitle"), Translation.GetTranslation("dialog.connectorInputWarningMessage"), Translation.GetTranslation("dialog.ok"));
                            });

                            hasConnectorInput1WarningShown = true;
                        }
                    }
                }

                OnPropertyChanged(nameof(HasConnectorInput1Expanded));
            }
        }
        /// <summary>
        /// Whether the input connector offers a usage choice; false when there is no connector.
        /// </summary>
        public bool HasConnectorInput1Using
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return connectorInput.HasConnectorInputUsing;
                }

                return false;
            }
        }
        /// <summary>
        /// One translated label per entry of ConnectorInputUsings, in the model's order; the setter
        /// maps a chosen label back through the same "eConnectorInputUsing." key plus the enum
        /// name, so the list and the setter must keep the same key pattern.
        /// </summary>
        public string[] ConnectorInput1UsingValues
        {
            get
            {
                List<string> typeNames = new List<string>();

                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null)
                    {
                        foreach (BrilaTor.Enums.eConnectorInputUsing type in connectorInput.ConnectorInputUsings)
                        {
                            typeNames.Add(Translation.GetTranslation("eConnectorInputUsing." + type.ToString()));
                        }
                    }
                }

                return typeNames.ToArray();
            }
        }
        /// <summary>
        /// Shows the label of the current usage, or the label for None when there is no input
        /// connector.
        /// </summary>
        public string ConnectorInput1UsingValue
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null)
                    {
                        // Formatting an enum with {0} yields its name just like ToString, so this
                        // label matches the corresponding entry in ConnectorInput1UsingValues.
                        return Translation.GetTranslation(string.Format("eConnectorInputUsing.{0}", connectorInput.ConnectorInputUsing));
                    }
                }

                return Translation.GetTranslation("eConnectorInputUsing.None");
            }
            set
            {
                // Choosing the label already shown does nothing; otherwise each allowed enum
                // value's translation is compared with the chosen text.
                if (IsLoaded && !ConnectorInput1UsingValue.Equals(value))
                {
                    if (CurrentObject is IConnectors)
                    {
                        IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                        if (connectorInput != null)
                        {
                            foreach (BrilaTor.Enums.eConnectorInputUsing type in connectorInput.ConnectorInputUsings)
                            {
                                // The loop does not stop at the first match, so if two values
                                // translate to the same text the later one wins; a label matching
                                // none leaves the model unchanged.
                                if (Translation.GetTranslation("eConnectorInputUsing." + type.ToString()).Equals(value))
                                {
                                    connectorInput.ConnectorInputUsing = type;
                                }
                            }
                        }
                    }
                }

                OnPropertyChanged(nameof(ConnectorInput1UsingValue));
            }
        }
        /// <summary>
        /// Unlike the wrappers above, this returns null when there is no input connector.
        /// </summary>
        public ConfigurationVariableViewModel ConnectorInput1UsingCv
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return new ConfigurationVariableViewModel(connectorInput.ConnectorInputUsingCv);
                }

                return null;
            }
        }
        /// <summary>
        /// Whether the input connector offers a pull-up/pull-down choice; false when there is no
        /// connector.
        /// </summary>
        public bool HasConnectorInput1PullUpPullDown
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return connectorInput.HasConnectorInputPullUpPullDown;
                }

                return false;
            }
        }
        /// <summary>
        /// Labels are built from the "eConnectorInputPullUpPullDown." key prefix, in the model's
        /// order, and must match the keys the setter compares against.
        /// </summary>
        public string[] ConnectorInput1PullUpPullDownValues
        {
            get
            {
                List<string> typeNames = new List<string>();

                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null)
                    {
                        foreach (BrilaTor.Enums.eConnectorInputPullUpPullDown type in connectorInput.ConnectorInputPullUpPullDowns)
                        {
                            typeNames.Add(Translation.GetTranslation("eConnectorInputPullUpPullDown." + type.ToString()));
                        }
                    }
                }

                return typeNames.ToArray();
            }
        }
        public string ConnectorInput1PullUpPullDownValue
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null)
                    {
                        // Label of the current setting; with no connector the label for None is
                        // shown instead.
                        return Translation.GetTranslation(string.Format("eConnectorInputPullUpPullDown.{0}", connectorInput.ConnectorInputPullUpPullDown));
                    }
                }

                return Translation.GetTranslation("eConnectorInputPullUpPullDown.None");
            }
            set
            {
                // Same label-to-enum mapping as the usage setter: no write when the label is
                // unchanged, and the last matching value wins.
                if (IsLoaded && !ConnectorInput1PullUpPullDownValue.Equals(value))
                {
                    if (CurrentObject is IConnectors)
                    {
                        IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                        if (connectorInput != null)
                        {
                            foreach (BrilaTor.Enums.eConnectorInputPullUpPullDown type in connectorInput.ConnectorInputPullUpPullDowns)
                            {
                                if (Translation.GetTranslation("eConnectorInputPullUpPullDown." + type.ToString()).Equals(value))
                                {
                                    connectorInput.ConnectorInputPullUpPullDown = type;
                                }
                            }
                        }
                    }
                }

                OnPropertyChanged(nameof(ConnectorInput1PullUpPullDownValue));
            }
        }
        /// <summary>
        /// Returns null when there is no input connector.
        /// </summary>
        public ConfigurationVariableViewModel ConnectorInput1PullUpPullDownCv
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return new ConfigurationVariableViewModel(connectorInput.ConnectorInputPullUpPullDownCv);
                }

                return null;
            }
        }
        /// <summary>
        /// Whether the input connector offers a trigger choice; false when there is no connector.
        /// </summary>
        public bool HasConnectorInput1Trigger
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return connectorInput.HasConnectorInputTrigger;
                }

                return false;
            }
        }
        /// <summary>
        /// Translated trigger labels in the model's order, built from the "eConnectorInputTrigger."
        /// key prefix.
        /// </summary>
        public string[] ConnectorInput1TriggerValues
        {
            get
            {
                List<string> typeNames = new List<string>();

                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null)
                    {
                        foreach (BrilaTor.Enums.eConnectorInputTrigger type in connectorInput.ConnectorInputTriggers)
                        {
                            typeNames.Add(Translation.GetTranslation("eConnectorInputTrigger." + type.ToString()));
                        }
                    }
                }

                return typeNames.ToArray();
            }
        }
        public string ConnectorInput1TriggerValue
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null)
                    {
                        return Translation.GetTranslation(string.Format("eConnectorInputTrigger.{0}", connectorInput.ConnectorInputTrigger));
                    }
                }

                // With no connector the label for LevelLow is shown, whereas usage and
                // pull-up/pull-down fall back to None.
                return Translation.GetTranslation("eConnectorInputTrigger.LevelLow");
            }
            set
            {
                // Maps the chosen label back to a trigger value the same way as the other two
                // setters.
                if (IsLoaded && !ConnectorInput1TriggerValue.Equals(value))
                {
                    if (CurrentObject is IConnectors)
                    {
                        IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                        if (connectorInput != null)
                        {
                            foreach (BrilaTor.Enums.eConnectorInputTrigger type in connectorInput.ConnectorInputTriggers)
                            {
                                if (Translation.GetTranslation("eConnectorInputTrigger." + type.ToString()).Equals(value))
                                {
                                    connectorInput.ConnectorInputTrigger = type;
                                }
                            }
                        }
                    }
                }

                OnPropertyChanged(nameof(ConnectorInput1TriggerValue));
            }
        }
        /// <summary>
        /// Returns null when there is no input connector.
        /// </summary>
        public ConfigurationVariableViewModel ConnectorInput1TriggerCv
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return new ConfigurationVariableViewModel(connectorInput.ConnectorInputTriggerCv);
                }

                return null;
            }
        }

        /// <summary>
        /// Needs all three: the interface, the model reporting the trigger, and the trigger being
        /// enabled; the setter of FunctionKeyEventTrigger1FunctionKey relies on this check before
        /// it casts CurrentObject.
        /// </summary>
        public bool HasFunctionKeyEventTrigger1
        {
            get
            {
                return (CurrentObject is IFunctionKeyEventTrigger1 && (CurrentObject as IFunctionKeyEventTrigger1).HasFunctionKeyEventTrigger1 && (CurrentObject as IFunctionKeyEventTrigger1).IsFunctionKeyEventTrigger1Enabled);
            }
        }
        /// <summary>
        /// Builds the number-to-label map only while the field is null, on the first read of either
        /// function-key property, and reuses it afterwards; key number 3 named Horn becomes "F3:
        /// Horn".
        /// </summary>
        private void InitFunctionKeyEventTrigger1FunctionKeys()
        {
            if (functionKeyEventTrigger1FunctionKeys == null)
            {
                // An object without the interface, or a null key array, leaves the map empty, so
                // the list shows no entries.
                functionKeyEventTrigger1FunctionKeys = new Dictionary<byte, string>();

                if (CurrentObject is IFunctionKeyEventTrigger1)
                {
                    IFunctionKey[] possibleFunctionKeys = (CurrentObject as IFunctionKeyEventTrigger1).GetFunctionKeyEventTrigger1PossibleFunctionKeys();

                    if (possibleFunctionKeys != null)
                    {
                        for (int i = 0; i < possibleFunctionKeys.Length; i++)
                        {
                            // Dictionary.Add throws ArgumentException if two possible keys share a
                            // number, so the model's keys need distinct numbers.
                            functionKeyEventTrigger1FunctionKeys.Add(possibleFunctionKeys[i].Number, string.Format("F{0}: {1}", possibleFunctionKeys[i].Number, possibleFunctionKeys[i].Name));
                        }
                    }
                }

                // The field is assigned before this notification, so a binding that re-reads the
                // selection in response finds the map already built and does not rebuild it.
                OnPropertyChanged(nameof(FunctionKeyEventTrigger1FunctionKey));
            }
        }
        /// <summary>
        /// Returns the cached labels as a new array on each read.
        /// </summary>
        public string[] FunctionKeyEventTrigger1FunctionKeys
        {
            get
            {
                InitFunctionKeyEventTrigger1FunctionKeys();

                return functionKeyEventTrigger1FunctionKeys.Values.ToArray();
            }
        }
        /// <summary>
        /// Shows the label of the model's selected key; no selection, or a key whose number is not
        /// in the map, yields an empty string.
        /// </summary>
        public string FunctionKeyEventTrigger1FunctionKey
        {
            get
            {
                InitFunctionKeyEventTrigger1FunctionKeys();

                if (CurrentObject is IFunctionKeyEventTrigger1)
                {
                    IFunctionKey selectedFunctionKey = (CurrentObject as IFunctionKeyEventTrigger1).FunctionKeyEventTrigger1FunctionKey;

                    if (selectedFunctionKey != null && functionKeyEventTrigger1FunctionKeys.ContainsKey(selectedFunctionKey.Number))
                    {
                        return functionKeyEventTrigger1FunctionKeys[selectedFunctionKey.Number];
                    }
                }

                return string.Empty;
            }
            set
            {
                // Guarded by HasFunctionKeyEventTrigger1, so nothing is written when the trigger
                // is absent or disabled.
                if (IsLoaded && HasFunctionKeyEventTrigger1)
                {
                    bool found = false;

                    // The key list is fetched fresh rather than read from the cached map, and each
                    // label is rebuilt with the same "F{number}: {name}" format, so both formats
                    // must stay identical for a selection to match.
                    IFunctionKey[] possibleFunctionKeys = (CurrentObject as IFunctionKeyEventTrigger1).GetFunctionKeyEventTrigger1PossibleFunctionKeys();

                    for (int i = 0; i < possibleFunctionKeys.Length; i++)
                    {
                        if (string.Format("F{0}: {1}", possibleFunctionKeys[i].Number, possibleFunctionKeys[i].Name).Equals(value))
                        {
                            (CurrentObject as IFunctionKeyEventTrigger1).FunctionKeyEventTrigger1FunctionKey = possibleFunctionKeys[i];
                            found = true;
                            // The first key whose label matches is selected and the search stops
                            // there.
                            break;
                        }
                    }

                    // A label matching no possible key, such as an empty string, clears the
                    // selection in the model.
                    if (!found)
                    {
                        (CurrentObject as IFunctionKeyEventTrigger1).FunctionKeyEventTrigger1FunctionKey = null;
                    }
                }

                OnPropertyChanged(nameof(FunctionKeyEventTrigger1FunctionKey));
            }
        }
        /// <summary>
        /// Unlike the connector Cv properties, this always returns a wrapper, passing null to the
        /// constructor when the object lacks the interface.
        /// </summary>
        public ConfigurationVariableViewModel FunctionKeyEventTrigger1FunctionKeyCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IFunctionKeyEventTrigger1 ? (CurrentObject as IFunctionKeyEventTrigger1).FunctionKeyEventTrigger1FunctionKeyCv : null);
            }
        }

        /// <summary>
        /// Whether the input connector has a trigger timeout; false when there is no connector.
        /// </summary>
        public bool HasConnectorInput1TriggerTimeout
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return connectorInput.HasConnectorInputTriggerTimeout;
                }

                return false;
            }
        }
        /// <summary>
        /// Upper bound of the timeout from the connector; 1 when there is no connector.
        /// </summary>
        public int ConnectorInput1TriggerTimeoutMaximum
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return connectorInput.ConnectorInputTriggerTimeoutMaximum;
                }

                return 1;
            }
        }
        /// <summary>
        /// Timeout value from the connector; 0 when there is no connector.
        /// </summary>
        public int ConnectorInput1TriggerTimeout
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return connectorInput.ConnectorInputTriggerTimeout;
                }

                return 0;
            }
            set
            {
                // Writes only after loading, and notifies either way so the control re-reads the
                // connector's value.
                if (isLoaded)
                {
                    if (CurrentObject is IConnectors)
                    {
                        IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                        if (connectorInput != null) connectorInput.ConnectorInputTriggerTimeout = value;
                    }
                }

                OnPropertyChanged(nameof(ConnectorInput1TriggerTimeout));
            }
        }
        /// <summary>
        /// Returns null when there is no input connector.
        /// </summary>
        public ConfigurationVariableViewModel ConnectorInput1TriggerTimeoutCv
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return new ConfigurationVariableViewModel(connectorInput.ConnectorInputTriggerTimeoutCv);
                }

                return null;
            }
        }
        /// <summary>
        /// Factor reported by the connector for the timeout; 1 when there is no connector.
        /// </summary>
        public double ConnectorInput1TriggerTimeoutMultiplier
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnector connectorInput = (CurrentObject as IConnectors).GetInputConnector1();

                    if (connectorInput != null) return connectorInput.ConnectorInputTriggerTimeoutMultiplier;
                }

                return 1;
            }
        }
    }
}
