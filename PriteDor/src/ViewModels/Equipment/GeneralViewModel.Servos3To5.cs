/*
 * Exposes the servo 3 to servo 5 settings of the current decoder object as bindable view-model
 * properties, split between servo 3's consumption and DCC analog settings and the full servo 4 and
 * servo 5 groups. Each property casts CurrentObject to IServo3, IServo4 or IServo5 and returns a
 * fallback value when the cast does not apply. Setters write to the object only while IsLoaded is
 * true and the capability exists, but they raise OnPropertyChanged in every case so the view reads
 * the model value back. Selections shown as text, such as function keys and connectors, are turned
 * into display strings and matched back by string comparison. Two of these label tables are built
 * lazily in dictionary fields and reused on later reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrilaTor.Translation;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;

namespace PriteDor.ViewModels.Equipment
{
    /// <summary>
    /// Allgemeine Dekoderkartenansicht
    /// </summary>
    public partial class GeneralViewModel : BaseViewModel
    {
        /// <summary>
        /// Speichert den aktuellen Servo3ValueByConsumption-Wert
        /// </summary>
        public string Servo3ValueByConsumptionItem
        {
            // Turns the stored Servo3ValueByRailComConsumption key into its display label from the
            // lazily built lookup table, and returns an empty string when the capability is
            // missing or the key has no label.
            get
            {
                if (HasServo3ValueByConsumption)
                {
                    // The table has to exist before it is indexed. The init call does the building
                    // only while the field is still null, so repeated reads reuse the same table.
                    InitServo3ValueByConsumptionSource();
                    try
                    {
                        // The dictionary indexer throws KeyNotFoundException when the current key
                        // is not in the table. The catch below swallows that, so the getter falls
                        // through to the empty string.
                        return servo3ValueByConsumptionSource[(CurrentObject as IServo3).Servo3ValueByRailComConsumption];
                    }
                    catch (Exception)
                    {
                        // Nichts tun
                    }
                }
                // An empty string is the fallback when there is no capability or no matching
                // label.
                return string.Empty;
            }
            set
            {
                // Writes happen only once the view model is loaded, so bindings that push values
                // during setup cannot change the object.
                if (IsLoaded && HasServo3ValueByConsumption)
                {
                    InitServo3ValueByConsumptionSource();
                    // Reverse lookup from the label the user picked to its enum key. It is a
                    // linear scan over the table's entries.
                    foreach (KeyValuePair<BrilaTor.Enums.eConnectorLogical, string> item in servo3ValueByConsumptionSource)
                    {
                        if (item.Value.Equals(value))
                        {
                            (CurrentObject as IServo3).Servo3ValueByRailComConsumption = item.Key;
                            // Only the first entry whose label equals the value is used. A value
                            // that matches no label leaves the object unchanged.
                            break;
                        }
                    }
                }
                // Raised even when nothing was written, so a rejected choice makes the view
                // re-read the getter and show the stored value again.
                OnPropertyChanged(nameof(Servo3ValueByConsumptionItem));
            }
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo3ValueByRailComConsumption-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo3ValueByConsumptionCv
        {
            // A new wrapper is created on every read. When CurrentObject is not IServo3, the
            // wrapper receives null instead of a configuration variable.
            get => new ConfigurationVariableViewModel((CurrentObject is IServo3) ? (CurrentObject as IServo3).Servo3ValueByRailComConsumptionCv : null);
        }
        


        /// <summary>
        /// Gibt an, ob es eine 3. Servoausgabe gibt
        /// </summary>
        public bool HasServo3ValueByDccAnalogFunction {
            get {
                // This and the two properties below use the same guard, so the casts to IServo3
                // that follow it cannot yield null.
                return (CurrentObject is IServo3) && ((CurrentObject as IServo3).HasServo3ValueByDccAnalogChannel);
            }
        }


        /// <summary>
        /// Speichert, ob der Servo3ValueByDccAnalogFunction-Wert verwendet wird
        /// </summary>
        public bool IsServo3ValueByDccAnalogFunction
        {
            get
            {
                if (!HasServo3ValueByDccAnalogFunction)
                    return false;
                // Only reached after the capability check, which already proved that CurrentObject
                // implements IServo3.
                return (CurrentObject as IServo3).IsServo3ValueByDccAnalogChannelEnabled;
            }
            set
            {
                // The enable flag is written only when loaded and supported. Otherwise the
                // notification below resets the view to the getter's value.
                if (IsLoaded && HasServo3ValueByDccAnalogFunction)
                {
                    (CurrentObject as IServo3).IsServo3ValueByDccAnalogChannelEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo3ValueByDccAnalogFunction));
            }
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die IsServo3ValueByDccAnalogFunction-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel IsServo3ValueByDccAnalogFunctionCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo3) ? (CurrentObject as IServo3).IsServo3ValueByDccAnalogChannelEnabledCv : null);
        }

        /// <summary>
        /// Speichert den aktuellen Servo3ValueByDccAnalogFunction-Wert
        /// </summary>
        public int Servo3ValueByDccAnalogFunction
        {
            get
            {
                if (!HasServo3ValueByDccAnalogFunction)
                    return 0;
                // Returns 0 when there is no DCC analog capability, so the bound control shows 0
                // instead of failing.
                return (CurrentObject as IServo3).Servo3ValueByDccAnalogChannel;
            }
            set
            {
                // The int is narrowed with a byte cast, which keeps only the low 8 bits in an
                // unchecked context, so for example 300 would be stored as 44 and -1 as 255.
                if (IsLoaded && HasServo3ValueByDccAnalogFunction)
                {
                    (CurrentObject as IServo3).Servo3ValueByDccAnalogChannel = (byte)value;
                }
                OnPropertyChanged(nameof(Servo3ValueByDccAnalogFunction));
            }
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo3ValueByDccAnalogFunction-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo3ValueByDccAnalogFunctionCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo3) ? (CurrentObject as IServo3).Servo3ValueByDccAnalogChannelCv : null);
        }

        /// <summary>
        /// Gibt an, ob Servo4 expandiert ist
        /// </summary>
        public bool IsServo4Expanded {
            // Expansion state is held only in this view model's field and is not written to
            // CurrentObject.
            get => isServo4Expanded;
            set => SetProperty(ref isServo4Expanded, value);
        }

        /// <summary>
        /// Gibt an, ob Servo4 angezeigt wird
        /// </summary>
        public bool IsServo4Visible {
            get
            {
                // A decoder that lacks the IServo4 interface hides the group. One that has it
                // still relies on its own HasServo4 flag.
                if (!(CurrentObject is IServo4))
                    return false;
                return (CurrentObject as IServo4).HasServo4;
            }
        }

        /// <summary>
        /// Speichert die aktuelle Servo4-PositionA
        /// </summary>
        public uint Servo4PositionA
        {
            // Falls back to 0 when there is no IServo4, so the position slider still has a value
            // to bind to.
            get => (CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4PositionA : 0u;
            set
            {
                // Both conditions must hold before writing. The uint is narrowed with a byte cast,
                // so only its low 8 bits reach the object.
                if (IsLoaded)
                    if (CurrentObject is IServo4)
                        (CurrentObject as IServo4).Servo4PositionA = (byte)value;
                OnPropertyChanged(nameof(Servo4PositionA));
            }
        }

        /// <summary>
        /// Speichert die maximale Servo4-PositionA
        /// </summary>
        public uint Servo4PositionAMaximum
        {
            // A maximum of 1 is the fallback when the object is not IServo4. This keeps a bound
            // range non-empty even without a servo 4.
            get=> (CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4PositionAMaximum : 1;
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo4PositionA-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo4PositionACv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4PositionACv : null);
        }

        /// <summary>
        /// Speichert die aktuelle Servo4-PositionB
        /// </summary>
        public uint Servo4PositionB
        {
            get => (CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4PositionB : 0u;
            set
            {
                if (IsLoaded)
                    if (CurrentObject is IServo4)
                        (CurrentObject as IServo4).Servo4PositionB = (byte)value;
                OnPropertyChanged(nameof(Servo4PositionB));
            }
        }

        /// <summary>
        /// Speichert die maximale Servo4-PositionB
        /// </summary>
        public uint Servo4PositionBMaximum
        {
            get => (CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4PositionBMaximum : 1;
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo4PositionB-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo4PositionBCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4PositionBCv : null);
        }

        /// <summary>
        /// Speichert die aktuelle Servo4-Speed
        /// </summary>
        public uint Servo4Speed
        {
            get => (CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4Speed : 0u;
            set
            {
                if (IsLoaded)
                    if (CurrentObject is IServo4)
                        (CurrentObject as IServo4).Servo4Speed = (byte)value;
                OnPropertyChanged(nameof(Servo4Speed));
            }
        }

        /// <summary>
        /// Speichert den Servo4SpeedMultiplier
        /// </summary>
        public double Servo4SpeedMultiplier
        {
            // Falls back to a multiplier of 1 when the object is not IServo4, which leaves a
            // displayed speed equal to the raw value.
            get => (CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4SpeedMultiplier : 1;
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo4Speed-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo4SpeedCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4SpeedCv : null);
        }

        /// <summary>
        /// Speichert die maximale Servo4-Speed
        /// </summary>
        public uint Servo4SpeedMaximum
        {
            // The maximum falls back to 1 when the object is not IServo4, just like the position
            // maximums.
            get => (CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4SpeedMaximum : 1;
        }

        /// <summary>
        /// Gibt an, ob es eine 4. Servoausgabe gibt
        /// </summary>
        public bool HasServo4PositionsSwapped
        {
            // Reports whether the swap option is offered at all. Servo4PositionsSwapped below
            // carries the actual swapped state.
            get => (CurrentObject is IServo4) && ((CurrentObject as IServo4).HasServo4PositionsSwapped);
        }

        /// <summary>
        /// Speichert, ob die Servo4-Positionen vertauscht sind
        /// </summary>
        public bool Servo4PositionsSwapped
        {
            get => (CurrentObject is IServo4) && ((CurrentObject as IServo4).IsServo4PositionsSwapped);
            set
            {
                // Unlike the Is…ValueBy setters, this one checks only the interface and the loaded
                // state, not HasServo4PositionsSwapped.
                if ((CurrentObject is IServo4) && IsLoaded)
                {
                    (CurrentObject as IServo4).IsServo4PositionsSwapped = value;
                }
                OnPropertyChanged(nameof(Servo4PositionsSwapped));
            }
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo4PositionsSwapped-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo4PositionsSwappedCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).IsServo4PositionsSwappedCv : null);
        }

        /// <summary>
        /// Gibt an, ob es eine 4. Servoausgabe gibt
        /// </summary>
        public bool HasServo4MappedToFunctionKey
        {
            // Only decides whether the function key selection is shown. The labels come from
            // Servo4MappedToFunctionKeySource.
            get => (CurrentObject is IServo4) && ((CurrentObject as IServo4).HasServo4MappedToFunctionKey);
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo4MappedToFunctionKey-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo4MappedToFunctionKeyCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4MappedToFunctionKeyCv : null);
        }

        /// <summary>
        /// Gibt die Quelle für die Funktionstastennamen zurück
        /// </summary>
        public string[] Servo4MappedToFunctionKeySource
        {
            get
            {
                // Makes sure the key-to-label table exists before its values are copied out.
                initServo4MappedToFunctionKeySource();
                // Labels are copied into a new array on each read. The array is empty when
                // CurrentObject is not IFunctionKeys, because the table then stays empty.
                List<string> result = new List<string>();
                foreach (KeyValuePair<IFunctionKey, string> item in servo4MappedToFunctionKeySource)
                {
                    result.Add(item.Value);
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Initialisiert die Quelle für die Funktionstastennamen
        /// </summary>
        private void initServo4MappedToFunctionKeySource()
        {
            // The table is built only while the field is null. Once built it is reused, so later
            // renames of function keys do not show up here until the field is cleared.
            if (servo4MappedToFunctionKeySource == null)
            {
                // The dictionary is assigned before the IFunctionKeys check, so an object without
                // function keys still leaves an empty table instead of null.
                servo4MappedToFunctionKeySource = new Dictionary<IFunctionKey, string>();
                if (CurrentObject is IFunctionKeys)
                {
                    foreach (IFunctionKey item in (CurrentObject as IFunctionKeys).GetFunctionKeys())
                    {
                        // Labels combine the key number and name, so a key with Number 3 and Name
                        // "Horn" gives "F3: Horn". Add throws ArgumentException if GetFunctionKeys
                        // returns the same key instance twice.
                        servo4MappedToFunctionKeySource.Add(item, string.Format("F{0:0}: {1}", item.Number, item.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Speichert den aktuellen Servo4MappedToFunctionKey-Wert
        /// </summary>
        public string Servo4MappedToFunctionKeyItem
        {
            get
            {
                // Builds the table first, then looks up the label of the currently mapped key. The
                // result is empty when no key is mapped or no number matches.
                if (CurrentObject is IServo4)
                {
                    initServo4MappedToFunctionKeySource();
                    // A null mapping means no function key is assigned, and it skips the lookup.
                    if ((CurrentObject as IServo4).Servo4MappedToFunctionKey != null)
                    {
                        foreach (KeyValuePair<IFunctionKey, string> item in servo4MappedToFunctionKeySource)
                        {
                            // Entries are compared by Number, not by reference, so a different
                            // IFunctionKey instance with the same number still finds its label.
                            if (item.Key.Number.Equals((CurrentObject as IServo4).Servo4MappedToFunctionKey.Number))
                            {
                                return item.Value;
                            }
                        }
                    }
                }
                return string.Empty;
            }
            set
            {
                // Like the other setters, the mapping is written only after loading.
                if (IsLoaded)
                {
                    if (CurrentObject is IServo4)
                    {
                        // Reverse lookup from the chosen label to the IFunctionKey instance stored
                        // in the table.
                        foreach (KeyValuePair<IFunctionKey, string> item in servo4MappedToFunctionKeySource)
                        {
                            if (item.Value.Equals(value))
                            {
                                (CurrentObject as IServo4).Servo4MappedToFunctionKey= item.Key;
                                // The first entry with an equal label wins. A label that matches
                                // nothing leaves the mapping unchanged.
                                break;
                            }
                        }
                    }
                }
                // Raised unconditionally so the view shows the stored mapping again after a
                // rejected or skipped write.
                OnPropertyChanged(nameof(Servo4MappedToFunctionKeyItem));
            }
        }

        /// <summary>
        /// Gibt an, ob es eine 4. Servoausgabe gibt
        /// </summary>
        public bool HasServo4MappedToConnector
        {
            get => (CurrentObject is IServo4) && ((CurrentObject as IServo4).HasServo4MappedToConnector);
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo4MappedToConnector-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo4MappedToConnectorCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4MappedToConnectorCv : null);
        }

        /// <summary>
        /// Gibt die Quelle für die Connectornamen zurück
        /// </summary>
        public string[] Servo4MappedToConnectorSource
        {
            get
            {
                List<string> result = new List<string>();
                // Unlike the function key list, these labels are not cached and are rebuilt on
                // every read. The result is an empty array when there is no IServo4 or no list of
                // possible connectors.
                if(CurrentObject is IServo4 && (CurrentObject as IServo4).Servo4PossibleMappedToConnector!= null)
                    foreach (var item in (CurrentObject as IServo4).Servo4PossibleMappedToConnector)
                    {
                        // Each connector value is shown through the translation key
                        // "eConnectorName." followed by the value's ToString text. The item getter
                        // and setter below build the same key, so their labels match these.
                        result.Add(Translation.GetTranslation("eConnectorName." + item.ToString()));
                    }
                
                return result.ToArray();
            }
        }

        /// <summary>
        /// Speichert den aktuellen Servo4MappedToConnector-Wert
        /// </summary>
        public string Servo4MappedToConnectorItem
        {
            get
            {
                // Uses the same translation key as the source list, so the returned text is one of
                // that list's entries when the mapped connector is among the possible ones.
                if(CurrentObject is IServo4 && (CurrentObject as IServo4).Servo4MappedToConnector!=null)
                    return Translation.GetTranslation("eConnectorName." + (CurrentObject as IServo4).Servo4MappedToConnector.ToString());
                return string.Empty;
            }
            set
            {
                if (IsLoaded)
                {
                    // Like the other setters, nothing is written when CurrentObject does not
                    // implement IServo4.
                    IServo4 servo4 = CurrentObject as IServo4;
                    // Without a list of possible connectors there is nothing to match the label
                    // against, so no write happens.
                    if (servo4 != null && servo4.Servo4PossibleMappedToConnector != null)
                    {
                        foreach (var item in servo4.Servo4PossibleMappedToConnector)
                        {
                            // Each candidate is translated again and compared to the chosen text.
                            // The first equal translation decides which connector is stored.
                            if (Translation.GetTranslation("eConnectorName." + item.ToString()).Equals(value))
                            {
                                servo4.Servo4MappedToConnector = item;
                                break;
                            }
                        }
                    }
                }
                OnPropertyChanged(nameof(Servo4MappedToConnectorItem));
            }
        }


        /// <summary>
        /// Gibt an, ob Servo4ValueBy verwendet werden kann
        /// </summary>
        public bool HasIsServo4ValueBy
        {
            // True if any one of the three value sources for servo 4 is available. This is the
            // value-source group's overall availability flag.
            get => HasServo4ValueByConnectorState || HasServo4ValueByConsumption || HasServo4ValueByDccAnalogFunction;
        }

        /// <summary>
        /// Gibt an, ob Servo4ValueBy verwendet werden kann
        /// </summary>
        public bool HasServo4ValueByConnectorState
        {
            // Guards IsServo4ValueByConnectorState below, which then casts to IServo4 without a
            // separate type check.
            get => CurrentObject is IServo4 && (CurrentObject as IServo4).HasServo4ValueByConnectorState;
        }

        /// <summary>
        /// Speichert, ob der ConnectorState-Wert verwendet wird
        /// </summary>
        public bool IsServo4ValueByConnectorState
        {
            get
            {
                // Returns false when the capability is missing, so the cast on the next line only
                // runs for an IServo4 object.
                if (!HasServo4ValueByConnectorState)
                    return false;
                return (CurrentObject as IServo4).IsServo4ValueByConnectorStateEnabled;
            }
            set
            {
                // The capability check also ensures that CurrentObject is IServo4 before the cast
                // inside.
                if (IsLoaded && HasServo4ValueByConnectorState)
                {
                    (CurrentObject as IServo4).IsServo4ValueByConnectorStateEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo4ValueByConnectorState));
            }
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die IsServo4ValueByConnectorState-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel IsServo4ValueByConnectorStateCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).IsServo4ValueByConnectorStateEnabledCv : null);
        }


        /// <summary>
        /// Gibt an, ob Servo4ValueBy verwendet werden kann
        /// </summary>
        public bool HasServo4ValueByConsumption
        {
            // Both InitServo4ValueByConsumptionSource callers check this flag first. The init
            // method casts to IServo4 without a type check of its own.
            get => (CurrentObject is IServo4) && (CurrentObject as IServo4).HasServo4ValueByRailComConsumption;
        }

        /// <summary>
        /// Speichert, ob der Servo4ValueByConsumption-Wert verwendet wird
        /// </summary>
        public bool IsServo4ValueByConsumption
        {
            get
            {
                if (!HasServo4ValueByConsumption)
                    return false;
                return (CurrentObject as IServo4).IsServo4ValueByRailComConsumptionEnabled;
            }
            set
            {
                if (IsLoaded && HasServo4ValueByConsumption)
                {
                    (CurrentObject as IServo4).IsServo4ValueByRailComConsumptionEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo4ValueByConsumption));
            }
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die IsServo4ValueByConsumption-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel IsServo4ValueByConsumptionCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).IsServo4ValueByRailComConsumptionEnabledCv : null);
        }

        /// <summary>
        /// Initialisiert das Datenquelle für die Servo4ValueByConsumption
        /// </summary>
        private void InitServo4ValueByConsumptionSource()
        {
            // The table is built only while the field is null. Later changes to connector
            // descriptions do not reach the labels until the field is cleared.
            if (servo4ValueByConsumptionSource == null)
            {
                // Connectors über Interface holen
                IConnector[] connectors = null;
                // Connector descriptions are optional. When CurrentObject is not IConnectors, each
                // label is just the translated connector name.
                if (CurrentObject is IConnectors)
                {
                    connectors = (CurrentObject as IConnectors).GetConnectors();
                }

                // Maps each consumption connector value to the label shown in the view. The item
                // getter and setter use this mapping in both directions.
                servo4ValueByConsumptionSource = new Dictionary<BrilaTor.Enums.eConnectorLogical, string>();
                // This cast relies on the caller having checked HasServo4ValueByConsumption.
                foreach (var item in (CurrentObject as IServo4).Servo4PossibleRailComConsumption)
                {
                    string strItem = Translation.GetTranslation("eConnectorName." + item.ToString());
                    // Looks for the connector whose Name equals the current item, to decide
                    // whether its description should be appended to the label.
                    if (connectors != null)
                    {
                        for (int i = 0; i < connectors.Length; i++)
                        {
                            // Only the first connector with a matching Name is considered. Both
                            // branches below leave the inner loop.
                            if (item == connectors[i].Name)
                            {
                                // An empty or null description keeps the plain translated name.
                                if (string.IsNullOrEmpty(connectors[i].Description))
                                {
                                    break;
                                }
                                // For example, a translated name "A1" and description "Front" give
                                // the label "A1: Front".
                                strItem += ": " + connectors[i].Description;
                                break;
                            }
                        }
                    }
                    // Add throws ArgumentException if Servo4PossibleRailComConsumption yields the
                    // same value twice.
                    servo4ValueByConsumptionSource.Add(item, strItem);
                }
            }
        }

        /// <summary>
        /// Gibt die Datenquelle für die Servo4ValueByConsumption zurück
        /// </summary>
        public string[] Servo4ValueByConsumptionSource
        {
            get
            {
                // Without the capability, the table is not built and an empty array is returned.
                if (HasServo4ValueByConsumption)
                {
                    InitServo4ValueByConsumptionSource();
                    // Copies the dictionary's labels into a fresh array, so callers cannot change
                    // the cached table through it.
                    return servo4ValueByConsumptionSource.Values.ToList().ToArray();
                }
                return new string[] { };
            }
        }

        /// <summary>
        /// Speichert den aktuellen Servo4ValueByConsumption-Wert
        /// </summary>
        public string Servo4ValueByConsumptionItem
        {
            get
            {
                if (HasServo4ValueByConsumption)
                {
                    InitServo4ValueByConsumptionSource();
                    try
                    {
                        // Throws KeyNotFoundException when the stored value is not among the
                        // possible consumption connectors. The catch turns that into the
                        // empty-string result.
                        return servo4ValueByConsumptionSource[(CurrentObject as IServo4).Servo4ValueByRailComConsumption];
                    }
                    catch (Exception)
                    {
                        // Nichts tun
                    }
                }
                return string.Empty;
            }
            set
            {
                // Builds the table if needed before the reverse lookup. The capability check also
                // ensures that CurrentObject is IServo4.
                if (IsLoaded && HasServo4ValueByConsumption)
                {
                    InitServo4ValueByConsumptionSource();
                    // Linear search from the chosen label back to the connector value. The first
                    // equal label wins.
                    foreach (KeyValuePair<BrilaTor.Enums.eConnectorLogical, string> item in servo4ValueByConsumptionSource)
                    {
                        if (item.Value.Equals(value))
                        {
                            (CurrentObject as IServo4).Servo4ValueByRailComConsumption = item.Key;
                            break;
                        }
                    }
                }
                // Raised even when nothing was written, so the view resynchronizes with the stored
                // value.
                OnPropertyChanged(nameof(Servo4ValueByConsumptionItem));
            }
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo4ValueByRailComConsumption-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo4ValueByConsumptionCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4ValueByRailComConsumptionCv : null);
        }


        /// <summary>
        /// Gibt an, ob es eine 4. Servoausgabe gibt
        /// </summary>
        public bool HasServo4ValueByDccAnalogFunction
        {
            // Same guard pattern as the servo 3 DCC analog properties, applied to IServo4.
            get => (CurrentObject is IServo4) && ((CurrentObject as IServo4).HasServo4ValueByDccAnalogChannel);
        }


        /// <summary>
        /// Speichert, ob der Servo4ValueByDccAnalogFunction-Wert verwendet wird
        /// </summary>
        public bool IsServo4ValueByDccAnalogFunction
        {
            get
            {
                if (!HasServo4ValueByDccAnalogFunction)
                    return false;
                return (CurrentObject as IServo4).IsServo4ValueByDccAnalogChannelEnabled;
            }
            set
            {
                // Writes only when loaded and supported. The notification below fires either way.
                if (IsLoaded && HasServo4ValueByDccAnalogFunction)
                {
                    (CurrentObject as IServo4).IsServo4ValueByDccAnalogChannelEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo4ValueByDccAnalogFunction));
            }
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die IsServo4ValueByDccAnalogFunction-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel IsServo4ValueByDccAnalogFunctionCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).IsServo4ValueByDccAnalogChannelEnabledCv : null);
        }

        /// <summary>
        /// Speichert den aktuellen Servo4ValueByDccAnalogFunction-Wert
        /// </summary>
        public int Servo4ValueByDccAnalogFunction
        {
            get
            {
                if (!HasServo4ValueByDccAnalogFunction)
                    return 0;
                // Returns the stored byte widened to int. The value is 0 when there is no DCC
                // analog capability.
                return (CurrentObject as IServo4).Servo4ValueByDccAnalogChannel;
            }
            set
            {
                // The int is narrowed with a byte cast, so values outside 0 to 255 keep only their
                // low 8 bits.
                if (IsLoaded && HasServo4ValueByDccAnalogFunction)
                {
                    (CurrentObject as IServo4).Servo4ValueByDccAnalogChannel = (byte)value;
                }
                OnPropertyChanged(nameof(Servo4ValueByDccAnalogFunction));
            }
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo4ValueByDccAnalogFunction-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo4ValueByDccAnalogFunctionCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo4) ? (CurrentObject as IServo4).Servo4ValueByDccAnalogChannelCv : null);
        }


        /// <summary>
        /// Gibt an, ob Servo5 expandiert ist
        /// </summary>
        public bool IsServo5Expanded
        {
            // View-only expansion state for the servo 5 group, stored in a field of this view
            // model.
            get => isServo5Expanded;
            set => SetProperty(ref isServo5Expanded, value);
        }

        /// <summary>
        /// Gibt an, ob Servo5 angezeigt wird
        /// </summary>
        public bool IsServo5Visible
        {
            get
            {
                // Hidden unless the object implements IServo5 and reports HasServo5.
                if (!(CurrentObject is IServo5))
                    return false;
                return (CurrentObject as IServo5).HasServo5;
            }
        }

        /// <summary>
        /// Speichert die aktuelle Servo5-PositionA
        /// </summary>
        public uint Servo5PositionA
        {
            // The position falls back to 0 when the object is not IServo5.
            get => (CurrentObject is IServo5) ? (CurrentObject as IServo5).Servo5PositionA : 0u;
            set
            {
                // Writes only when loaded and IServo5. The uint is narrowed with a byte cast.
                if (IsLoaded)
                    if (CurrentObject is IServo5)
                        (CurrentObject as IServo5).Servo5PositionA = (byte)value;
                OnPropertyChanged(nameof(Servo5PositionA));
            }
        }

        /// <summary>
        /// Speichert die maximale Servo5-PositionA
        /// </summary>
        public uint Servo5PositionAMaximum
        {
            // The maximum falls back to 1 without IServo5, matching the servo 4 fallbacks.
            get => (CurrentObject is IServo5) ? (CurrentObject as IServo5).Servo5PositionAMaximum : 1;
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo5PositionA-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo5PositionACv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo5) ? (CurrentObject as IServo5).Servo5PositionACv : null);
        }

        /// <summary>
        /// Speichert die aktuelle Servo5-PositionB
        /// </summary>
        public uint Servo5PositionB
        {
            get => (CurrentObject is IServo5) ? (CurrentObject as IServo5).Servo5PositionB : 0u;
            set
            {
                if (IsLoaded)
                    if (CurrentObject is IServo5)
                        (CurrentObject as IServo5).Servo5PositionB = (byte)value;
                OnPropertyChanged(nameof(Servo5PositionB));
            }
        }

        /// <summary>
        /// Speichert die maximale Servo5-PositionB
        /// </summary>
        public uint Servo5PositionBMaximum
        {
            get => (CurrentObject is IServo5) ? (CurrentObject as IServo5).Servo5PositionBMaximum : 1;
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo5PositionB-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo5PositionBCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo5) ? (CurrentObject as IServo5).Servo5PositionBCv : null);
        }

        /// <summary>
        /// Speichert die aktuelle Servo5-Speed
        /// </summary>
        public uint Servo5Speed
        {
            get => (CurrentObject is IServo5) ? (CurrentObject as IServo5).Servo5Speed : 0u;
            set
            {
                if (IsLoaded)
                    if (CurrentObject is IServo5)
                        (CurrentObject as IServo5).Servo5Speed = (byte)value;
                OnPropertyChanged(nameof(Servo5Speed));
            }
        }
        /// <summary>
        /// Speichert den Servo5SpeedMultiplier
        /// </summary>
        public double Servo5SpeedMultiplier
        {
            // The multiplier falls back to 1 when the object is not IServo5.
            get => (CurrentObject is IServo5) ? (CurrentObject as IServo5).Servo5SpeedMultiplier : 1;
        }

        /// <summary>
        /// Gibt eine ConfigurationVariableViewModel für die Servo5Speed-Konfigurationsvariable zurück
        /// </summary>
        public ConfigurationVariableViewModel Servo5SpeedCv
        {
            get => new ConfigurationVariableViewModel((CurrentObject is IServo5) ? (CurrentObject as IServo5).Servo5SpeedCv : null);
        }

        /// <summary>
        /// Speichert die maximale Servo5-Speed
        /// </summary>
        public uint Servo5SpeedMaximum
        {
            get => (CurrentObject is IServo5) ? (CurrentObject as IServo5).Servo5SpeedMaximum : 1;
        }
        /// <summary>
        /// Gibt an, ob es eine 5. Servoausgabe gibt
        /// </summary>
        public bool HasServo5PositionsSwapped
        {
            // Reports whether the swap option is offered. The swapped state itself is
            // Servo5PositionsSwapped below.
            get => (CurrentObject is IServo5) && ((CurrentObject as IServo5).HasServo5PositionsSwapped);
        }

        /// <summary>
        /// Speichert, ob die Servo5-Positionen vertauscht sind
        /// </summary>
        public bool Servo5PositionsSwapped
        {
            get => (CurrentObject is IServo5) && ((CurrentObject as IServo5).IsServo5PositionsSwapped);
            set
            {
                // Like the servo 4 variant, this checks the interface and the loaded state but not
                // HasServo5PositionsSwapped.
                if ((CurrentObject is IServo5) && IsLoaded)
                {
                    (CurrentObject as IServo5).IsServo5PositionsSwapped = value;
                }
                // Raised regardless of the write so the checkbox reflects the stored swap state.
                OnPropertyChanged(nameof(Servo5PositionsSwapped));
            }
        }
        
    }
}
