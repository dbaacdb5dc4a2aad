/*
 * Keeps one function mapping's sound-slot assignments, mapping lines and selectable outputs in
 * step with its list of switching functions, Ons, whose first entry supplies the function number
 * used everywhere here. When the sound collection changes, the collection handler rewrites sound
 * slot configuration variables and each slot's Function, and may drop the sound mapping line;
 * Truncate drops whichever of the complex and sound mapping lines are unused. Driving and
 * Direction store plain fields and raise both a dedicated event and a property change.
 * PossibleOutsPhysical builds the list of assignable outputs from the decoder model's feature
 * flags, the loco mapping lines and, when present, the loco processor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Collections.Specialized;
using PriteDor.Interfaces.Project;
using Xamarin.Forms;
using BrilaTor.Models.Abstracts;
using BrilaTor.Enums;
using BrilaTor.Translation;

using static PriteDor.Models.Implementions.SolderaLocoProcessor;
using static PriteDor.Models.Implementions.DrateViaDecoder4_1Sound;
namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive
        : BaseDecoder
    {
        public partial class ZendalixIntelliDriveFunctionComplexMapping
            : IFunctionMapping
        {
            #region events
            /// <summary>
            /// Runs after the sound collection changes; InitNewSoundMappingLine is called first so
            /// that FunctionSoundMappingLine can be checked for null afterwards, and every path
            /// ends by raising a change for "Sounds".
            /// </summary>
            private void OutsSound_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                InitNewSoundMappingLine();
                if (FunctionSoundMappingLine != null)
                {
                    // A Reset carrying neither old nor new items is treated as a full clear,
                    // handled only when exactly one switching function exists; any of the 32 slot
                    // variables still pointing at that function's number is set to 255.
                    if(e.Action == NotifyCollectionChangedAction.Reset && e.OldItems == null && e.NewItems == null && Ons.Count == 1)
                    {
                        // The effective slot value is Value, or DefaultValue when Value is null.
                        // Example: Ons[0].Number is 5, slot 03 has Value null and DefaultValue 5,
                        // so it becomes 255; slot 04 with Value 7 is left as it is.
                        if ((FunctionSoundMappingLine.Soundslot01ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot01ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot01ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot02ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot02ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot02ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot03ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot03ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot03ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot04ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot04ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot04ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot05ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot05ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot05ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot06ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot06ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot06ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot07ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot07ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot07ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot08ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot08ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot08ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot09ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot09ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot09ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot10ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot10ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot10ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot11ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot11ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot11ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot12ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot12ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot12ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot13ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot13ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot13ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot14ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot14ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot14ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot15ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot15ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot15ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot16ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot16ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot16ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot17ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot17ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot17ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot18ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot18ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot18ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot19ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot19ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot19ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot20ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot20ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot20ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot21ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot21ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot21ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot22ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot22ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot22ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot23ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot23ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot23ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot24ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot24ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot24ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot25ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot25ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot25ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot26ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot26ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot26ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot27ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot27ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot27ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot28ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot28ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot28ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot29ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot29ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot29ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot30ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot30ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot30ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot31ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot31ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot31ConfigurationVariable.Value = 255;
                        }
                        if ((FunctionSoundMappingLine.Soundslot32ConfigurationVariable.Value ?? FunctionSoundMappingLine.Soundslot32ConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.Soundslot32ConfigurationVariable.Value = 255;
                        }
                    }
                    // Slots that left the collection lose their function link, so they no longer
                    // report this function.
                    if (e.OldItems != null)
                    {
                        foreach (Soundslot s in e.OldItems)
                        {
                            s.Function = null;
                        }
                    }
                    // Slots that joined are tied to the first switching function's number; this
                    // relies on Ons holding at least one entry whenever new items arrive.
                    if (e.NewItems != null)
                    {
                        foreach (Soundslot s in e.NewItems)
                        {
                            s.Function = Ons[0].Number;
                        }
                    }
                }
                // For any action other than Reset, a sound mapping line that is no longer used is
                // detached from its function key and dropped. After a Reset the line is kept even
                // if unused, so clearing the collection does not discard it.
                if (FunctionSoundMappingLine != null && e.Action != NotifyCollectionChangedAction.Reset && !FunctionSoundMappingLine.IsUsed)
                {
                    FunctionSoundMappingLine.FunctionKey = null;
                    FunctionSoundMappingLine = null;
                    // HasOffs is notified here because dropping the sound mapping line is what
                    // changes it; IsOnsMultiSelect also reads this line.
                    OnPropertyChanged(nameof(HasOffs));
                }
                OnPropertyChanged("Sounds");
            }
            #endregion
            /// <summary>
            /// Every instance of this type reports that it can be removed; derived types may
            /// override this.
            /// </summary>
            public virtual bool CanRemove
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Removal is delegated to Clear and always reports success; derived types may override
            /// both this and CanRemove.
            /// </summary>
            public virtual bool Remove()
            {
                Clear();
                return true;
            }

            /// <summary>
            /// Releases only the mapping lines that are not in use: each is cleared before its
            /// reference is set to null. Lines still in use stay attached, and the method returns
            /// true in every case.
            /// </summary>
            public bool Truncate()
            {
                if (FunctionComplexMappingLine != null && !FunctionComplexMappingLine.IsUsed)
                {
                    FunctionComplexMappingLine.Clear();
                    FunctionComplexMappingLine = null;
                }
                if (FunctionSoundMappingLine != null && !FunctionSoundMappingLine.IsUsed)
                {
                    FunctionSoundMappingLine.Clear();
                    FunctionSoundMappingLine = null;
                }
                // A full garbage collection is forced after the references are released, so every
                // call pays that cost.
                GC.Collect();
                return true;
            }

            #region properties
            /// <summary>
            /// Set only from inside this class.
            /// </summary>
            public int Index
            {
                get;
                private set;
            }
            /// <summary>
            /// The display name follows the first switching function, so it changes whenever Ons
            /// changes.
            /// </summary>
            public string Name
            {
                get
                {
                    // With no switching functions, the translated "label.newFunctionMapping" text
                    // is shown; the false argument is passed through to GetTranslation as is.
                    if(Ons.Count==0)
                    {
                        return Translation.GetTranslation("label.newFunctionMapping", false);
                    }
                    // Example: a first function with Number 3 and Name "Horn" gives "F3-Horn".
                    return $"F{Ons[0].Number}-{Ons[0].Name}";
                }
                // The assigned value is ignored; setting Name only raises a change notification so
                // bindings read the computed name again.
                set
                {
                    OnPropertyChanged(nameof(Name));
                }
            }

            /// <summary>
            /// Several switching functions may be picked only while no sound mapping line exists;
            /// once one does, the selection is limited.
            /// </summary>
            public bool IsOnsMultiSelect
            {
                get
                {
                    return FunctionSoundMappingLine == null;
                }
            }

            /// <summary>
            /// Get-only auto property, so its value can be assigned only during construction.
            /// </summary>
            public bool HasShiftMode
            {
                get;
            }

            /// <summary>
            /// The getter always returns false, and the setter only reassigns its own parameter, so
            /// setting this has no effect on any state.
            /// </summary>
            public bool IsShiftMode
            {
                get
                {
                    return false;
                }
                set
                {
                    value = false;
                }                
            }

            /// <summary>
            /// Assigned only from inside this class.
            /// </summary>
            public PriteDor.Interfaces.Project.IFunctionKey[] PossibleSwitchingFunctions
            {
                get;
                private set;
            }

            #region Driving
            public event EventHandler<EventArgs> DrivingChanged;
            /// <summary>
            /// Raises DrivingChanged first, then the property change for Driving, so event
            /// subscribers run before bindings update.
            /// </summary>
            protected void OnDrivingChanged(EventArgs e)
            {
                DrivingChanged?.Invoke(this, e);
                OnPropertyChanged(nameof(Driving));
            }
            /// <summary>
            /// Null means no driving condition is set. PossibleOutsPhysical offers the loco
            /// processor connectors only in that state.
            /// </summary>
            public bool? Driving
            {
                get
                {
                    return driving;
                }
                // Stores the value and notifies on every assignment, even when the value has not
                // changed.
                set
                {
                    driving = value;
                    OnDrivingChanged(new EventArgs());
                }
            }

            /// <summary>
            /// Always returns null.
            /// </summary>
            public ConfigurationVariable[] IsShiftModeCv
            {
                get
                {
                    return null;
                }
            }
            #endregion
            #region Direction
            public event EventHandler<EventArgs> DirectionChanged;           
            /// <summary>
            /// Same order as OnDrivingChanged: DirectionChanged is raised first, then the property
            /// change for Direction.
            /// </summary>
            protected void OnDirectionChanged(EventArgs e)
            {
                DirectionChanged?.Invoke(this, e);
                OnPropertyChanged(nameof(Direction));
            }
            /// <summary>
            /// Nullable; the setter notifies on every assignment, whether or not the value changed,
            /// in the same way as Driving.
            /// </summary>
            public eDirections? Direction
            {
                get
                {
                    return direction;
                }
                set
                {
                    direction = value;
                    OnDirectionChanged(new EventArgs());
                }
            }
            #endregion

            /// <summary>
            /// Builds a new list on every read. Entries are added in a fixed order: the two AUX0
            /// outputs, the AUX outputs the model supports, nine SUSI entries, one output per loco
            /// mapping line and, when allowed, free loco processor outputs.
            /// </summary>
            public eConnectorName[] PossibleOutsPhysical
            {
                get
                {
                    // Without a switching function, no output can be offered, so an empty array is
                    // returned.
                    if(Ons.Count==0)
                    {
                        return new eConnectorName[0];
                    }

                    List<eConnectorName> ret = new List<eConnectorName>();
                    
                    // Front and rear AUX0 are offered whatever the decoder model's feature flags
                    // say.
                    ret.Add(eConnectorPhysical.AUX0_FRONT);
                    ret.Add(eConnectorPhysical.AUX0_REAR);
                    // Each further AUX output appears only when the decoder model reports the
                    // matching connector feature.
                    if (Decoder.Decoder.Model.HasFeatureConnectorA1)
                    {
                        ret.Add(eConnectorPhysical.AUX1);
                    }
                    if (Decoder.Decoder.Model.HasFeatureConnectorA2)
                    {
                        ret.Add(eConnectorPhysical.AUX2);
                    }
                    // AUX3 and AUX4 also need SUSI not to be used as an auxiliary. Example: a
                    // model with A1 and A3 and SusiAsAuxiliary set gives AUX0_FRONT, AUX0_REAR,
                    // AUX1 and then the SUSI entries, with AUX3 left out.
                    if (Decoder.Decoder.Model.HasFeatureConnectorA3 &&
                        !Decoder.Decoder.Model.HasFeatureSusiAsAuxiliary)
                    {
                        ret.Add(eConnectorPhysical.AUX3);
                    }
                    if (Decoder.Decoder.Model.HasFeatureConnectorA4 &&
                        !Decoder.Decoder.Model.HasFeatureSusiAsAuxiliary)
                    {
                        ret.Add(eConnectorPhysical.AUX4);
                    }
                    if (Decoder.Decoder.Model.HasFeatureConnectorA5)
                    {
                        ret.Add(eConnectorPhysical.AUX5);
                    }
                    if (Decoder.Decoder.Model.HasFeatureConnectorA6)
                    {
                        ret.Add(eConnectorPhysical.AUX6);
                    }
                    if (Decoder.Decoder.Model.HasFeatureConnectorA7)
                    {
                        ret.Add(eConnectorPhysical.AUX7);
                    }
                    if (Decoder.Decoder.Model.HasFeatureConnectorA8)
                    {
                        ret.Add(eConnectorPhysical.AUX8);
                    }
                    // The SUSI clock, data and function entries F22 to F28 are always appended
                    // after the AUX outputs.
                    ret.AddRange(new eConnectorName[]
                    {
                        eConnectorPhysical.SUSICLK,
                        eConnectorPhysical.SUSIDATA,
                        eConnectorPhysical.SUSIF22,
                        eConnectorPhysical.SUSIF23,
                        eConnectorPhysical.SUSIF24,
                        eConnectorPhysical.SUSIF25,
                        eConnectorPhysical.SUSIF26,
                        eConnectorPhysical.SUSIF27,
                        eConnectorPhysical.SUSIF28,
                    });

                    // Each loco mapping line adds only the first entry of its OutsPhysical, so
                    // every line needs at least one physical output.
                    for (int i = 0; i < LocoMappingLines.Count; i++)
                    {
                        ret.Add(LocoMappingLines[i].OutsPhysical[0]);
                    }
                    // Loco processor connectors are offered only when a loco processor exists and
                    // Driving is null.
                    if (Decoder.LocoProcessor.HasLocoProcessor)
                    {
                        if (!Driving.HasValue)
                        {
                            foreach (eConnectorName cn in new eConnectorName[] {
                                    eConnectorPhysical.LocoA1,
                                    eConnectorPhysical.LocoA2,
                                    eConnectorPhysical.LocoA3,
                                    eConnectorPhysical.LocoA4,
                                    eConnectorPhysical.LocoA5,
                                    eConnectorPhysical.LocoA6,
                                })
                            {
                                // For each of LocoA1 to LocoA6, a connector is added only when the
                                // processor returns a SolderaLocoProcessorFunctionMapping for it
                                // that is not in use; any other result, or a mapping in use, is
                                // skipped.
                                if (Decoder.LocoProcessor.GetFunctionMappingForConnector(cn) is SolderaLocoProcessorFunctionMapping l &&
                                    !l.IsUsed)
                                {
                                    ret.Add(l.OutsPhysical[0]);
                                }
                            }
                        }
                    }
                    // The array is a fresh copy, so callers may change it without affecting later
                    // reads.
                    return ret.ToArray();
                }
            }
            #endregion
        }
    }
}
