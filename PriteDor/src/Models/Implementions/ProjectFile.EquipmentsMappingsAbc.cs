/*
 * Connects the project's function captions, equipment, function mappings and ABC settings to the
 * loaded decoder. Most members cast DecoderInternal to a capability interface and fall back to
 * false, null or a fixed value when the decoder lacks it. ABC settings are read only from
 * File.Behavior, and their setters write File.Behavior first and then push the value to the
 * decoder. Function mappings live in the decoder and are copied back into File.Mappings on every
 * change, which also marks the file unsaved. Equipment comes from the Soldera article information
 * and is built once, then cached.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.SolderaProductDatabase;
using PriteDor.Enums;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions {
    public partial class ProjectFile : INotifyPropertyChanged, IProject {
        #region Language for Functions
        /// <summary>
        /// The caption has the translated name only when the project file defines function 28. For
        /// example, a translation "Horn" gives "F28 - Horn", and with no entry it gives just "F28".
        /// </summary>
        public string IsManipulateSusiFunction28Caption {
            get {
                if (File.Functions.ContainsKey(28)) {
                    return $"F{28} - {File.Functions[28].Name.Translation}";
                } else {
                    return $"F{28}";
                }
            }
        }

        /// <summary>
        /// This is null when the decoder does not implement IFunctionKeyManipulation.
        /// </summary>
        public ConfigurationVariable[] IsManipulateSusiFunction28Cv => (DecoderInternal as IFunctionKeyManipulation)?.IsManipulateSusiFunction28Cv;
        #endregion

        #region Equipments
        /// <summary>
        /// When SolderaArticleInformation is null the lifted comparison null &gt; 0 gives false, so
        /// no article means no equipment.
        /// </summary>
        public bool HasEquipments => SolderaArticleInformation?.Equipments.Length > 0;
        /// <summary>
        /// This is null when there is no article, in the same way as HasEquipments.
        /// </summary>
        public Graphic EquipmentsBaseImage => SolderaArticleInformation?.Schematic;

        /// <summary>
        /// The result is computed once and cached in equipments. A missing article returns an
        /// empty array and is not cached, so a later call can still build the list.
        /// </summary>
        public IEquipment[] GetEquipments() {
            if (equipments == null) {
                if (SolderaArticleInformation == null)
                    return new IEquipment[0];

                // The cached list is built around the Decoder at the time of the first successful
                // call, and this method keeps it from then on.
                equipments = ProjectEquipment.FromDatabaseEquipments(Decoder, SolderaArticleInformation.Equipments);
            }

            return equipments;
        }

        /// <summary>
        /// Returns, in GetConnectors order, each named connector that at least one equipment lists
        /// as an auxiliary key and whose name is in the allowed groups. The groups are the AUX and
        /// ExtendedAUX names, plus LocoA1 to LocoA7 when the decoder has a loco processor.
        /// Connectors with a null name are skipped before any lookup.
        /// </summary>
        public IConnector[] GetEquipmentConnectors() {
            List<IConnector> result = new List<IConnector>();
            IConnector[] connectors = GetConnectors();
            IEquipment[] equipments = GetEquipments();

            for (int i = 0; i < connectors.Length; i++) {
                if (connectors[i].Name != null) {

                    bool isContained = false;
                    for (int j = 0; j < equipments.Length; j++) {
                        // The cast expects ProjectEquipment instances, which is what GetEquipments
                        // builds through ProjectEquipment.FromDatabaseEquipments. The search stops
                        // at the first equipment whose Auxilaries contain the connector name.
                        if ((equipments[j] as ProjectFile.ProjectEquipment).BaseEquipment.Auxilaries.ContainsKey(connectors[i].Name)) {
                            isContained = true;
                            break;
                        }
                    }
                    if (isContained) {
                        // An equipment may list a connector name, but that connector is only
                        // returned if its name is one of these AUX names or one of the LocoA names
                        // below.
                        if (connectors[i].Name == eConnectorPhysical.AUX0_FRONT || connectors[i].Name == eConnectorPhysical.AUX0_REAR || connectors[i].Name == eConnectorPhysical.AUX1 || connectors[i].Name == eConnectorPhysical.AUX2 ||
                            connectors[i].Name == eConnectorPhysical.AUX3 || connectors[i].Name == eConnectorPhysical.AUX4 || connectors[i].Name == eConnectorPhysical.AUX5 || connectors[i].Name == eConnectorPhysical.AUX6 ||
                            connectors[i].Name == eConnectorPhysical.AUX7 || connectors[i].Name == eConnectorPhysical.AUX8 || connectors[i].Name == eConnectorPhysical.AUX9 || connectors[i].Name == eConnectorPhysical.AUX10 ||
                            connectors[i].Name == eConnectorPhysical.ExtendedAUX1 || connectors[i].Name == eConnectorPhysical.ExtendedAUX2 || connectors[i].Name == eConnectorPhysical.ExtendedAUX3 || connectors[i].Name == eConnectorPhysical.ExtendedAUX4 || connectors[i].Name == eConnectorPhysical.ExtendedAUX5) {

                            result.Add(connectors[i]);
                        }

                        // The loco-processor check is made again for each connector. A decoder
                        // that is not a BaseDecoder never yields LocoA connectors.
                        if (DecoderInternal is BaseDecoder decoder && decoder.LocoProcessor.HasLocoProcessor) {
                            if (connectors[i].Name == eConnectorPhysical.LocoA1 || connectors[i].Name == eConnectorPhysical.LocoA2 || connectors[i].Name == eConnectorPhysical.LocoA3 ||
                                connectors[i].Name == eConnectorPhysical.LocoA4 || connectors[i].Name == eConnectorPhysical.LocoA5 || connectors[i].Name == eConnectorPhysical.LocoA6 || connectors[i].Name == eConnectorPhysical.LocoA7) {
                                
                                result.Add(connectors[i]);
                            }
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Sets every eConnectorState flag on each car connector whose physical or logical name
        /// equals the given name. A connector matching by both names is set twice, each time looked
        /// up again through GetConnectorByName.
        /// </summary>
        public void SetTestEquipmentAuxiliary(eConnectorName connector) {
            for (int i = 0; i < Decoder.Car.Connectors.Count; i++) {
                // The null check comes first because Equals is called on the connector's own name.
                if (Decoder.Car.Connectors[i].NamePhysical != null && Decoder.Car.Connectors[i].NamePhysical.Equals(connector)) {
                    Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NamePhysical).State = FlagManipulation.SetAll<eConnectorState>();
                }
                if (Decoder.Car.Connectors[i].NameLogical != null && Decoder.Car.Connectors[i].NameLogical.Equals(connector)) {
                    Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NameLogical).State = FlagManipulation.SetAll<eConnectorState>();
                }
            }
        }
        /// <summary>
        /// A null argument switches every named connector off, physical and logical. Any other
        /// value switches off only the matching connectors, like the reverse of
        /// SetTestEquipmentAuxiliary.
        /// </summary>
        public void ClearTestEquipmentAuxiliary(eConnectorName connector) {
            if (connector == null) {
                for (int i = 0; i < Decoder.Car.Connectors.Count; i++) {
                    if (Decoder.Car.Connectors[i].NamePhysical != null) {
                        Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NamePhysical).State = eConnectorState.Off;
                    }
                    if (Decoder.Car.Connectors[i].NameLogical != null) {
                        Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NameLogical).State = eConnectorState.Off;
                    }
                }
            } else {
                for (int i = 0; i < Decoder.Car.Connectors.Count; i++) {
                    if (Decoder.Car.Connectors[i].NamePhysical != null && Decoder.Car.Connectors[i].NamePhysical.Equals(connector)) {
                        Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NamePhysical).State = eConnectorState.Off;
                    }
                    if (Decoder.Car.Connectors[i].NameLogical != null && Decoder.Car.Connectors[i].NameLogical.Equals(connector)) {
                        Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NameLogical).State = eConnectorState.Off;
                    }
                }
            }
        }
        #endregion Equipments

        #region FunctionMapping
        /// <summary>
        /// These capability flags read false when the decoder does not implement IFunctionMappings.
        /// </summary>
        public bool HasFunctionMapping => (DecoderInternal as IFunctionMappings)?.HasFunctionMapping ?? false;
        public bool IsComplexMappingSupported => (DecoderInternal as IFunctionMappings)?.IsComplexMappingSupported ?? false;
        public bool IsComplexMappingEnabled {
            get => (DecoderInternal as IFunctionMappings)?.IsComplexMappingEnabled ?? false;
            // Without IFunctionMappings the value is dropped. Nothing is written to File here,
            // unlike the ABC setters.
            set {
                if (DecoderInternal is IFunctionMappings decoder) {
                    decoder.IsComplexMappingEnabled = value;
                }
            }
        }
        public virtual bool HasMappingSoundFlag => (DecoderInternal as IFunctionMappings)?.HasMappingSoundFlag ?? false;
        /// <summary>
        /// Returns true without doing anything when the decoder has no mapping support. Otherwise
        /// the decoder's own result is passed through.
        /// </summary>
        public virtual async Task<bool> ConvertSimpleMappingToComplexMapping() {
            if (DecoderInternal is IFunctionMappings decoder) {
                return await decoder.ConvertSimpleMappingToComplexMapping();
            }

            return true;
        }

        public ConfigurationVariable[] IsComplexMappingEnabledCv => (DecoderInternal as IFunctionMappings)?.IsComplexMappingEnabledCv;
        public bool CanAddFunctionMapping => (DecoderInternal as IFunctionMappings)?.CanAddFunctionMapping ?? false;

        /// <summary>
        /// Each returned mapping gets a handler, so any property change rebuilds File.Mappings from
        /// the decoder and sets FileSaveState to false. The returned array is a new copy, but its
        /// items are the decoder's own objects.
        /// </summary>
        public IFunctionMapping[] GetFunctionMappings() {
            List<IFunctionMapping> result = new List<IFunctionMapping>();
            if (DecoderInternal is IFunctionMappings) {
                foreach (IFunctionMapping item in (DecoderInternal as IFunctionMappings).GetFunctionMappings()) {
                    result.Add(item);
                    item.PropertyChanged += delegate {
                        StoreDecoderFunctionMappingToProjectFile();
                        FileSaveState = false;
                    };
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Clears File.Mappings and then rebuilds it from the decoder's full current list, so File
        /// keeps the same order and count and gains no duplicates. Offs, Direction and Driving are
        /// copied only when the mapping reports Has*, and the output lists only when they are
        /// non-null.
        /// </summary>
        private void StoreDecoderFunctionMappingToProjectFile() {
            if (DecoderInternal is IFunctionMappings decoder) {
                File.Mappings.Clear();

                IFunctionMapping[] mappings = decoder.GetFunctionMappings();
                for (int i = 0; i < mappings.Length; i++) {
                    LocomotiveProgrammingFile.Mapping newMapping = new LocomotiveProgrammingFile.Mapping();
                    newMapping.Ons.AddRange(mappings[i].Ons.GetList());
                    if (mappings[i].HasOffs) {
                        newMapping.Offs.AddRange(mappings[i].Offs.GetList());
                    }
                    if (mappings[i].HasDirection) {
                        // Forward maps to true, any other direction maps to false, and no value
                        // maps to null.
                        newMapping.Direction = mappings[i].Direction.HasValue ? mappings[i].Direction.Value == eDirections.Forward : null;
                    }
                    if (mappings[i].HasDriving) {
                        newMapping.Driving = mappings[i].Driving;
                    }
                    if (mappings[i].OutsPhysical != null) {
                        newMapping.OutsPhysical.AddRange(mappings[i].OutsPhysical.GetList());
                    }
                    if (mappings[i].OutsLogical != null) {
                        newMapping.OutsLogical.AddRange(mappings[i].OutsLogical.GetList());
                    }
                    if (mappings[i].OutsSound != null) {
                        newMapping.OutsSound.AddRange(mappings[i].OutsSound.GetList());
                    }

                    File.Mappings.Add(newMapping);
                }
            }
        }

        /// <summary>
        /// Returns null when the decoder lacks IFunctionMappings or adds nothing. A new mapping
        /// gets the same change handler as in GetFunctionMappings and is stored at once, so
        /// File.Mappings holds it before any edit.
        /// </summary>
        public IFunctionMapping AddFunctionMapping() {
            IFunctionMapping newMapping = null;
            if (DecoderInternal is IFunctionMappings decoder) {
                newMapping = decoder.AddFunctionMapping();
            }
            if (newMapping != null) {
                newMapping.PropertyChanged += delegate {
                    StoreDecoderFunctionMappingToProjectFile();
                    FileSaveState = false;
                };
                StoreDecoderFunctionMappingToProjectFile();
            }

            return newMapping;
        }
        /// <summary>
        /// Rebuilding after the removal keeps the mapping out of File.Mappings. Without
        /// IFunctionMappings the rebuild does nothing.
        /// </summary>
        public void RemoveFunctionMapping(IFunctionMapping functionMapping) {
            if (DecoderInternal is IFunctionMappings decoder) {
                decoder.RemoveFunctionMapping(functionMapping);
            }
            StoreDecoderFunctionMappingToProjectFile();
        }
        #endregion

        #region ABC
        public bool HasAbcBrakeControl => (DecoderInternal as IABC)?.HasAbcBrakeControl ?? false;
        /// <summary>
        /// Reads as enabled when either track side is positive. Setting it first writes both sides
        /// through their setters, each of which stores, pushes and raises a change, and only then
        /// sets the decoder's IsAbcEnabled.
        /// </summary>
        public bool IsAbcEnabled {
            get => IsAbcLeftTrackPositiv || IsAbcRightTrackPositiv;
            set {
                IsAbcLeftTrackPositiv = IsAbcRightTrackPositiv = value;
                if (DecoderInternal is IABC decoder) {
                    decoder.IsAbcEnabled = value;
                }
            }
        }
        public void IsAbcEnabledFactoryReset() {
        }

        public ConfigurationVariable[] IsAbcEnabledCv => (DecoderInternal as IABC)?.IsAbcEnabledCv;

        public bool HasAbcTrackSidePositiv => (DecoderInternal as IABC)?.HasAbcTrackSidePositiv ?? false;
        /// <summary>
        /// An unset value in File.Behavior reads as true. The setter raises PropertyChanged for
        /// HasAbcBrakeControlInDirection, not for this property.
        /// </summary>
        public bool IsAbcLeftTrackPositiv {
            get { return File.Behavior.IsAbcLeftTrackPositiv ?? true; }
            set {
                File.Behavior.IsAbcLeftTrackPositiv = value;
                if (DecoderInternal is IABC decoder) {
                    decoder.IsAbcLeftTrackPositiv = value;
                }

                OnPropertyChanged(nameof(HasAbcBrakeControlInDirection));
            }
        }
        /// <summary>
        /// Takes the Soldera product CV value, and a missing value becomes false through
        /// GetValueOrDefault. Any exception while reading it also gives false. So a reset can give
        /// false even though an unset file value reads as true.
        /// </summary>
        public void IsAbcLeftTrackPositivFactoryReset() {
            try {
                IsAbcLeftTrackPositiv = File.SolderaProduct.CVs.IsAbcLeftTrackPositiv.GetValueOrDefault();
            } catch (Exception) {
                IsAbcLeftTrackPositiv = false;
            }
        }
        public ConfigurationVariable[] IsAbcLeftTrackPositivCv => (DecoderInternal as IABC)?.IsAbcLeftTrackPositivCv;
        public bool IsAbcRightTrackPositiv {
            get { return File.Behavior.IsAbcRightTrackPositiv ?? true; }
            set {
                File.Behavior.IsAbcRightTrackPositiv = value;
                if (DecoderInternal is IABC decoder) {
                    decoder.IsAbcRightTrackPositiv = value;
                }
                
                OnPropertyChanged(nameof(HasAbcBrakeControlInDirection));
            }
        }
        /// <summary>
        /// Follows the same reset rule as the left side: a missing product value or any exception
        /// gives false.
        /// </summary>
        public void IsAbcRightTrackPositivFactoryReset() {
            try {
                IsAbcRightTrackPositiv = File.SolderaProduct.CVs.IsAbcRightTrackPositiv.GetValueOrDefault();
            } catch (Exception) {
                IsAbcRightTrackPositiv = false;
            }
        }

        public bool HasAbcBrakeControlInDirection => (DecoderInternal as IABC)?.HasAbcBrakeControlInDirection ?? false;
        public bool IsAbcBrakeControlInDirectionEnabled {
            // An unset value reads as false, and the setter stores to File.Behavior and then to
            // the decoder, with no change notification.
            get { return File.Behavior.IsAbcBrakeControlInDirectionEnabled.GetValueOrDefault(); }
            set {
                File.Behavior.IsAbcBrakeControlInDirectionEnabled = value;
                if (DecoderInternal is IABC decoder) {
                    decoder.IsAbcBrakeControlInDirectionEnabled = value;
                }
            }
        }
        public ConfigurationVariable[] IsAbcBrakeControlInDirectionEnabledCv => (DecoderInternal as IABC)?.IsAbcBrakeControlInDirectionEnabledCv;
        /// <summary>
        /// The product's IsAbcBrakeControlInDirection value is used, and a missing value or any
        /// exception gives false.
        /// </summary>
        public void AbcBrakeControlInDirectionFactoryReset() {
            try {
                IsAbcBrakeControlInDirectionEnabled = File.SolderaProduct.CVs.IsAbcBrakeControlInDirection.GetValueOrDefault();
            } catch (Exception) {
                IsAbcBrakeControlInDirectionEnabled = false;
            }
        }

        public ConfigurationVariable[] IsAbcRightTrackPositivCv => (DecoderInternal as IABC)?.IsAbcRightTrackPositivCv;

        public bool HasAbcBrakeVoltageDifference => (DecoderInternal as IABC)?.HasAbcBrakeVoltageDifference ?? false;
        public byte AbcBrakeVoltageDifference {
            // An unset value reads as 8, the same value the factory reset uses when the product
            // gives none.
            get { return File.Behavior.AbcBrakeVoltageDifference ?? 8; }
            set {
                File.Behavior.AbcBrakeVoltageDifference = value;
                if (DecoderInternal is IABC decoder) {
                    decoder.AbcBrakeVoltageDifference = value;
                }
            }
        }
        /// <summary>
        /// Both a null product value and any exception while reading it give 8.
        /// </summary>
        public void AbcBrakeVoltageDifferenceFactoryReset() {
            try {
                AbcBrakeVoltageDifference = File.SolderaProduct.CVs.AbcBrakeVoltageDifference ?? 8;
            } catch (Exception) {
                AbcBrakeVoltageDifference = 8;
            }
        }
        public ConfigurationVariable[] AbcBrakeVoltageDifferenceCv => (DecoderInternal as IABC)?.AbcBrakeVoltageDifferenceCv;

        /// <summary>
        /// Without IABC these fall back to 0 and 0.12. Otherwise the decoder supplies both values.
        /// </summary>
        public double AbcBrakeVoltageDifferenceBaseVoltage => (DecoderInternal as IABC)?.AbcBrakeVoltageDifferenceBaseVoltage ?? 0d;
        public double AbcBrakeVoltageDifferenceMultiplier => (DecoderInternal as IABC)?.AbcBrakeVoltageDifferenceMultiplier ?? 0.12d;
        #endregion
    }
}
