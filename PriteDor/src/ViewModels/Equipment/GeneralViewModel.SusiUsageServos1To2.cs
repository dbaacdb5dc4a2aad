/*
 * Exposes the SUSI alternative-usage options and the settings of two servos of the selected
 * equipment as bindable properties. Each access casts CurrentObject to IConnectors, IServo1,
 * IServo2 or IFunctionKeys. When CurrentObject lacks that interface, getters return a fallback
 * (false, 0, 1, an empty string or array, or a ConfigurationVariableViewModel wrapping null), so
 * bindings work for any equipment. Setters write to the equipment only while IsLoaded is true and
 * then raise OnPropertyChanged anyway, so the view re-reads the model value even when nothing was
 * written. Function-key and RailCom consumption choices are built once into cached dictionaries
 * mapping model keys to display labels, and the matching Item properties translate between label
 * and key; connector choices are translated afresh on every call.
 */
using System;
using System.Collections.Generic;
using PriteDor.Interfaces.Project;
using System.Linq;
using PriteDor.Interfaces.Project.Effects;
using BrilaTor.Enums;

namespace PriteDor.ViewModels.Equipment
{
	/// <summary>
	/// The View Model for the General View
	/// </summary>
	public partial class GeneralViewModel : BaseViewModel
	{
        /// <summary>
        /// Gets whether SusiAlternativeUsageA3_A4 is visible.
        /// </summary>
        public bool HasSusiAlternativeUsageA3_A4
        {
            get
            {
                // Equipment without connectors never shows this option; for the rest, the
                // equipment itself decides whether its SUSI connectors can serve as logic outputs.
                if (!(CurrentObject is IConnectors))
                    return false;

                return (CurrentObject as IConnectors).CanUseSusiConnectorsAsLogicOutputs;
            }
        }
        /// <summary>
        /// Gets or sets whether SusiAlternativeUsageA3_A4 is selected.
        /// </summary>
        public bool IsSusiAlternativeUsageA3_A4
		{
			get
			{
				IConnectors equipment = CurrentObject as IConnectors;
				// Reads as selected only while the SUSI alternative-usage section is expanded, so
				// a collapsed section shows no option chosen even when the equipment has logic
				// outputs enabled.
				return equipment != null && IsSusiAlternativeUsageExpanded && equipment.UseSusiConnectorsAsLogicOutputs;
			}
			set
			{
				// Nothing is written before the view model is loaded, so values pushed by bindings
				// during setup do not reach the equipment.
				if (IsLoaded)
				{
					// Only selecting the option writes to the equipment. A false value, as a
					// radio-style binding sends when another option is picked, leaves the model
					// unchanged here.
					if (value == true)
					{
						IConnectors equipment = CurrentObject as IConnectors;
						if (equipment != null)
							equipment.UseSusiConnectorsAsLogicOutputs = true;
					}
				}

				// All four alternative-usage options are re-read by the view, because setting one
				// flag on the equipment may change what the others report. This runs even when
				// nothing was written.
				OnPropertyChanged(nameof(IsSusiAlternativeUsageSusi));
				OnPropertyChanged(nameof(IsSusiAlternativeUsageServo));
				OnPropertyChanged(nameof(IsSusiAlternativeUsageA3_A4));
				OnPropertyChanged(nameof(IsSusiAlternativeUsageInput));
			}
		}


        /// <summary>
        /// Gets the ConfigurationVariableViewModel on Susi Alternative Usage A3_A4.
        /// </summary>
        public ConfigurationVariableViewModel SusiAlternativeUsageA3_A4Cv
		{
			get
			{
				// A new wrapper is built on every read; for equipment without connectors it wraps
				// null.
				if (CurrentObject is IConnectors)
				{
					IConnectors equipment = CurrentObject as IConnectors;
					return new ConfigurationVariableViewModel(equipment.UseSusiConnectorsAsLogicOutputsCv);
				}
				else
					return new ConfigurationVariableViewModel(null);
			}
		}

        
        /// <summary>
        /// Gets whether SusiAlternativeUsageInput is visible.
        /// </summary>
        public bool HasSusiAlternativeUsageInput
        {
            get
            {
                // Always false, so the logic-input option is hidden for every equipment, whatever
                // IsSusiAlternativeUsageInput reports.
                return false;
            }
        }
        
