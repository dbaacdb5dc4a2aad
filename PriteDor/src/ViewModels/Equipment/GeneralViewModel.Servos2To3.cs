/*
 * Exposes settings for a second and third servo on the currently selected object as bindable
 * properties, reading from and writing to the IServo2 and IServo3 interfaces that CurrentObject
 * may implement. Getters check for the interface first and fall back to false, zero, one, an empty
 * string or an empty array when it is absent. Setters that change the model do so only while
 * IsLoaded is true, and then raise a change notice for their own property. Selection lists come in
 * pairs: a Source property lists display strings, and an Item property maps between the model's
 * value and one of those strings, either by translating connector enum values or through
 * dictionaries that are built on first use and kept in fields. Each setting also has a Cv property
 * that wraps its configuration variable in a fresh ConfigurationVariableViewModel.
 */
using BrilaTor.Enums;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriteDor.ViewModels.Equipment
{
    public partial class GeneralViewModel : BaseViewModel
    {
        // Servo 2
        public ConfigurationVariableViewModel Servo2MappedToFunctionKeyCv
        {
            get
            {
                // A new wrapper is created on every read. When CurrentObject is not an IServo2,
                // the wrapper is given null instead of a configuration variable, so bindings
                // always receive an object.
                if (CurrentObject is IServo2 servo2) return new ConfigurationVariableViewModel(servo2.Servo2MappedToFunctionKeyCv);
                return new ConfigurationVariableViewModel(null);
            }
        }

        public string[] Servo2MappedToFunctionKeySource
        {
            get
            {
                // Builds the cached key-to-text dictionary if needed. The array is then copied
                // from its values, so the list order is the dictionary's enumeration order.
                initServo2MappedToFunctionKeySource();

                List<string> list = new List<string>();
                foreach (var item in servo2MappedToFunctionKeySource)
                {
                    list.Add(item.Value);
                }

                return list.ToArray();
            }
        }
        void initServo2MappedToFunctionKeySource()
        {
            // The dictionary is built only while the field is null. Later calls reuse the first
            // result, even if CurrentObject changes, until something clears the field.
            if (servo2MappedToFunctionKeySource == null)
            {
                servo2MappedToFunctionKeySource = new Dictionary<IFunctionKey, string>();

                // If CurrentObject does not expose function keys, the cache is left as an empty
                // dictionary. It is not null, so later calls do not retry, and the Source list
                // stays empty.
                if (CurrentObject is IFunctionKeys)
                {
                    foreach (var item in (CurrentObject as IFunctionKeys).GetFunctionKeys())
                    {
                        // Each key's text combines its number, formatted with no decimals, and its
                        // name. A key numbered 5 and named Horn becomes "F5: Horn". Dictionary.Add
                        // throws if the same key object is returned twice.
                        servo2MappedToFunctionKeySource.Add(item, string.Format("F{0:0}: {1}", item.Number, item.Name));
                    }
                }
            }
        }
        /// <summary>
        /// Maps the servo's assigned function key to its display text. This text must equal one of
        /// the strings in Servo2MappedToFunctionKeySource for the selection to show.
        /// </summary>
        public string Servo2MappedToFunctionKeyItem
        {
            get
            {
                if (CurrentObject is IServo2 servo2)
                {
                    initServo2MappedToFunctionKeySource();

                    // With no key assigned, the loop is skipped and the getter returns an empty
                    // string.
                    if (servo2.Servo2MappedToFunctionKey != null)
                    {
                        foreach (var item in servo2MappedToFunctionKeySource)
                        {
                            // The match is by key Number, not by reference, so a key object that
                            // differs from the cached one but has the same number still finds its
                            // text. The first cached key with that number wins.
                            if (item.Key.Number.Equals(servo2.Servo2MappedToFunctionKey.Number))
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
                // While IsLoaded is false, the incoming value is ignored and the model is left
                // unchanged.
                if (IsLoaded)
                {
                    if (CurrentObject is IServo2 servo2)
                    {
                        foreach (var item in servo2MappedToFunctionKeySource)
                        {
                            // The selected text is mapped back to its key by exact string
                            // comparison. If two keys produce the same text, the first one
                            // enumerated is used. Text that matches nothing leaves the mapping
                            // unchanged.
                            if (item.Value.Equals(value))
                            {
                                servo2.Servo2MappedToFunctionKey = item.Key;
                                break;
                            }
                        }
                    }
                }

                // The notice is raised even when nothing was written. The binding then re-reads
                // the getter and shows the model's actual value.
                OnPropertyChanged(nameof(Servo2MappedToFunctionKeyItem));
            }
        }

        // Mapped to Connector
        public bool HasServo2MappedToConnector
        {
            get
            {
                // The check comes first because the cast on the next line yields null for other
                // types.
                if (!(CurrentObject is IServo2)) return false;

                return (CurrentObject as IServo2).HasServo2MappedToConnector;
            }
        }

        public ConfigurationVariableViewModel Servo2MappedToConnectorCv
        {
            get
            {
                // As with the function-key variable, a wrapper around null is returned when the
                // interface is missing.
                if (CurrentObject is IServo2 servo2) return new ConfigurationVariableViewModel(servo2.Servo2MappedToConnectorCv);
                return new ConfigurationVariableViewModel(null);
            }
        }

        public string[] Servo2MappedToConnectorSource
        {
            get
            {
                List<string> list = new List<string>();

                // The possible-connector list may be null. In that case, and when the object is
                // not an IServo2, the result is an empty array.
                if (CurrentObject is IServo2 servo2 && servo2.Servo2PossibleMappedToConnector != null)
                {
                    foreach (var item in servo2.Servo2PossibleMappedToConnector)
                    {
                        // Each option is looked up as a translation key made of the eConnectorName
                        // type name, a dot and the value's ToString(). A value printing as A looks
                        // up "eConnectorName.A".
                        list.Add(Translation.GetTranslation(string.Format("{0}.{1}", typeof(eConnectorName).Name, item.ToString()), false));
                    }
                }

                return list.ToArray();
            }
        }
        public string Servo2MappedToConnectorItem
        {
            get
            {
                // Uses the same key format as the Source list, so the displayed text equals one of
                // its entries.
                if (CurrentObject is IServo2 servo2 && servo2.Servo2MappedToConnector != null)
                {
                    return Translation.GetTranslation(string.Format("{0}.{1}", typeof(eConnectorName).Name, servo2.Servo2MappedToConnector.ToString()), false);
                }

                return string.Empty;
            }

            set
            {
                if (IsLoaded)
                {
                    IServo2 servo2 = CurrentObject as IServo2;
                    if (servo2 != null && servo2.Servo2PossibleMappedToConnector != null)
                    {
                        foreach (var item in servo2.Servo2PossibleMappedToConnector)
                        {
                            // The model value is found by translating each possible connector
                            // again and comparing the result with the selected text. This lookup
                            // only works if the translations of different connectors are distinct.
                            // Otherwise the first match is taken.
                            if (Translation.GetTranslation(string.Format("{0}.{1}", typeof(eConnectorName).Name, item.ToString()), false).Equals(value))
                            {
                                servo2.Servo2MappedToConnector = item;
                                break;
                            }
                        }
                    }
                }

                // Raised unconditionally, so a rejected or unmatched selection snaps back to the
                // model's value.
                OnPropertyChanged(nameof(Servo2MappedToConnectorItem));
            }
        }

        // Servo Value By Consumption or Connector State
        public bool HasIsServo2ValueBy
        {
            get
            {
                // True if any of the three value sources is supported. An object that is not an
                // IServo2 yields false from all three.
                return (HasServo2ValueByConnectorState || HasServo2ValueByConsumption || HasServo2ValueByDccAnalogFunction);
            }
        }

        public bool HasServo2ValueByConnectorState
        {
            get
            {
                if (!(CurrentObject is IServo2)) return false;

                return (CurrentObject as IServo2).HasServo2ValueByConnectorState;
            }
        }

        /// <summary>
        /// The checkbox state is read from the model only when the feature is supported. Otherwise
        /// it reads as false.
        /// </summary>
        public bool IsServo2ValueByConnectorState
        {
            get
            {
                if (!HasServo2ValueByConnectorState) return false;

                return (CurrentObject as IServo2).IsServo2ValueByConnectorStateEnabled;
            }
            set
            {
                // Writes only when the view is loaded and the object supports connector-state
                // control. The cast is then known to succeed, because
                // HasServo2ValueByConnectorState already tested for IServo2.
                if (IsLoaded && HasServo2ValueByConnectorState)
                {
                    (CurrentObject as IServo2).IsServo2ValueByConnectorStateEnabled = value;
                }

                OnPropertyChanged(nameof(IsServo2ValueByConnectorState));
            }
        }
        public ConfigurationVariableViewModel IsServo2ValueByConnectorStateCv
        {
            get
            {
                // The conditional passes null to the wrapper when CurrentObject is not an IServo2.
                return new ConfigurationVariableViewModel(CurrentObject is IServo2 servo2 ? servo2.IsServo2ValueByConnectorStateEnabledCv : null);
            }
        }

        public bool HasServo2ValueByConsumption
        {
            get
            {
                if (!(CurrentObject is IServo2)) return false;

                // The view-model name says Consumption, while the model property it reads carries
                // RailComConsumption in its name.
                return (CurrentObject as IServo2).HasServo2ValueByRailComConsumption;
            }
        }

        public bool IsServo2ValueByConsumption
        {
            get
            {
                if (!HasServo2ValueByConsumption) return false;

                return (CurrentObject as IServo2).IsServo2ValueByRailComConsumptionEnabled;
            }
            set
            {
                if (IsLoaded && HasServo2ValueByConsumption)
                {
                    (CurrentObject as IServo2).IsServo2ValueByRailComConsumptionEnabled = value;
                }

                OnPropertyChanged(nameof(IsServo2ValueByConsumption));
            }
        }
        public ConfigurationVariableViewModel IsServo2ValueByConsumptionCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IServo2 servo2 ? servo2.IsServo2ValueByRailComConsumptionEnabledCv : null);
            }
        }


        /// <summary>
        /// Builds, once, a map from each possible consumption connector to its display text.
        /// </summary>
        void InitServo2ValueByConsumptionSource()
        {
            if (servo2ValueByConsumptionSource == null)
            {
                IConnector[] connectors = null;
                // Connector descriptions are optional. Without IConnectors, the texts are the
                // plain translations.
                if (CurrentObject is IConnectors) connectors = (CurrentObject as IConnectors).GetConnectors();

                servo2ValueByConsumptionSource = new Dictionary<eConnectorLogical, string>();
                // Casts without checking. Every caller first confirms HasServo2ValueByConsumption,
                // which guarantees IServo2.
                foreach (var item in (CurrentObject as IServo2).Servo2PossibleRailComConsumption)
                {
                    // The translation key uses the eConnectorName type name even though the items
                    // are eConnectorLogical values. Only ToString() of the item is taken.
                    string stringValue = Translation.GetTranslation(string.Format("{0}.{1}", typeof(eConnectorName).Name, item.ToString()), false);

                    if (connectors != null)
                    {
                        for (int i = 0; i < connectors.Length; i++)
                        {
                            // Finds the first connector whose Name equals this logical value.
                            if (item == connectors[i].Name)
                            {
                                // A non-empty description is appended after a colon. A translation
                                // "Output 1" with description "Lamp" becomes "Output 1: Lamp". An
                                // empty or null description leaves the text as is.
                                if (!string.IsNullOrEmpty(connectors[i].Description))
                                    stringValue += (": " + connectors[i].Description);
                                break;
                            }
                        }
                    }

                    // A value listed twice in Servo2PossibleRailComConsumption would make Add
                    // throw.
                    servo2ValueByConsumptionSource.Add(item, stringValue);
                }
            }
        }
        /// <summary>
        /// Lists the display texts for the consumption choices, or an empty array when the feature
        /// is not supported. In that case the cache is not built.
        /// </summary>
        public string[] Servo2ValueByConsumptionSource
        {
            get
            {
                if (HasServo2ValueByConsumption)
                {
                    InitServo2ValueByConsumptionSource();
                    // The values are returned in the dictionary's enumeration order.
                    // Servo2ValueByConsumptionItem relies on these exact strings to match.
                    return servo2ValueByConsumptionSource.Values.ToList().ToArray();
                }

                return new string[0];
            }
        }

        public string Servo2ValueByConsumptionItem
        {
            get
            {
                if (HasServo2ValueByConsumption)
                {
                    InitServo2ValueByConsumptionSource();

                    // A current value missing from the possible list makes the indexer throw. The
                    // exception is swallowed, so the getter falls through to an empty string.
                    try
                    {
                        return servo2ValueByConsumptionSource[(CurrentObject as IServo2).Servo2ValueByRailComConsumption];
                    }
                    catch (Exception)
                    {

                    }
                }

                return string.Empty;
            }

            set
            {
                // Only writes when loaded and supported. That check also guarantees that the cast
                // below is valid.
                if (IsLoaded && HasServo2ValueByConsumption)
                {
                    // Ensures the cache exists before it is searched. Without it, the first write
                    // could meet a null dictionary.
                    InitServo2ValueByConsumptionSource();

                    foreach (var item in servo2ValueByConsumptionSource)
                    {
                        // Text is mapped back to its logical connector by exact comparison. The
                        // first entry wins if two connectors share the same text.
                        if (item.Value.Equals(value))
                        {
                            (CurrentObject as IServo2).Servo2ValueByRailComConsumption = item.Key;
                            break;
                        }
                    }
                }

                // Notifies even if no entry matched, so the view re-reads the model value.
                OnPropertyChanged(nameof(Servo2ValueByConsumptionItem));
            }
        }
        public ConfigurationVariableViewModel Servo2ValueByConsumptionCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IServo2 servo2 ? servo2.Servo2ValueByRailComConsumptionCv : null);
            }
        }

        public bool HasServo2ValueByDccAnalogFunction
        {
            get
            {
                if (!(CurrentObject is IServo2)) return false;

                // The view model says DccAnalogFunction, while the model property says
                // DccAnalogChannel.
                return (CurrentObject as IServo2).HasServo2ValueByDccAnalogChannel;
            }
        }

        public bool IsServo2ValueByDccAnalogFunction
        {
            get
            {
                if (!HasServo2ValueByDccAnalogFunction) return false;

                return (CurrentObject as IServo2).IsServo2ValueByDccAnalogChannelEnabled;
            }
            set
            {
                if (IsLoaded && HasServo2ValueByDccAnalogFunction)
                {
                    (CurrentObject as IServo2).IsServo2ValueByDccAnalogChannelEnabled = value;
                }

                OnPropertyChanged(nameof(IsServo2ValueByDccAnalogFunction));
            }
        }
        public ConfigurationVariableViewModel IsServo2ValueByDccAnalogFunctionCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IServo2 servo2 ? servo2.IsServo2ValueByDccAnalogChannelEnabledCv : null);
            }
        }


        /// <summary>
        /// The property is exposed as int, while the model stores a byte.
        /// </summary>
        public int Servo2ValueByDccAnalogFunction
        {
            get
            {
                // Returns 0 when unsupported. That is the same value a real channel 0 would show.
                if (!HasServo2ValueByDccAnalogFunction) return 0;

                return (CurrentObject as IServo2).Servo2ValueByDccAnalogChannel;
            }
            set
            {
                // The int is cast to byte, which in an unchecked context keeps only the low eight
                // bits. So 300 is stored as 44, and -1 as 255.
                if (IsLoaded && HasServo2ValueByDccAnalogFunction)
                {
                    (CurrentObject as IServo2).Servo2ValueByDccAnalogChannel = (byte)value;
                }

                OnPropertyChanged(nameof(Servo2ValueByDccAnalogFunction));
            }
        }
        public ConfigurationVariableViewModel Servo2ValueByDccAnalogFunctionCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IServo2 servo2 ? servo2.Servo2ValueByDccAnalogChannelCv : null);
            }
        }


        // Servo 3
        public bool IsServo3Expanded
        {
            // Expansion state lives only in the isServo3Expanded field of this view model. It is
            // never written to the model.
            get => isServo3Expanded;
            set => SetProperty(ref isServo3Expanded, value);
        }

        /// <summary>
        /// True only when the object implements IServo3 and reports that it has this servo.
        /// </summary>
        public bool IsServo3Visible
        {
            get
            {
                if (!(CurrentObject is IServo3)) return false;

                return (CurrentObject as IServo3).HasServo3;
            }
        }
        /// <summary>
        /// Reads 0 when CurrentObject is not an IServo3.
        /// </summary>
        public uint Servo3PositionA
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return servo3.Servo3PositionA;
                return 0;
            }

            set
            {
                if (IsLoaded)
                {
                    // The uint from the view is cast to byte, so values above 255 wrap. For
                    // example, 256 is stored as 0. Range limits come from Servo3PositionAMaximum,
                    // not from this setter.
                    if (CurrentObject is IServo3 servo3) servo3.Servo3PositionA = (byte)value;
                }

                OnPropertyChanged(nameof(Servo3PositionA));
            }
        }
        public uint Servo3PositionAMaximum
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return servo3.Servo3PositionAMaximum;
                // Falls back to 1 rather than 0 when there is no IServo3. The same fallback is
                // used for the B position and speed maxima.
                return 1;
            }
        }
        public ConfigurationVariableViewModel Servo3PositionACv
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return new ConfigurationVariableViewModel(servo3.Servo3PositionACv);
                return new ConfigurationVariableViewModel(null);
            }
        }

        public uint Servo3PositionB
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return servo3.Servo3PositionB;
                return 0;
            }

            set
            {
                if (IsLoaded)
                {
                    // Same byte cast and IsLoaded guard as position A.
                    if (CurrentObject is IServo3 servo3) servo3.Servo3PositionB = (byte)value;
                }

                OnPropertyChanged(nameof(Servo3PositionB));
            }
        }
        public uint Servo3PositionBMaximum
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return servo3.Servo3PositionBMaximum;
                return 1;
            }
        }
        public ConfigurationVariableViewModel Servo3PositionBCv
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return new ConfigurationVariableViewModel(servo3.Servo3PositionBCv);
                return new ConfigurationVariableViewModel(null);
            }
        }

        public uint Servo3Speed
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return servo3.Servo3Speed;
                return 0;
            }

            set
            {
                if (IsLoaded)
                {
                    // Speed is also stored as a byte, with the same wrap above 255.
                    if (CurrentObject is IServo3 servo3) servo3.Servo3Speed = (byte)value;
                }

                OnPropertyChanged(nameof(Servo3Speed));
            }
        }
        public double Servo3SpeedMultiplier
        {
            get
            {
                // A factor of 1 is returned when no IServo3 is present, so that when multiplied it
                // leaves a speed unchanged.
                if (!(CurrentObject is IServo3)) return 1;

                return (CurrentObject as IServo3).Servo3SpeedMultiplier;
            }
        }
        public ConfigurationVariableViewModel Servo3SpeedCv
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return new ConfigurationVariableViewModel(servo3.Servo3SpeedCv);
                return new ConfigurationVariableViewModel(null);
            }
        }
        public uint Servo3SpeedMaximum
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return servo3.Servo3SpeedMaximum;
                return 1;
            }
        }

        // Swap Servo Positions
        public bool HasServo3PositionsSwapped
        {
            get
            {
                // Tells whether the object supports swapping the two positions. The actual state
                // is in Servo3PositionsSwapped.
                if (CurrentObject is IServo3 servo3) return servo3.HasServo3PositionsSwapped;
                return false;
            }
        }
        public bool Servo3PositionsSwapped
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return servo3.IsServo3PositionsSwapped;
                return false;
            }
            set
            {
                // The interface is tested before IsLoaded, unlike the other setters. The effect is
                // the same: the model is written only for a loaded IServo3.
                if (CurrentObject is IServo3 servo3)
                {
                    if (IsLoaded) servo3.IsServo3PositionsSwapped = value;
                }

                OnPropertyChanged(nameof(Servo3PositionsSwapped));
            }
        }
        public ConfigurationVariableViewModel Servo3PositionsSwappedCv
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return new ConfigurationVariableViewModel(servo3.IsServo3PositionsSwappedCv);
                return new ConfigurationVariableViewModel(null);
            }
        }


        // Mapped to Function Key
        public bool HasServo3MappedToFunctionKey
        {
            get
            {
                if (!(CurrentObject is IServo3)) return false;

                // Unlike servo 2 here, servo 3 has its own support flag for function-key mapping.
                return (CurrentObject as IServo3).HasServo3MappedToFunctionKey;
            }
        }

        public ConfigurationVariableViewModel Servo3MappedToFunctionKeyCv
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return new ConfigurationVariableViewModel(servo3.Servo3MappedToFunctionKeyCv);
                return new ConfigurationVariableViewModel(null);
            }
        }

        public string[] Servo3MappedToFunctionKeySource
        {
            get
            {
                // Uses a separate cache from servo 2, although it is built from the same function
                // keys, so each list is built once independently.
                initServo3MappedToFunctionKeySource();

                List<string> list = new List<string>();
                foreach (var item in servo3MappedToFunctionKeySource)
                {
                    list.Add(item.Value);
                }

                return list.ToArray();
            }
        }
        /// <summary>
        /// Same build-once rule as the servo 2 version. It does not check for IServo3, only for
        /// IFunctionKeys.
        /// </summary>
        void initServo3MappedToFunctionKeySource()
        {
            if (servo3MappedToFunctionKeySource == null)
            {
                servo3MappedToFunctionKeySource = new Dictionary<IFunctionKey, string>();

                if (CurrentObject is IFunctionKeys)
                {
                    foreach (var item in (CurrentObject as IFunctionKeys).GetFunctionKeys())
                    {
                        // Produces the same "F<number>: <name>" text as servo 2, so identical keys
                        // appear with identical text in both lists.
                        servo3MappedToFunctionKeySource.Add(item, string.Format("F{0:0}: {1}", item.Number, item.Name));
                    }
                }
            }
        }
        public string Servo3MappedToFunctionKeyItem
        {
            get
            {
                if (CurrentObject is IServo3 servo3)
                {
                    initServo3MappedToFunctionKeySource();

                    if (servo3.Servo3MappedToFunctionKey != null)
                    {
                        foreach (var item in servo3MappedToFunctionKeySource)
                        {
                            // Matches by key Number, so the shown item follows the model even when
                            // the key objects differ.
                            if (item.Key.Number.Equals(servo3.Servo3MappedToFunctionKey.Number))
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
                if (IsLoaded)
                {
                    if (CurrentObject is IServo3 servo3)
                    {
                        // Maps the chosen text back to a key by exact comparison, taking the first
                        // match.
                        foreach (var item in servo3MappedToFunctionKeySource)
                        {
                            if (item.Value.Equals(value))
                            {
                                servo3.Servo3MappedToFunctionKey = item.Key;
                                break;
                            }
                        }
                    }
                }

                // Always notifies, so an ignored write shows the model's current mapping again.
                OnPropertyChanged(nameof(Servo3MappedToFunctionKeyItem));
            }
        }


        // Mapped to Connector
        public bool HasServo3MappedToConnector
        {
            get
            {
                if (!(CurrentObject is IServo3)) return false;

                return (CurrentObject as IServo3).HasServo3MappedToConnector;
            }
        }

        public ConfigurationVariableViewModel Servo3MappedToConnectorCv
        {
            get
            {
                if (CurrentObject is IServo3 servo3) return new ConfigurationVariableViewModel(servo3.Servo3MappedToConnectorCv);
                return new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Built fresh on every read and not cached, from the servo 3 possible-connector list. It
        /// is empty when that list is null.
        /// </summary>
        public string[] Servo3MappedToConnectorSource
        {
            get
            {
                List<string> list = new List<string>();

                if (CurrentObject is IServo3 servo3 && servo3.Servo3PossibleMappedToConnector != null)
                {
                    foreach (var item in servo3.Servo3PossibleMappedToConnector)
                    {
                        list.Add(Translation.GetTranslation(string.Format("{0}.{1}", typeof(eConnectorName).Name, item.ToString()), false));
                    }
                }

                return list.ToArray();
            }
        }
        public string Servo3MappedToConnectorItem
        {
            get
            {
                if (CurrentObject is IServo3 servo3 && servo3.Servo3MappedToConnector != null)
                {
                    // The key format matches Servo3MappedToConnectorSource, so the returned text
                    // selects the matching entry.
                    return Translation.GetTranslation(string.Format("{0}.{1}", typeof(eConnectorName).Name, servo3.Servo3MappedToConnector.ToString()), false);
                }

                return string.Empty;
            }

            set
            {
                if (IsLoaded)
                {
                    IServo3 servo3 = CurrentObject as IServo3;
                    if (servo3 != null && servo3.Servo3PossibleMappedToConnector != null)
                    {
                        foreach (var item in servo3.Servo3PossibleMappedToConnector)
                        {
                            // Each possible connector is translated again and compared with the
                            // chosen text. The first equal translation decides the stored
                            // connector.
                            if (Translation.GetTranslation(string.Format("{0}.{1}", typeof(eConnectorName).Name, item.ToString()), false).Equals(value))
                            {
                                servo3.Servo3MappedToConnector = item;
                                break;
                            }
                        }
                    }
                }

                OnPropertyChanged(nameof(Servo3MappedToConnectorItem));
            }
        }



        // Servo Value By Consumption or Connector State
        public bool HasIsServo3ValueBy
        {
            get
            {
                // True if any one of the three servo 3 value sources is supported.
                return (HasServo3ValueByConnectorState || HasServo3ValueByConsumption || HasServo3ValueByDccAnalogFunction);
            }
        }

        public bool HasServo3ValueByConnectorState
        {
            get
            {
                if (!(CurrentObject is IServo3)) return false;

                return (CurrentObject as IServo3).HasServo3ValueByConnectorState;
            }
        }

        public bool IsServo3ValueByConnectorState
        {
            get
            {
                if (!HasServo3ValueByConnectorState) return false;

                return (CurrentObject as IServo3).IsServo3ValueByConnectorStateEnabled;
            }
            set
            {
                // The IsLoaded and support checks come before the cast. Support implies IServo3,
                // so the cast cannot yield null here.
                if (IsLoaded && HasServo3ValueByConnectorState)
                {
                    (CurrentObject as IServo3).IsServo3ValueByConnectorStateEnabled = value;
                }

                OnPropertyChanged(nameof(IsServo3ValueByConnectorState));
            }
        }
        public ConfigurationVariableViewModel IsServo3ValueByConnectorStateCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IServo3 servo3 ? servo3.IsServo3ValueByConnectorStateEnabledCv : null);
            }
        }

        public bool HasServo3ValueByConsumption
        {
            get
            {
                if (!(CurrentObject is IServo3)) return false;

                // Support is reported by the model's RailCom consumption flag.
                return (CurrentObject as IServo3).HasServo3ValueByRailComConsumption;
            }
        }

        public bool IsServo3ValueByConsumption
        {
            get
            {
                if (!HasServo3ValueByConsumption) return false;

                return (CurrentObject as IServo3).IsServo3ValueByRailComConsumptionEnabled;
            }
            set
            {
                if (IsLoaded && HasServo3ValueByConsumption)
                {
                    (CurrentObject as IServo3).IsServo3ValueByRailComConsumptionEnabled = value;
                }

                OnPropertyChanged(nameof(IsServo3ValueByConsumption));
            }
        }
        public ConfigurationVariableViewModel IsServo3ValueByConsumptionCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IServo3 servo3 ? servo3.IsServo3ValueByRailComConsumptionEnabledCv : null);
            }
        }


        /// <summary>
        /// Servo 3 counterpart of the consumption map, cached in its own field and built only while
        /// that field is null.
        /// </summary>
        void InitServo3ValueByConsumptionSource()
        {
            if (servo3ValueByConsumptionSource == null)
            {
                IConnector[] connectors = null;
                if (CurrentObject is IConnectors) connectors = (CurrentObject as IConnectors).GetConnectors();

                servo3ValueByConsumptionSource = new Dictionary<eConnectorLogical, string>();
                // Relies on callers having checked HasServo3ValueByConsumption. On any other
                // object, the cast gives null and the member access would fail.
                foreach (var item in (CurrentObject as IServo3).Servo3PossibleRailComConsumption)
                {
                    // The key is formed as "eConnectorName.<value>" from the logical value's
                    // ToString(), as in the servo 2 map.
                    string stringValue = Translation.GetTranslation(string.Format("{0}.{1}", typeof(eConnectorName).Name, item.ToString()), false);

                    if (connectors != null)
                    {
                        for (int i = 0; i < connectors.Length; i++)
                        {
                            if (item == connectors[i].Name)
                            {
                                // Appends ": " and the description only when it is non-empty. The
                                // loop stops at the first connector with a matching name.
                                if (!string.IsNullOrEmpty(connectors[i].Description))
                                    stringValue += (": " + connectors[i].Description);
                                break;
                            }
                        }
                    }

                    servo3ValueByConsumptionSource.Add(item, stringValue);
                }
            }
        }
        public string[] Servo3ValueByConsumptionSource
        {
            get
            {
                // Building the cache is skipped entirely when consumption control is unsupported.
                if (HasServo3ValueByConsumption)
                {
                    InitServo3ValueByConsumptionSource();
                    // The values are copied into a new array on every read, so callers cannot
                    // alter the cached dictionary through it.
                    return servo3ValueByConsumptionSource.Values.ToList().ToArray();
                }

                // An empty array, not null, keeps list bindings valid when the feature is absent.
                return new string[0];
            }
        }
    }
}
