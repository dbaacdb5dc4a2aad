/*
 * Maps a scenario's car and accessory ids to the addresses and inversion flags held in a
 * string-keyed mapping, and writes changes back. Each getter walks the model's locomotive or
 * accessory ids, looks up the id key and an optional inverted key, and returns one entry per id,
 * with null where no address is stored. Each setter replaces both keys for one id, then persists
 * synchronously through StoreDrateViaProgrammerDetails. A nested ScenarioState wraps a
 * product-database state, exposing its id and translated name, while its condition, action and
 * Target members throw NotSupportedException.
 */
using PriteDor.Interfaces;
using PriteDor.Interfaces.Common;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using BrilaTor.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaProgrammer : BaseCommandStation, IDecoderDetail, IDecoderDetails, IProtocolConfiguration, INotifyPropertyChanged, IManagedCars, IManagedAccessories, IAutomaticMode, IProgramingTrack, IAnalogTrack, ITester, IConfigurationVariable, IFirmware, ISusi, IWiFiConfiguration, IEquipmentSensors, ICurrentStateInformation, IBeep
    {
        public partial class AutomaticModeScenario : IAutomaticModeScenario
        {
            public Dictionary<byte, KeyValuePair<ushort, bool>?> GetAutomaticModeMappingCars()
            {
                Dictionary<byte, KeyValuePair<ushort, bool>?> mappings = new Dictionary<byte, KeyValuePair<ushort, bool>?>();
                // The returned collection is not used here.
                DrateViaProgrammer.GetManagedCars();

                foreach (int car in AutomaticModeScenarioModel.GetLocomotiveIds())
                {
                    if (AutomaticModeScenarioModel.Mapping.ContainsKey($"car_{car}"))
                    {
                        bool inverted = false;
                        // The flag is false unless the inverted key exists; a stored value that is
                        // not a bool makes this cast throw.
                        if (AutomaticModeScenarioModel.Mapping.ContainsKey($"car_{car}_inverted")) inverted = (bool)AutomaticModeScenarioModel.Mapping[$"car_{car}_inverted"];

                        // Parsing the ToString form accepts the address whether it was stored as a
                        // ushort by the setter or as a string by the clamp below; non-numeric or
                        // out-of-range text makes Parse throw.
                        ushort address = ushort.Parse(AutomaticModeScenarioModel.Mapping[$"car_{car}"].ToString());
                        // Car addresses above 127 are replaced by 3, so a stored 200 is returned
                        // as 3 and written back as "3"; no store call follows, so the change is
                        // only in the in-memory mapping.
                        if (address > 127)
                        {
                            address = 3;
                            AutomaticModeScenarioModel.Mapping[$"car_{car}"] = address.ToString();
                        }

                        // The id is cast to byte, so ids above 255 wrap, and a repeated id makes
                        // Add throw.
                        mappings.Add((byte)car, new KeyValuePair<ushort, bool>(address, inverted));
                    }
                    else
                    {
                        // A null entry marks a car that exists in the scenario but has no address
                        // mapped.
                        mappings.Add((byte)car, null);
                    }
                }

                return mappings;
            }

            /// <summary>
            /// Removing both keys first lets Add succeed when the car is already mapped, since Add
            /// throws on an existing key.
            /// </summary>
            public void SetAutomaticModeMappingCar(byte car_id, ushort car_address, bool is_inverted)
            {
                AutomaticModeScenarioModel.Mapping.Remove($"car_{car_id}");
                AutomaticModeScenarioModel.Mapping.Remove($"car_{car_id}_inverted");
                AutomaticModeScenarioModel.Mapping.Add($"car_{car_id}", car_address);
                AutomaticModeScenarioModel.Mapping.Add($"car_{car_id}_inverted", is_inverted);
                // RunSync blocks the caller until the details have been stored.
                AsyncHelpers.RunSync(() => DrateViaProgrammer.StoreDrateViaProgrammerDetails());
            }

            public Dictionary<byte, KeyValuePair<ushort, bool>?> GetAutomaticModeMappingAccessories()
            {
                Dictionary<byte, KeyValuePair<ushort, bool>?> mappings = new Dictionary<byte, KeyValuePair<ushort, bool>?>();
                // The returned collection is not used here.
                DrateViaProgrammer.GetManagedAccessories();

                foreach (int accessory in AutomaticModeScenarioModel.GetAccessoryIds())
                {
                    if (AutomaticModeScenarioModel.Mapping.ContainsKey($"accessory_{accessory}"))
                    {
                        bool inverted = false;
                        if (AutomaticModeScenarioModel.Mapping.ContainsKey($"accessory_{accessory}_inverted")) inverted = (bool)AutomaticModeScenarioModel.Mapping[$"accessory_{accessory}_inverted"];

                        // Unlike cars, accessory addresses are not limited to 127.
                        ushort address = ushort.Parse(AutomaticModeScenarioModel.Mapping[$"accessory_{accessory}"].ToString());

                        mappings.Add((byte)accessory, new KeyValuePair<ushort, bool>(address, inverted));
                    }
                    else
                    {
                        mappings.Add((byte)accessory, null);
                    }
                }

                // The result is rebuilt by inserting entries in ascending id order; the car getter
                // returns ids in the order GetAccessoryIds' counterpart yields them instead.
                return mappings.OrderBy(obj => obj.Key).ToDictionary(obj => obj.Key, obj => obj.Value);
            }

            /// <summary>
            /// Mirrors the car setter: both keys are replaced, then the details are stored
            /// synchronously.
            /// </summary>
            public void SetAutomaticModeMappingAccessory(byte accessory_id, ushort accessory_address, bool is_inverted)
            {
                AutomaticModeScenarioModel.Mapping.Remove($"accessory_{accessory_id}");
                AutomaticModeScenarioModel.Mapping.Remove($"accessory_{accessory_id}_inverted");
                AutomaticModeScenarioModel.Mapping.Add($"accessory_{accessory_id}", accessory_address);
                AutomaticModeScenarioModel.Mapping.Add($"accessory_{accessory_id}_inverted", is_inverted);
                AsyncHelpers.RunSync(() => DrateViaProgrammer.StoreDrateViaProgrammerDetails());
            }

            #region Scenario Modification
            /// <summary>
            /// A read-only view of one scenario state: only Id and Name work, every condition and
            /// action member throws.
            /// </summary>
            public class ScenarioState : IAutomaticModeScenarioState
            {
                public BrilaTor.Models.SolderaProductDatabase.AutomaticModeScenario.State Model
                {
                    get;
                    // The private setter means the wrapped state is fixed after construction.
                    private set;
                }

                public ushort Id => Model.Id;

                public string Name
                {
                    // Name reads and writes the model's translation directly, so a rename changes
                    // the wrapped state itself.
                    get => Model.Text.Translation;
                    set => Model.Text.Translation = value;
                }

                public IAutomaticModeScenarioState Target
                {
                    // Both accessors throw, so Target cannot be read or assigned on this type.
                    get => throw new NotSupportedException();
                    set => throw new NotSupportedException();
                }

                public ScenarioState(BrilaTor.Models.SolderaProductDatabase.AutomaticModeScenario.State model)
                {
                    this.Model = model;
                }

                /// <summary>
                /// This and the following condition and action members throw NotSupportedException
                /// instead of returning empty results.
                /// </summary>
                public AutomaticModeScenarioStateConditionTypes[] GetPossibleConditionTypes()
                {
                    throw new NotSupportedException();
                }

                public IAutomaticModeScenarioStateCondition[] GetConditions()
                {
                    throw new NotSupportedException();
                }

                public IAutomaticModeScenarioStateCondition AddCondition(AutomaticModeScenarioStateConditionTypes type)
                {
                    throw new NotSupportedException();
                }

                public void RemoveCondition(IAutomaticModeScenarioStateCondition state)
                {
                    throw new NotSupportedException();
                }

                public AutomaticModeScenarioStateActionTypes[] GetPossibleActionTypes()
                {
                    throw new NotSupportedException();
                }

                public IAutomaticModeScenarioStateAction[] GetActions()
                {
                    throw new NotSupportedException();
                }

                public IAutomaticModeScenarioStateAction AddAction(AutomaticModeScenarioStateActionTypes type)
                {
                    throw new NotSupportedException();
                }

                public void RemoveAction(IAutomaticModeScenarioStateAction state)
                {
                    throw new NotSupportedException();
                }
            }
            #endregion
        }
    }
}