        /// <summary>
        /// Gets or sets whether SusiAlternativeUsageInput is selected.
        /// </summary>
        public bool IsSusiAlternativeUsageInput
        {
            get
            {
                IConnectors equipment = CurrentObject as IConnectors;
                // Like the A3_A4 option, this reads as selected only while the alternative-usage
                // section is expanded.
                return equipment != null && IsSusiAlternativeUsageExpanded && equipment.UseSusiConnectorsAsLogicInputs;
            }
            set
            {
                if (IsLoaded)
                {
                    // As with A3_A4, only true is written; false is ignored and only triggers the
                    // refresh below.
                    if (value == true)
                    {
                        IConnectors equipment = CurrentObject as IConnectors;
                        if (equipment != null)
                            equipment.UseSusiConnectorsAsLogicInputs = true;
                    }
                }

                OnPropertyChanged(nameof(IsSusiAlternativeUsageSusi));
                OnPropertyChanged(nameof(IsSusiAlternativeUsageServo));
                OnPropertyChanged(nameof(IsSusiAlternativeUsageA3_A4));
                OnPropertyChanged(nameof(IsSusiAlternativeUsageInput));
            }
        }


        /// <summary>
        /// Gets the ConfigurationVariableViewModel on Susi Alternative Usage Input.
        /// </summary>
        public ConfigurationVariableViewModel SusiAlternativeUsageInputCv
        {
            get
            {
                if (CurrentObject is IConnectors)
                {
                    IConnectors equipment = CurrentObject as IConnectors;
                    return new ConfigurationVariableViewModel(equipment.SusiConnectorsAsLogicInputsCv);
                }
                else
                    return new ConfigurationVariableViewModel(null);
            }
        }


        /// <summary>
        /// Gets or sets whether Servo1 is expanded.
        /// </summary>
        public bool IsServo1Expanded
        {
            get
            {
                // View-only state kept in isServo1Expanded; it is never stored on the equipment.
                return isServo1Expanded;
            }
            set
            {
                SetProperty(ref isServo1Expanded, value);
            }
        }


        /// <summary>
        /// Gets whether Servo1 is visible.
        /// </summary>
        public bool IsServo1Visible
        {
            get
            {
                // Servo 1 is shown only for equipment that implements IServo1 and reports
                // HasServo1.
                if (!(CurrentObject is IServo1))
                    return false;

                return (CurrentObject as IServo1).HasServo1;
            }
        }


        /// <summary>
        /// Gets or sets the Servo1 Position A.
        /// </summary>
        public uint Servo1PositionA
        {
            get
            {
                // Falls back to 0 for equipment without IServo1.
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                    return equipment.Servo1PositionA;
                else
                    return 0;
            }
            set
            {
                // The write happens only after loading. The cast to byte keeps only the low eight
                // bits in an unchecked context, so 300 would be stored as 44.
                if (IsLoaded)
                {
                    IServo1 equipment = CurrentObject as IServo1;
                    if (equipment != null)
                        equipment.Servo1PositionA = (byte)value;

                }
                // Raised even when nothing was written, so the binding shows the equipment's
                // actual value again, or 0 without servo 1.
                OnPropertyChanged(nameof(Servo1PositionA));
            }
        }

        /// <summary>
        /// Gets the maximum value for Servo1PositionA.
        /// </summary>
        public uint Servo1PositionAMaximum
        {
            get
            {
                // Falls back to 1, not 0, when there is no servo 1.
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                    return equipment.Servo1PositionAMaximum;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Gets the ConfigurationVariableViewModel on Servo1PositionA.
        /// </summary>
        public ConfigurationVariableViewModel Servo1PositionACv
        {
            get
            {
                // Wraps the equipment's configuration variable for position A, or null without
                // servo 1. A new instance is built on each read, so callers do not share state
                // through it.
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                {
                    return new ConfigurationVariableViewModel(equipment.Servo1PositionACv);
                }
                else
                    return new ConfigurationVariableViewModel(null);
            }
        }


        /// <summary>
        /// Gets or sets the Servo1 Position B.
        /// </summary>
        public uint Servo1PositionB
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                    return equipment.Servo1PositionB;
                else
                    return 0;
            }
            set
            {
                // Same rules as position A: written only after loading and truncated to a byte.
                if (IsLoaded)
                {
                    IServo1 equipment = CurrentObject as IServo1;
                    if (equipment != null)
                        equipment.Servo1PositionB = (byte)value;

                }
                OnPropertyChanged(nameof(Servo1PositionB));
            }
        }

