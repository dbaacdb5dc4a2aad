/*
 * Exposes the servo 5 and servo 6 settings of CurrentObject to data binding by casting it to
 * IServo5, IServo6, IFunctionKeys or IConnectors on each access, and falls back to false, zero,
 * one or an empty string when it does not implement the interface. Choice lists are plain string
 * arrays. Function keys and RailCom consumption connectors are turned into display labels held in
 * lazily built dictionaries, while connector names are translated through Translation on every
 * read. Setters other than IsServo6Expanded map the chosen value or label back to a model value,
 * write it only while IsLoaded is true, and raise their change notification either way. The Cv
 * properties wrap the model's configuration variable objects in a new
 * ConfigurationVariableViewModel on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrilaTor.Enums;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;

namespace PriteDor.ViewModels.Equipment
{
    public partial class GeneralViewModel : BaseViewModel
    {
        #region IServo5 Properties

        /// <summary>
        /// A new wrapper is built on every read. When CurrentObject is not an IServo5 the wrapper
        /// receives null instead of a configuration variable, and every Cv property below follows
        /// the same pattern.
        /// </summary>
        public ConfigurationVariableViewModel Servo5PositionsSwappedCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo5 ? (CurrentObject as IServo5).IsServo5PositionsSwappedCv : null ); } }

        /// <summary>
        /// False whenever CurrentObject is not an IServo5, so the function-key mapping is reported
        /// as unsupported rather than failing on the cast.
        /// </summary>
        public bool HasServo5MappedToFunctionKey => CurrentObject is IServo5 ? (CurrentObject as IServo5).HasServo5MappedToFunctionKey : false;

        public ConfigurationVariableViewModel Servo5MappedToFunctionKeyCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo5 ? (CurrentObject as IServo5).Servo5MappedToFunctionKeyCv : null ); } }

        public string[] Servo5MappedToFunctionKeySource
        {
            get
            {
                // Building the lookup first keeps the loop below from running over a null field.
                initServo5MappedToFunctionKeySource();

                var items = new List<string>();
                // A fresh array is made on each read from the cached lookup, so the labels reflect
                // the function keys as they were when the lookup was first built.
                foreach (var item in servo5MappedToFunctionKeySource) items.Add(item.Value);
                return items.ToArray();
            }
        }

        private void initServo5MappedToFunctionKeySource()
        {
            // Runs only while the field is null, so function keys added or renamed afterwards are
            // not picked up by this method.
            if (servo5MappedToFunctionKeySource == null)
            {
                servo5MappedToFunctionKeySource = new Dictionary<IFunctionKey, string>();
                // Without function keys the dictionary stays empty rather than null, which lets
                // the loops in the getters and setters run with no matches.
                if (CurrentObject is IFunctionKeys)
                {
                    foreach (var fk in (CurrentObject as IFunctionKeys).GetFunctionKeys())
                    {
                        // For a key with Number 3 named Light the label is "F3: Light"; the "0"
                        // format prints the number without decimals. Dictionary.Add throws
                        // ArgumentException if GetFunctionKeys yields the same key object twice.
                        servo5MappedToFunctionKeySource.Add(fk, $"F{fk.Number:0}: {fk.Name}");
                    }
                }
            }
        }

        public string Servo5MappedToFunctionKeyItem
        {
            get
            {
                var servo5 = CurrentObject as IServo5;
                if (servo5 != null)
                {
                    // The lookup is built before the search because this getter can be the first
                    // member to touch it.
                    initServo5MappedToFunctionKeySource();
                    if (servo5.Servo5MappedToFunctionKey != null)
                    {
                        foreach (var i in servo5MappedToFunctionKeySource)
                        {
                            // Matching is by Number rather than by object identity, so a key
                            // instance held by the model still finds its label even if it differs
                            // from the instance cached in the lookup.
                            if (i.Key.Number.Equals(servo5.Servo5MappedToFunctionKey.Number))
                            {
                                return i.Value;
                            }
                        }
                    }
                }
                // Returned when there is no IServo5, no mapping, or no cached key with that
                // number.
                return string.Empty;
            }
            set
            {
                // The chosen label is matched against the cached labels and the matching key
                // object is stored. Text that matches no label leaves the mapping unchanged.
                if (IsLoaded)
                {
                    var servo5 = CurrentObject as IServo5;
                    if (servo5 != null)
                    {
                        // This loop reads the lookup without building it, so it depends on the
                        // getter or the source list having run first.
                        foreach (var i in servo5MappedToFunctionKeySource)
                        {
                            if (i.Value.Equals(value))
                            {
                                servo5.Servo5MappedToFunctionKey = i.Key;
                                break;
                            }
                        }
                    }
                }
                // Raised even when nothing was written, so a bound control re-reads the getter and
                // shows the model's actual value again.
                OnPropertyChanged(nameof(Servo5MappedToFunctionKeyItem));
            }
        }

        public bool HasServo5MappedToConnector => CurrentObject is IServo5 ? (CurrentObject as IServo5).HasServo5MappedToConnector : false;

        public ConfigurationVariableViewModel Servo5MappedToConnectorCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo5 ? (CurrentObject as IServo5).Servo5MappedToConnectorCv : null); } }

        public string[] Servo5MappedToConnectorSource
        {
            get
            {
                var items = new List<string>();
                var servo5 = CurrentObject as IServo5;
                if (servo5 != null)
                {
                    if (servo5.Servo5PossibleMappedToConnector != null)
                    {
                        // Each name is translated with the key "eConnectorName.<name>". Nothing is
                        // cached, so the list follows the model's current possibilities on each
                        // read, and it is empty when there are none or CurrentObject is not an
                        // IServo5.
                        foreach (var connectorName in servo5.Servo5PossibleMappedToConnector) items.Add(Translation.GetTranslation($"eConnectorName.{connectorName}", false));
                    }
                }
                return items.ToArray();
            }
        }

        public string Servo5MappedToConnectorItem
        {
            get
            {
                var servo5 = CurrentObject as IServo5;
                // A null mapping shows as the empty string, which does not appear among the
                // translated choices.
                if (servo5 != null && servo5.Servo5MappedToConnector != null) return Translation.GetTranslation($"eConnectorName.{servo5.Servo5MappedToConnector}", false);
                return string.Empty;
            }
            set
            {
                if (IsLoaded)
                {
                    var servo5 = CurrentObject as IServo5;
                    if (servo5 != null && servo5.Servo5PossibleMappedToConnector != null)
                    {
                        foreach (var connectorName in servo5.Servo5PossibleMappedToConnector)
                        {
                            // The translation is reversed by translating each candidate and
                            // comparing it with the chosen text. If two names translate to the
                            // same text, the first in the list wins; unmatched text writes
                            // nothing.
                            if (Translation.GetTranslation($"eConnectorName.{connectorName}", false).Equals(value))
                            {
                                servo5.Servo5MappedToConnector = connectorName;
                                break;
                            }
                        }
                    }
                }
                OnPropertyChanged(nameof(Servo5MappedToConnectorItem));
            }
        }

        /// <summary>
        /// True when CurrentObject supports any of the three value sources that follow.
        /// </summary>
        public bool HasIsServo5ValueBy => HasServo5ValueByConnectorState || HasServo5ValueByConsumption || HasServo5ValueByDccAnalogFunction;

        public bool HasServo5ValueByConnectorState => CurrentObject is IServo5 ? (CurrentObject as IServo5).HasServo5ValueByConnectorState : false;

        public bool IsServo5ValueByConnectorState
        {
            get
            {
                // The Has check also protects the cast: it is false for anything that is not an
                // IServo5, so the cast on the next line cannot yield null.
                if (!HasServo5ValueByConnectorState) return false;
                return (CurrentObject as IServo5).IsServo5ValueByConnectorStateEnabled;
            }
            set
            {
                // Both IsLoaded and support are required before the model is written, but the
                // notification is raised regardless.
                if (IsLoaded && HasServo5ValueByConnectorState)
                {
                    (CurrentObject as IServo5).IsServo5ValueByConnectorStateEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo5ValueByConnectorState));
            }
        }

        public ConfigurationVariableViewModel IsServo5ValueByConnectorStateCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo5 ? (CurrentObject as IServo5).IsServo5ValueByConnectorStateEnabledCv : null); } }

        #region HasServo5ValueByConsumption

        /// <summary>
        /// The view model name leaves out the RailCom part of the model's members, and the members
        /// below follow the same naming.
        /// </summary>
        public bool HasServo5ValueByConsumption => CurrentObject is IServo5 ? (CurrentObject as IServo5).HasServo5ValueByRailComConsumption : false;

        public bool IsServo5ValueByConsumption
        {
            get
            {
                if (!HasServo5ValueByConsumption) return false;
                return (CurrentObject as IServo5).IsServo5ValueByRailComConsumptionEnabled;
            }
            set
            {
                if (IsLoaded && HasServo5ValueByConsumption)
                {
                    (CurrentObject as IServo5).IsServo5ValueByRailComConsumptionEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo5ValueByConsumption));
            }
        }

        public ConfigurationVariableViewModel IsServo5ValueByConsumptionCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo5 ? (CurrentObject as IServo5).IsServo5ValueByRailComConsumptionEnabledCv : null); } }

        // Servo5ValueByRailComConsumption_Source

        private void InitServo5ValueByConsumptionSource()
        {
            // Builds the connector-to-label lookup only while the field is null. Callers reach it
            // only after HasServo5ValueByConsumption is true, so the IServo5 cast in the loop
            // below is not null.
            if (servo5ValueByConsumptionSource == null)
            {
                // Stays null when CurrentObject has no connector list, and the labels are then
                // just the translated names.
                IConnector[] connectors = null;
                if (CurrentObject is IConnectors)
                {
                    connectors = (CurrentObject as IConnectors).GetConnectors();
                }
                servo5ValueByConsumptionSource = new Dictionary<eConnectorLogical, string>();
                foreach (eConnectorLogical x in (CurrentObject as IServo5).Servo5PossibleRailComConsumption)
                {
                    string text = Translation.GetTranslation($"eConnectorName.{x}", false);
                    if (connectors != null)
                    {
                        // Linear search for the connector with the same logical name. The first
                        // match ends the search whether or not it has a description.
                        for (int i = 0; i < connectors.Length; i++)
                        {
                            if (x == connectors[i].Name)
                            {
                                // For example, a name translating to "AUX1" whose connector
                                // description is "Lamp" becomes "AUX1: Lamp"; a null or empty
                                // description keeps "AUX1".
                                if (string.IsNullOrEmpty(connectors[i].Description)) break;
                                else text += ": " + connectors[i].Description;
                                break;
                            }
                        }
                    }
                    // Add throws if Servo5PossibleRailComConsumption lists the same value twice.
                    servo5ValueByConsumptionSource.Add(x, text);
                }
            }
        }

        public string[] Servo5ValueByConsumptionSource
        {
            get
            {
                // Without support an empty array is returned and the lookup is never built,
                // because building it would cast CurrentObject to IServo5.
                if (HasServo5ValueByConsumption)
                {
                    InitServo5ValueByConsumptionSource();
                    // Labels come out in the dictionary's enumeration order, and the setter
                    // matches against these same strings.
                    return servo5ValueByConsumptionSource.Values.ToList().ToArray();
                }
                else
                {
                    return new string[] { };
                }
            }
        }

        public string Servo5ValueByConsumptionItem
        {
            get
            {
                if (HasServo5ValueByConsumption)
                {
                    InitServo5ValueByConsumptionSource();
                    // The indexer throws KeyNotFoundException when the model's current value is
                    // not among the possible connectors. That exception is caught, and the empty
                    // string is returned instead.
                    try
                    {
                        return servo5ValueByConsumptionSource[(CurrentObject as IServo5).Servo5ValueByRailComConsumption];
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                return string.Empty;
            }
            set
            {
                if (IsLoaded && HasServo5ValueByConsumption)
                {
                    // This setter builds the lookup before searching, then stores the key whose
                    // label equals the chosen text. Unmatched text writes nothing.
                    InitServo5ValueByConsumptionSource();
                    foreach (var item in servo5ValueByConsumptionSource)
                    {
                        if (item.Value.Equals(value))
                        {
                            (CurrentObject as IServo5).Servo5ValueByRailComConsumption = item.Key;
                            break;
                        }
                    }
                }
                OnPropertyChanged(nameof(Servo5ValueByConsumptionItem));
            }
        }

        public ConfigurationVariableViewModel Servo5ValueByConsumptionCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo5 ? (CurrentObject as IServo5).Servo5ValueByRailComConsumptionCv : null); } }

        #endregion // HasServo5ValueByConsumption

        #region Servo5ValueByDccAnalogFunction

        public bool HasServo5ValueByDccAnalogFunction => CurrentObject is IServo5 ? (CurrentObject as IServo5).HasServo5ValueByDccAnalogChannel : false;

        public bool IsServo5ValueByDccAnalogFunction
        {
            get
            {
                // A stored false and an unsupported source give the same result here; only the Has
                // property tells the two apart.
                if (!HasServo5ValueByDccAnalogFunction) return false;
                return (CurrentObject as IServo5).IsServo5ValueByDccAnalogChannelEnabled;
            }
            set
            {
                if (IsLoaded && HasServo5ValueByDccAnalogFunction)
                {
                    (CurrentObject as IServo5).IsServo5ValueByDccAnalogChannelEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo5ValueByDccAnalogFunction));
            }
        }

        public ConfigurationVariableViewModel IsServo5ValueByDccAnalogFunctionCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo5 ? (CurrentObject as IServo5).IsServo5ValueByDccAnalogChannelEnabledCv : null ); } }

        public int Servo5ValueByDccAnalogFunction
        {
            get
            {
                // Zero when the source is unsupported, which cannot be told apart from a stored
                // zero without HasServo5ValueByDccAnalogFunction.
                if (!HasServo5ValueByDccAnalogFunction) return 0;
                return (CurrentObject as IServo5).Servo5ValueByDccAnalogChannel;
            }
            set
            {
                // The int is narrowed to byte and not clamped. In the default unchecked context
                // 300 is stored as 44 and -1 as 255.
                if (IsLoaded && HasServo5ValueByDccAnalogFunction)
                {
                    (CurrentObject as IServo5).Servo5ValueByDccAnalogChannel = (byte)value;
                }
                OnPropertyChanged(nameof(Servo5ValueByDccAnalogFunction));
            }
        }

        public ConfigurationVariableViewModel Servo5ValueByDccAnalogFunctionCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo5 ? (CurrentObject as IServo5).Servo5ValueByDccAnalogChannelCv : null); } }

        #endregion // Servo5ValueByDccAnalogFunction

        #endregion // IServo5 Properties

        #region IServo6 Properties

        /// <summary>
        /// Pure view state kept in a field of this class and never written to the model, so it is
        /// not gated by IsLoaded.
        /// </summary>
        public bool IsServo6Expanded { get => isServo6Expanded; set => SetProperty(ref isServo6Expanded, value); }

        /// <summary>
        /// False both when CurrentObject is not an IServo6 and when it reports that it has no servo
        /// 6.
        /// </summary>
        public bool IsServo6Visible => CurrentObject is IServo6 ? (CurrentObject as IServo6).HasServo6 : false;

        // Servo6PositionA

        public uint Servo6PositionA
        {
            get
            {
                var servo6 = CurrentObject as IServo6;
                // Zero when CurrentObject is not an IServo6.
                return servo6 != null ? servo6.Servo6PositionA : 0u;
            }
            set
            {
                if (IsLoaded)
                {
                    var servo6 = CurrentObject as IServo6;
                    // The uint is narrowed to byte, so in the default unchecked context 256 is
                    // stored as 0 and 300 as 44. Nothing here clamps the value to
                    // Servo6PositionAMaximum.
                    if (servo6 != null) servo6.Servo6PositionA = (byte)value;
                }
                OnPropertyChanged(nameof(Servo6PositionA));
            }
        }

        public uint Servo6PositionAMaximum
        {
            get
            {
                var servo6 = CurrentObject as IServo6;
                // Falls back to 1, so together with the zero value fallback a bound range of 0 to
                // 1 is still left.
                return servo6 != null ? servo6.Servo6PositionAMaximum : 1;
            }
        }

        public ConfigurationVariableViewModel Servo6PositionACv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).Servo6PositionACv : null ); } }

        // Servo6PositionB

        public uint Servo6PositionB
        {
            get
            {
                var servo6 = CurrentObject as IServo6;
                return servo6 != null ? servo6.Servo6PositionB : 0u;
            }
            set
            {
                if (IsLoaded)
                {
                    var servo6 = CurrentObject as IServo6;
                    // Same byte narrowing as position A, with no clamp to Servo6PositionBMaximum.
                    if (servo6 != null) servo6.Servo6PositionB = (byte)value;
                }
                OnPropertyChanged(nameof(Servo6PositionB));
            }
        }

        public uint Servo6PositionBMaximum
        {
            get
            {
                var servo6 = CurrentObject as IServo6;
                // Falls back to 1, matching position A.
                return servo6 != null ? servo6.Servo6PositionBMaximum : 1;
            }
        }

        public ConfigurationVariableViewModel Servo6PositionBCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).Servo6PositionBCv : null); } }

        // Speed

        public uint Servo6Speed
        {
            get
            {
                var servo6 = CurrentObject as IServo6;
                return servo6 != null ? servo6.Servo6Speed : 0u;
            }
            set
            {
                if (IsLoaded)
                {
                    var servo6 = CurrentObject as IServo6;
                    // Same unclamped byte narrowing as the positions.
                    if (servo6 != null) servo6.Servo6Speed = (byte)value;
                }
                OnPropertyChanged(nameof(Servo6Speed));
            }
        }

        /// <summary>
        /// Falls back to 1.0, so multiplying a speed by it leaves the number unchanged.
        /// </summary>
        public double Servo6SpeedMultiplier => CurrentObject is IServo6 ? (CurrentObject as IServo6).Servo6SpeedMultiplier : 1.0d;

        public ConfigurationVariableViewModel Servo6SpeedCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).Servo6SpeedCv : null); } }

        public uint Servo6SpeedMaximum
        {
            get
            {
                var servo6 = CurrentObject as IServo6;
                // Falls back to 1, as the position maximums do.
                return servo6 != null ? servo6.Servo6SpeedMaximum : 1;
            }
        }

        // Servo6PositionsSwapped

        public bool HasServo6PositionsSwapped
        {
            get
            {
                var servo6 = CurrentObject as IServo6;
                // False when CurrentObject is not an IServo6.
                return servo6 != null && servo6.HasServo6PositionsSwapped;
            }
        }

        public bool Servo6PositionsSwapped
        {
            get
            {
                var servo6 = CurrentObject as IServo6;
                return servo6 != null && servo6.IsServo6PositionsSwapped;
            }
            set
            {
                var servo6 = CurrentObject as IServo6;
                // The write needs both an IServo6 and IsLoaded, and the notification follows in
                // either case.
                if (servo6 != null && IsLoaded) servo6.IsServo6PositionsSwapped = value;
                OnPropertyChanged(nameof(Servo6PositionsSwapped));
            }
        }

        public ConfigurationVariableViewModel Servo6PositionsSwappedCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).IsServo6PositionsSwappedCv : null); } }

        // MappedToFunctionKey

        public bool HasServo6MappedToFunctionKey => CurrentObject is IServo6 ? (CurrentObject as IServo6).HasServo6MappedToFunctionKey : false;

        public ConfigurationVariableViewModel Servo6MappedToFunctionKeyCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).Servo6MappedToFunctionKeyCv : null); } }

        public string[] Servo6MappedToFunctionKeySource
        {
            get
            {
                // Same scheme as servo 5, but with its own cached lookup, so the two lists can be
                // built at different times from different states of the function keys.
                initServo6MappedToFunctionKeySource();

                var items = new List<string>();
                foreach (var item in servo6MappedToFunctionKeySource) items.Add(item.Value);
                return items.ToArray();
            }
        }

        private void initServo6MappedToFunctionKeySource()
        {
            // Runs only while the field is null. Without function keys an empty dictionary
            // results, so later loops find no match instead of failing.
            if (servo6MappedToFunctionKeySource == null)
            {
                servo6MappedToFunctionKeySource = new Dictionary<IFunctionKey, string>();
                if (CurrentObject is IFunctionKeys)
                {
                    foreach (var fk in (CurrentObject as IFunctionKeys).GetFunctionKeys())
                    {
                        // Produces labels such as "F3: Light". Add throws ArgumentException on a
                        // repeated key object.
                        servo6MappedToFunctionKeySource.Add(fk, $"F{fk.Number:0}: {fk.Name}");
                    }
                }
            }
        }

        public string Servo6MappedToFunctionKeyItem
        {
            get
            {
                var servo6 = CurrentObject as IServo6;
                if (servo6 != null)
                {
                    initServo6MappedToFunctionKeySource();
                    if (servo6.Servo6MappedToFunctionKey != null)
                    {
                        foreach (var i in servo6MappedToFunctionKeySource)
                        {
                            // Matches by key Number, as for servo 5, so a different instance with
                            // the same number still resolves to its label.
                            if (i.Key.Number.Equals(servo6.Servo6MappedToFunctionKey.Number))
                            {
                                return i.Value;
                            }
                        }
                    }
                }
                return string.Empty;
            }
            set
            {
                if (IsLoaded)
                {
                    var servo6 = CurrentObject as IServo6;
                    if (servo6 != null)
                    {
                        // Reads the lookup without building it, so it depends on the getter or the
                        // source list having run first. The matched key object itself is stored.
                        foreach (var i in servo6MappedToFunctionKeySource)
                        {
                            if (i.Value.Equals(value))
                            {
                                servo6.Servo6MappedToFunctionKey = i.Key;
                                break;
                            }
                        }
                    }
                }
                OnPropertyChanged(nameof(Servo6MappedToFunctionKeyItem));
            }
        }

        // MappedToConnector

        public bool HasServo6MappedToConnector => CurrentObject is IServo6 ? (CurrentObject as IServo6).HasServo6MappedToConnector : false;

        public ConfigurationVariableViewModel Servo6MappedToConnectorCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).Servo6MappedToConnectorCv : null); } }

        public string[] Servo6MappedToConnectorSource
        {
            get
            {
                var items = new List<string>();
                var servo6 = CurrentObject as IServo6;
                if (servo6 != null)
                {
                    if (servo6.Servo6PossibleMappedToConnector != null)
                    {
                        // Translated on every read with the "eConnectorName.<name>" key, so the
                        // result is empty when there are no possible connectors.
                        foreach (var connectorName in servo6.Servo6PossibleMappedToConnector) items.Add(Translation.GetTranslation($"eConnectorName.{connectorName}", false));
                    }
                }
                return items.ToArray();
            }
        }

        public string Servo6MappedToConnectorItem
        {
            get
            {
                var servo6 = CurrentObject as IServo6;
                // A null mapping gives the empty string.
                if (servo6 != null && servo6.Servo6MappedToConnector != null) return Translation.GetTranslation($"eConnectorName.{servo6.Servo6MappedToConnector}", false);
                return string.Empty;
            }
            set
            {
                if (IsLoaded)
                {
                    var servo6 = CurrentObject as IServo6;
                    if (servo6 != null && servo6.Servo6PossibleMappedToConnector != null)
                    {
                        foreach (var connectorName in servo6.Servo6PossibleMappedToConnector)
                        {
                            // Reverse lookup by translated text. The first matching name is
                            // stored, and unmatched text leaves the mapping unchanged.
                            if (Translation.GetTranslation($"eConnectorName.{connectorName}", false).Equals(value))
                            {
                                servo6.Servo6MappedToConnector = connectorName;
                                break;
                            }
                        }
                    }
                }
                OnPropertyChanged(nameof(Servo6MappedToConnectorItem));
            }
        }

        /// <summary>
        /// True when any of the three servo 6 value sources is supported.
        /// </summary>
        public bool HasIsServo6ValueBy => HasServo6ValueByConnectorState || HasServo6ValueByConsumption || HasServo6ValueByDccAnalogFunction;

        public bool HasServo6ValueByConnectorState => CurrentObject is IServo6 ? (CurrentObject as IServo6).HasServo6ValueByConnectorState : false;

        public bool IsServo6ValueByConnectorState
        {
            get
            {
                // The Has check guarantees an IServo6, so the cast on the next line cannot yield
                // null.
                if (!HasServo6ValueByConnectorState) return false;
                return (CurrentObject as IServo6).IsServo6ValueByConnectorStateEnabled;
            }
            set
            {
                if (IsLoaded && HasServo6ValueByConnectorState)
                {
                    (CurrentObject as IServo6).IsServo6ValueByConnectorStateEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo6ValueByConnectorState));
            }
        }

        public ConfigurationVariableViewModel IsServo6ValueByConnectorStateCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).IsServo6ValueByConnectorStateEnabledCv : null); } }

        #region ValueByConsumption

        /// <summary>
        /// Reads the RailCom consumption support flag of IServo6. It is false for any other object,
        /// which guards the casts in the property below.
        /// </summary>
        public bool HasServo6ValueByConsumption => CurrentObject is IServo6 ? (CurrentObject as IServo6).HasServo6ValueByRailComConsumption : false;

        public bool IsServo6ValueByConsumption
        {
            get
            {
                if (!HasServo6ValueByConsumption) return false;
                return (CurrentObject as IServo6).IsServo6ValueByRailComConsumptionEnabled;
            }
            set
            {
                // Writes only when the view is loaded and the source is supported, and notifies in
                // every case.
                if (IsLoaded && HasServo6ValueByConsumption)
                {
                    (CurrentObject as IServo6).IsServo6ValueByRailComConsumptionEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo6ValueByConsumption));
            }
        }

        public ConfigurationVariableViewModel IsServo6ValueByConsumptionCv { get { return new ConfigurationVariableViewModel(CurrentObject is IServo6 ? (CurrentObject as IServo6).IsServo6ValueByRailComConsumptionEnabledCv : null); } }

        #endregion // ValueByConsumption

        #endregion // IServo6 Properties
    }
}