        /// <summary>
        /// Gets the maximum value for Servo1PositionB.
        /// </summary>
        public uint Servo1PositionBMaximum
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                // Falls back to 1 without servo 1, like the position A maximum.
                if (equipment != null)
                    return equipment.Servo1PositionBMaximum;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Gets the ConfigurationVariableViewModel on Servo1PositionB.
        /// </summary>
        public ConfigurationVariableViewModel Servo1PositionBCv
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                {
                    return new ConfigurationVariableViewModel(equipment.Servo1PositionBCv);
                }
                else
                    return new ConfigurationVariableViewModel(null);
            }
        }


        /// <summary>
        /// Gets or sets the Servo1 Speed.
        /// </summary>
        public uint Servo1Speed
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                    return equipment.Servo1Speed;
                else
                    return 0;
            }
            set
            {
                if (IsLoaded)
                {
                    // Speed goes through the same byte cast as the positions, so only values 0 to
                    // 255 are stored unchanged.
                    IServo1 equipment = CurrentObject as IServo1;
                    if (equipment != null)
                        equipment.Servo1Speed = (byte)value;
                }
                OnPropertyChanged(nameof(Servo1Speed));
            }
        }
        /// <summary>
        /// Gets the current Servo 1 speed multiplier value.
        /// </summary>
        public double Servo1SpeedMultiplier
        {
            get
            {
                // Without IServo1 the multiplier is 1, a neutral factor.
                if (!(CurrentObject is IServo1))
                    return 1;

                return (CurrentObject as IServo1).Servo1SpeedMultiplier;
            }
        }

        /// <summary>
        /// Gets the ConfigurationVariableViewModel on Servo1Speed.
        /// </summary>
        public ConfigurationVariableViewModel Servo1SpeedCv
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                {
                    return new ConfigurationVariableViewModel(equipment.Servo1SpeedCv);
                }
                else
                    return new ConfigurationVariableViewModel(null);
            }
        }


        /// <summary>
        /// Gets the maximum value for Servo1Speed.
        /// </summary>
        public uint Servo1SpeedMaximum
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                // Falls back to 1 without servo 1.
                if (equipment != null)
                    return equipment.Servo1SpeedMaximum;
                else
                    return 1;
            }
        }


        /// <summary>
        /// Gets whether Servo 1 Positions Swapped is possible.
        /// </summary>
        public bool HasServo1PositionsSwapped
        {
            get
            {
                // Both the interface check and the equipment flag must hold for the swap option to
                // be offered.
                IServo1 equipment = CurrentObject as IServo1;
                return equipment != null && equipment.HasServo1PositionsSwapped;
            }
        }

        /// <summary>
        /// Gets or sets whether Servo 1 Positions Swapped is enabled.
        /// </summary>
        public bool Servo1PositionsSwapped
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                return equipment != null && equipment.IsServo1PositionsSwapped;
            }
            set
            {
                // Here the cast is done before the IsLoaded check, but the write still needs both
                // a servo 1 and a loaded view model.
                IServo1 equipment = CurrentObject as IServo1;

                if (equipment != null && IsLoaded)
                {
                    equipment.IsServo1PositionsSwapped = value;
                }
                // Raised whether or not the write happened, so a rejected toggle snaps back to the
                // model value.
                OnPropertyChanged(nameof(Servo1PositionsSwapped));
            }
        }

        /// <summary>
        /// Gets the ConfigurationVariableViewModel to Servo1 Mapping Positions Swapped.
        /// </summary>
        public ConfigurationVariableViewModel Servo1PositionsSwappedCv
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;

                // The swap flag's configuration variable is wrapped, or null when there is no
                // servo 1.
                if (equipment != null)
                {
                    return new ConfigurationVariableViewModel(equipment.IsServo1PositionsSwappedCv);
                }
                return new ConfigurationVariableViewModel(null);
            }
        }



        /// <summary>
        /// Gets whether Servo 1 Mapping to Function Key is visible.
        /// </summary>
        public bool HasServo1MappedToFunctionKey
        {
            get
            {
                // False without IServo1; otherwise the equipment decides whether function-key
                // mapping applies.
                if (!(CurrentObject is IServo1))
                    return false;

                return (CurrentObject as IServo1).HasServo1MappedToFunctionKey;
            }
        }


        /// <summary>
        /// Gets the ConfigurationVariableViewModel to Servo1 Mapping to Function Key.
        /// </summary>
        public ConfigurationVariableViewModel Servo1MappedToFunctionKeyCv
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                {
                    return new ConfigurationVariableViewModel(equipment.Servo1MappedToFunctionKeyCv);
                }
                else
                    return new ConfigurationVariableViewModel(null);
            }
        }


        /// <summary>
        /// Gets the Servo 1 Mapping To Function Key Source.
        /// </summary>
        public String[] Servo1MappedToFunctionKeySource
        {
            get
            {
                // Builds the cache on first use; later reads reuse it while the field stays
                // non-null.
                initServo1MappedToFunctionKeySource();

                // Only the display labels are returned, in the dictionary's enumeration order.
                // Servo1MappedToFunctionKeyItem maps a chosen label back to its key.
                List<string> retVal = new List<string>();
                foreach (var item in servo1MappedToFunctionKeySource)
                {
                    retVal.Add(item.Value);
                }
                return retVal.ToArray();
            }
        }

        /// <summary>
        /// Fills servo1MappedToFunctionKeySource once. Each function key maps to a label such as
        /// F3: Light for key number 3 named Light. Equipment without IFunctionKeys gets an empty
        /// dictionary, which still counts as built.
        /// </summary>
        private void initServo1MappedToFunctionKeySource()
        {
            if (servo1MappedToFunctionKeySource == null)
            {
                servo1MappedToFunctionKeySource = new Dictionary<IFunctionKey, string>();

                if (CurrentObject is IFunctionKeys)
                {
                    foreach (IFunctionKey functionKey in (CurrentObject as IFunctionKeys).GetFunctionKeys())
                    {
                        // Add throws ArgumentException if GetFunctionKeys yields a key equal to
                        // one already added. Two keys with identical labels would make the
                        // setter's label lookup pick the first one.
                        servo1MappedToFunctionKeySource.Add(functionKey, $"F{functionKey.Number:0}: {functionKey.Name}");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets item of Servo 1 Mapping To Function Key. Items are in Servo1MappedToFunctionKeySource.
        /// </summary>
        public String Servo1MappedToFunctionKeyItem
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                {
                    // The cache is filled before matching, so the getter works even on first
                    // access.
                    initServo1MappedToFunctionKeySource();
                    if (equipment.Servo1MappedToFunctionKey!=null)
                    {
                        foreach (var item in servo1MappedToFunctionKeySource)
                        {
                            // Matches by function key number, not by object identity, so a
                            // different key object with the same number still finds its label.
                            // With no mapped key or no match the result is an empty string.
                            if(item.Key.Number.Equals(equipment.Servo1MappedToFunctionKey.Number))
                            {
                                return item.Value;
                            }
                        }
                    }
                }
                return String.Empty;
            }
            set
            {
                if (IsLoaded)
                {
                    IServo1 equipment = CurrentObject as IServo1;
                    if (equipment != null)
                    {
                        // Reverse lookup by label: the first entry whose label equals the chosen
                        // text sets the mapping. Text that matches no label leaves the equipment
                        // unchanged.
                        foreach (var item in servo1MappedToFunctionKeySource)
                        {
                            if (item.Value.Equals(value))
                            {
                                equipment.Servo1MappedToFunctionKey = item.Key;
                                break;
                            }
                        }
                    }
                }
                // Raised in every case, so the combo box shows the label of the equipment's actual
                // mapping.
                OnPropertyChanged(nameof(Servo1MappedToFunctionKeyItem));
            }
        }


        /// <summary>
        /// Gets whether Servo 1 Mapping to Connector is visible.
        /// </summary>
        public bool HasServo1MappedToConnector
        {
            get
            {
                // False without IServo1; otherwise the equipment decides whether connector mapping
                // applies.
                if (!(CurrentObject is IServo1))
                    return false;

                return (CurrentObject as IServo1).HasServo1MappedToConnector;
            }
        }


        /// <summary>
        /// Gets the ConfigurationVariableViewModel to Servo1 Mapping to Connector.
        /// </summary>
        public ConfigurationVariableViewModel Servo1MappedToConnectorCv
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                {
                    return new ConfigurationVariableViewModel(equipment.Servo1MappedToConnectorCv);
                }
                else
                    return new ConfigurationVariableViewModel(null);
            }
        }


        /// <summary>
        /// Gets the Servo 1 Mapping To Connector Source.
        /// </summary>
        public String[] Servo1MappedToConnectorSource
        {
            get
            {
                // Each possible connector becomes display text through the translation key
                // eConnectorName.<value>. The list is rebuilt on every read. It is empty without
                // servo 1 or when the equipment offers no possible connectors.
                List<string> retVal = new List<string>();
                IServo1 equipment = CurrentObject as IServo1;

                if (equipment != null && equipment.Servo1PossibleMappedToConnector != null)
                {
                    foreach (eConnectorName Servo1PossibleMappedToConnector in equipment.Servo1PossibleMappedToConnector)
                    {
                        retVal.Add(BrilaTor.Translation.Translation.GetTranslation($"eConnectorName.{Servo1PossibleMappedToConnector}"));
                    }

                }

                return retVal.ToArray();
            }
        }


        /// <summary>
        /// Gets or sets item of Servo 1 Mapping To Connector. Items are in Servo1MappedToConnectorSource.
        /// </summary>
        public String Servo1MappedToConnectorItem
        {
            get
            {
                IServo1 equipment = CurrentObject as IServo1;
                if (equipment != null)
                {
                    // Uses the same translation key format as the source list, so the text matches
                    // one of its entries when the current connector is among the possible ones.
                    if (equipment.Servo1MappedToConnector != null)
                        return BrilaTor.Translation.Translation.GetTranslation($"eConnectorName.{equipment.Servo1MappedToConnector}");
                }
                return String.Empty;
            }
            set
            {
                if (IsLoaded)
                {
                    IServo1 equipment = CurrentObject as IServo1;
                    if (equipment != null && equipment.Servo1PossibleMappedToConnector != null)
                    {
                        // No cache exists for connectors, so each candidate is translated again
                        // and compared with the chosen text. The first candidate whose translation
                        // matches is stored, and unmatched text writes nothing.
                        foreach (var item in equipment.Servo1PossibleMappedToConnector)
                        {
                            if (BrilaTor.Translation.Translation.GetTranslation($"eConnectorName.{item}").Equals(value))
                            {
                                equipment.Servo1MappedToConnector = item;
                                break;
                            }
                        }
                    }
                }
                OnPropertyChanged(nameof(Servo1MappedToConnectorItem));
            }
        }

        /// <summary>
        /// Gets whether the Servo 1 value is or will be changed by any cv
        /// </summary>
        public bool HasIsServo1ValueBy
        {
            get
            {
                // True if any of the three sources can change the servo 1 value; each operand
                // already returns false for equipment without IServo1.
                return HasServo1ValueByConnectorState || HasServo1ValueByConsumption || HasServo1ValueByDccAnalogFunction;
            }
        }

        /// <summary>
        /// Gets whether the Servo 1 value is or will be changed by connector state
        /// </summary>
        public bool HasServo1ValueByConnectorState
        {
            get
            {
                if (!(CurrentObject is IServo1))
                    return false;

                return (CurrentObject as IServo1).HasServo1ValueByConnectorState;
            }
        }

        /// <summary>
        /// Gets or sets whether the Servo 1 value is or will be changed by connector state
        /// </summary>
        public bool IsServo1ValueByConnectorState
        {
            get
            {
                // Passing the Has check also guarantees CurrentObject is an IServo1, which keeps
                // the unchecked cast on the next line from yielding null.
                if (!HasServo1ValueByConnectorState)
                    return false;

                return (CurrentObject as IServo1).IsServo1ValueByConnectorStateEnabled;
            }

            set
            {
                // Writing requires both loading and support for this source; the notification is
                // raised either way.
                if (IsLoaded && HasServo1ValueByConnectorState)
                {
                    (CurrentObject as IServo1).IsServo1ValueByConnectorStateEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo1ValueByConnectorState));

            }
        }

        /// <summary>
        /// Wraps the enable flag's configuration variable, or null for equipment without IServo1,
        /// in a new instance on each read.
        /// </summary>
        public ConfigurationVariableViewModel IsServo1ValueByConnectorStateCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IServo1 ? (CurrentObject as IServo1).IsServo1ValueByConnectorStateEnabledCv : null);
            }
        }

        /// <summary>
        /// Gets whether the Servo 1 value is or will be changed by connector consumption
        /// </summary>
        public bool HasServo1ValueByConsumption
        {
            get
            {
                if (!(CurrentObject is IServo1))
                    return false;

                // The view-model name says consumption, but the value comes from the equipment's
                // RailCom consumption members.
                return (CurrentObject as IServo1).HasServo1ValueByRailComConsumption;
            }
        }

        /// <summary>
        /// Gets or sets whether the Servo 1 value is or will be changed by connector consumption
        /// </summary>
        public bool IsServo1ValueByConsumption
        {
            get
            {
                // Returns false when the source is unsupported, and the Has check makes the cast
                // below non-null.
                if (!HasServo1ValueByConsumption)
                    return false;

                return (CurrentObject as IServo1).IsServo1ValueByRailComConsumptionEnabled;
            }

            set
            {
                if (IsLoaded && HasServo1ValueByConsumption)
                {
                    (CurrentObject as IServo1).IsServo1ValueByRailComConsumptionEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo1ValueByConsumption));

            }
        }

        public ConfigurationVariableViewModel IsServo1ValueByConsumptionCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IServo1 ? (CurrentObject as IServo1).IsServo1ValueByRailComConsumptionEnabledCv : null);
            }
        }


        /// <summary>
        /// Fills servo1ValueByConsumptionSource once, mapping each possible RailCom consumption
        /// connector to a label. Callers check HasServo1ValueByConsumption first, because the cast
        /// to IServo1 below is not checked.
        /// </summary>
        private void InitServo1ValueByConsumptionSource()
        {
            if (servo1ValueByConsumptionSource == null)
            {
                IConnector[] connectors = null;

                // Connectors are optional here; without IConnectors the labels are plain
                // translations.
                if (CurrentObject is IConnectors)
                {
                    connectors = (CurrentObject as IConnectors).GetConnectors();
                }

                servo1ValueByConsumptionSource = new Dictionary<eConnectorLogical, string>();
                foreach (var item in (CurrentObject as IServo1).Servo1PossibleRailComConsumption)
                {
                    // The label starts as the translation of eConnectorName.<value>.
                    string name = BrilaTor.Translation.Translation.GetTranslation($"eConnectorName.{item}");
                    if (connectors != null)
                    {
                        for (int i = 0; i < connectors.Length; i++)
                        {
                            // Only the first connector whose Name equals the item is used. If its
                            // description is empty, the plain translation is kept; otherwise the
                            // description is appended, so the translation Out 1 with description
                            // Rear light gives Out 1: Rear light.
                            if (item == connectors[i].Name)
                            {
                                if (String.IsNullOrEmpty(connectors[i].Description))
                                {
                                    break;
                                }
                                name = name + ": " + connectors[i].Description;
                                break;
                            }
                        }

                    }
                    // Add throws if the possible list repeats a value.
                    servo1ValueByConsumptionSource.Add(item, name);
                }
            }
        }


        /// <summary>
        /// Gets the Servo 1 Value By Consumption Source
        /// </summary>
        public String[] Servo1ValueByConsumptionSource
        {
            get
            {
                if (HasServo1ValueByConsumption)
                {
                    InitServo1ValueByConsumptionSource();
                    // Only the labels are returned; without support for this source the list is
                    // empty.
                    return servo1ValueByConsumptionSource.Values.ToList().ToArray();
                }
                return new String[0];
            }
        }


        /// <summary>
        /// Gets or sets item of Servo 1 Consumption value. Items are in Servo1ValueByConsumptionSource.
        /// </summary>
        public String Servo1ValueByConsumptionItem
        {
            get
            {
                if (HasServo1ValueByConsumption)
                {
                    InitServo1ValueByConsumptionSource();
                    // The dictionary indexer throws KeyNotFoundException when the equipment's
                    // current value is not among the possible ones. The catch turns that, and any
                    // other exception from this lookup, into an empty string.
                    try
                    {
                        return servo1ValueByConsumptionSource[(CurrentObject as IServo1).Servo1ValueByRailComConsumption];

                    }
                    catch (Exception)
                    {
                    }
                }

                return String.Empty;
            }
            set
            {
                if (IsLoaded && HasServo1ValueByConsumption)
                {
                    InitServo1ValueByConsumptionSource();
                    // Reverse lookup by label: the first entry whose label equals the chosen text
                    // is stored, and unmatched text writes nothing.
                    foreach (var item in servo1ValueByConsumptionSource)
                    {
                        if (item.Value.Equals(value))
                        {
                            (CurrentObject as IServo1).Servo1ValueByRailComConsumption = item.Key;
                            break;
                        }
                    }
                }
                OnPropertyChanged(nameof(Servo1ValueByConsumptionItem));
            }
        }


        /// <summary>
        /// Wraps the channel-selection configuration variable for RailCom consumption, or null
        /// without IServo1.
        /// </summary>
        public ConfigurationVariableViewModel Servo1ValueByConsumptionCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IServo1 ? (CurrentObject as IServo1).Servo1ValueByRailComConsumptionCv : null);
            }
        }


        /// <summary>
        /// Gets whether the Servo 1 value is or will be changed by Dcc analog function
        /// </summary>
        public bool HasServo1ValueByDccAnalogFunction
        {
            get
            {
                if (!(CurrentObject is IServo1))
                    return false;

                return (CurrentObject as IServo1).HasServo1ValueByDccAnalogChannel;
            }
        }

        /// <summary>
        /// Gets or sets whether the Servo 1 value is or will be changed by Dcc analog function
        /// </summary>
        public bool IsServo1ValueByDccAnalogFunction
        {
            get
            {
                if (!HasServo1ValueByDccAnalogFunction)
                    return false;

                // The Has check guards the cast below, as in the other value-source properties.
                return (CurrentObject as IServo1).IsServo1ValueByDccAnalogChannelEnabled;
            }

            set
            {
                if (IsLoaded && HasServo1ValueByDccAnalogFunction)
                {
                    (CurrentObject as IServo1).IsServo1ValueByDccAnalogChannelEnabled = value;
                }
                OnPropertyChanged(nameof(IsServo1ValueByDccAnalogFunction));

            }
        }

        public ConfigurationVariableViewModel IsServo1ValueByDccAnalogFunctionCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject is IServo1 ? (CurrentObject as IServo1).IsServo1ValueByDccAnalogChannelEnabledCv : null);
            }
        }


        /// <summary>
        /// Gets or sets the Dcc analog channel that changes the Servo 1 value
        /// </summary>
        public int Servo1ValueByDccAnalogFunction
        {
            get
            {
                // Returns 0 when this source is not supported.
                if (!HasServo1ValueByDccAnalogFunction)
                    return default(int);

                return (CurrentObject as IServo1).Servo1ValueByDccAnalogChannel;
            }

            set
            {
                // The channel is truncated to a byte on write, so in an unchecked context 260
                // becomes 4 and -1 becomes 255.
                if (IsLoaded && HasServo1ValueByDccAnalogFunction)
                {
                    (CurrentObject as IServo1).Servo1ValueByDccAnalogChannel = (byte)value;
                }
                OnPropertyChanged(nameof(Servo1ValueByDccAnalogFunction));

            }
        }

        public ConfigurationVariableViewModel Servo1ValueByDccAnalogFunctionCv
        {
            get
            {
                // A new wrapper on each read, around null for equipment without IServo1.
                return new ConfigurationVariableViewModel(CurrentObject is IServo1 ? (CurrentObject as IServo1).Servo1ValueByDccAnalogChannelCv : null);
            }
        }

        /// <summary>
        /// Gets or sets whether Servo2 is expanded.
        /// </summary>
        public bool IsServo2Expanded
        {
            get
            {
                // View-only expand state for servo 2, kept in isServo2Expanded and independent of
                // servo 1's.
                return isServo2Expanded;
            }
            set
            {
                SetProperty(ref isServo2Expanded, value);
            }
        }


        /// <summary>
        /// Gets whether Servo2 is visible.
        /// </summary>
        public bool IsServo2Visible
        {
            get
            {
                // Servo 2 is shown only for equipment that implements IServo2 and reports
                // HasServo2.
                if (!(CurrentObject is IServo2))
                    return false;

                return (CurrentObject as IServo2).HasServo2;
            }
        }

        /// <summary>
        /// Gets or sets the Servo2 Position A.
        /// </summary>
        public uint Servo2PositionA
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;
                if (equipment != null)
                    return equipment.Servo2PositionA;
                else
                    return 0;
            }
            set
            {
                // Servo 2 setters follow the servo 1 rules: write only after loading, truncate to
                // a byte, and raise the notification either way.
                if (IsLoaded)
                {
                    IServo2 equipment = CurrentObject as IServo2;
                    if (equipment != null)
                        equipment.Servo2PositionA = (byte)value;

                }
                OnPropertyChanged(nameof(Servo2PositionA));
            }
        }

        /// <summary>
        /// Gets the maximum value for Servo2PositionA.
        /// </summary>
        public uint Servo2PositionAMaximum
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;
                // Falls back to 1 without servo 2, like the servo 1 maximums.
                if (equipment != null)
                    return equipment.Servo2PositionAMaximum;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Gets the ConfigurationVariableViewModel on Servo2PositionA.
        /// </summary>
        public ConfigurationVariableViewModel Servo2PositionACv
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;
                if (equipment != null)
                {
                    return new ConfigurationVariableViewModel(equipment.Servo2PositionACv);
                }
                else
                    return new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Gets or sets the Servo2 Position B.
        /// </summary>
        public uint Servo2PositionB
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;
                if (equipment != null)
                    return equipment.Servo2PositionB;
                else
                    return 0;
            }
            set
            {
                // Same rules as position A of servo 2.
                if (IsLoaded)
                {
                    IServo2 equipment = CurrentObject as IServo2;
                    if (equipment != null)
                        equipment.Servo2PositionB = (byte)value;

                }
                OnPropertyChanged(nameof(Servo2PositionB));
            }
        }

        /// <summary>
        /// Gets the maximum value for Servo2PositionB.
        /// </summary>
        public uint Servo2PositionBMaximum
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;
                if (equipment != null)
                    return equipment.Servo2PositionBMaximum;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Gets the ConfigurationVariableViewModel on Servo2PositionB.
        /// </summary>
        public ConfigurationVariableViewModel Servo2PositionBCv
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;
                if (equipment != null)
                {
                    return new ConfigurationVariableViewModel(equipment.Servo2PositionBCv);
                }
                else
                    return new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Gets or sets the Servo2 Speed.
        /// </summary>
        public uint Servo2Speed
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;
                if (equipment != null)
                    return equipment.Servo2Speed;
                else
                    return 0;
            }
            set
            {
                // Speed goes through the same byte cast, so only values 0 to 255 are stored
                // unchanged.
                if (IsLoaded)
                {
                    IServo2 equipment = CurrentObject as IServo2;
                    if (equipment != null)
                        equipment.Servo2Speed = (byte)value;
                }
                OnPropertyChanged(nameof(Servo2Speed));
            }
        }
        /// <summary>
        /// Gets the current Servo 2 speed multiplier value.
        /// </summary>
        public double Servo2SpeedMultiplier
        {
            get
            {
                // Without IServo2 the multiplier is 1, a neutral factor.
                if (!(CurrentObject is IServo2))
                    return 1;

                return (CurrentObject as IServo2).Servo2SpeedMultiplier;
            }
        }

        /// <summary>
        /// Gets the ConfigurationVariableViewModel on Servo2Speed.
        /// </summary>
        public ConfigurationVariableViewModel Servo2SpeedCv
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;
                if (equipment != null)
                {
                    return new ConfigurationVariableViewModel(equipment.Servo2SpeedCv);
                }
                else
                    return new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Gets the maximum value for Servo2Speed.
        /// </summary>
        public uint Servo2SpeedMaximum
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;
                // Falls back to 1 without servo 2.
                if (equipment != null)
                    return equipment.Servo2SpeedMaximum;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Gets whether Servo 2 Positions Swapped is possible.
        /// </summary>
        public bool HasServo2PositionsSwapped
        {
            get
            {
                // Both the interface check and the equipment flag must hold for the servo 2 swap
                // option to be offered.
                IServo2 equipment = CurrentObject as IServo2;
                return equipment != null && equipment.HasServo2PositionsSwapped;
            }
        }

        /// <summary>
        /// Gets or sets whether Servo 2 Positions Swapped is enabled.
        /// </summary>
        public bool Servo2PositionsSwapped
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;
                return equipment != null && equipment.IsServo2PositionsSwapped;
            }
            set
            {
                IServo2 equipment = CurrentObject as IServo2;

                // The write needs both a servo 2 and a loaded view model; the notification follows
                // regardless.
                if (equipment != null && IsLoaded)
                {
                    equipment.IsServo2PositionsSwapped = value;
                }
                OnPropertyChanged(nameof(Servo2PositionsSwapped));
            }
        }

        /// <summary>
        /// Gets the ConfigurationVariableViewModel to Servo2 Mapping Positions Swapped.
        /// </summary>
        public ConfigurationVariableViewModel Servo2PositionsSwappedCv
        {
            get
            {
                IServo2 equipment = CurrentObject as IServo2;

                if (equipment != null)
                {
                    return new ConfigurationVariableViewModel(equipment.IsServo2PositionsSwappedCv);
                }
                return new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Gets whether Servo 2 Mapping to Function Key is visible.
        /// </summary>
        public bool HasServo2MappedToFunctionKey
        {
            get
            {
                // False without IServo2; otherwise the equipment decides whether servo 2
                // function-key mapping applies.
                if (!(CurrentObject is IServo2))
                    return false;

                return (CurrentObject as IServo2).HasServo2MappedToFunctionKey;
            }
        }
    }
}
