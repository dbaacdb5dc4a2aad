/*
 * Builds function mappings for a ZendalixIntelliDrive decoder out of up to three optional source
 * lines: a function mapping line, a sound mapping line and a loco processor mapping line. The
 * sound mapping part scans all 32 sound slot configuration variables and reports the ones whose
 * effective value equals the mapping's function key number. The complex mapping constructor first
 * fills its Ons, Offs, direction and output collections from whichever lines are non-null. Only
 * after that does it subscribe change handlers, so the initial filling raises none of them. Extra
 * co-processor handlers are wired only when the decoder reports a loco processor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;
using BrilaTor;
using PriteDor.Interfaces.Project;
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Exceptions;
using System.Linq;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive
    {
        #region Sound

        public partial class DrateViaDecoder4_1SoundFunctionMapping
        {
            #region properties public

            /// <summary>
            /// Each read rebuilds the result from the current slot values, so it always reflects
            /// the latest configuration, but every read checks all 32 slots again.
            /// </summary>
            public ConfigurationVariable[] OutsSoundCv
            {
                get
                {
                    // Slots are tested in order 01 to 32, so the returned array is in ascending
                    // slot order. Each slot is added at most once, but several slots can match the
                    // same key.
                    var ret = new List<ConfigurationVariable>();
                    // A null FunctionKey yields an empty array rather than null, so callers can
                    // enumerate the result without a null check.
                    if (FunctionKey != null)
                    {
                        // One local is reused for every slot. It is reassigned before each
                        // comparison, so no value carries over from the previous slot.
                        var v = Soundslot01ConfigurationVariable.Value;
                        // The effective value is Value if it is set, otherwise DefaultValue. For
                        // example, if slot 01 has Value null, DefaultValue 7 and
                        // FunctionKey.Number is 7, slot 01 is included. If Value is 3, the default
                        // is ignored and the slot is skipped.
                        if ((v ?? Soundslot01ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            // A newly constructed ConfigurationVariable, built from the slot
                            // variable and true, is added instead of the slot variable itself.
                            ret.Add(new ConfigurationVariable(Soundslot01ConfigurationVariable, true));
                        }

                        v = Soundslot02ConfigurationVariable.Value;
                        if ((v ?? Soundslot02ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot02ConfigurationVariable, true));
                        }

                        v = Soundslot03ConfigurationVariable.Value;
                        if ((v ?? Soundslot03ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot03ConfigurationVariable, true));
                        }
                        v = Soundslot04ConfigurationVariable.Value;
                        if ((v ?? Soundslot04ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot04ConfigurationVariable, true));
                        }
                        v = Soundslot05ConfigurationVariable.Value;
                        if ((v ?? Soundslot05ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot05ConfigurationVariable, true));
                        }
                        v = Soundslot06ConfigurationVariable.Value;
                        if ((v ?? Soundslot06ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot06ConfigurationVariable, true));
                        }
                        v = Soundslot07ConfigurationVariable.Value;
                        if ((v ?? Soundslot07ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot07ConfigurationVariable, true));
                        }
                        v = Soundslot08ConfigurationVariable.Value;
                        if ((v ?? Soundslot08ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot08ConfigurationVariable, true));
                        }
                        v = Soundslot09ConfigurationVariable.Value;
                        if ((v ?? Soundslot09ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot09ConfigurationVariable, true));
                        }
                        v = Soundslot10ConfigurationVariable.Value;
                        if ((v ?? Soundslot10ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot10ConfigurationVariable, true));
                        }
                        v = Soundslot11ConfigurationVariable.Value;
                        if ((v ?? Soundslot11ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot11ConfigurationVariable, true));
                        }
                        v = Soundslot12ConfigurationVariable.Value;
                        if ((v ?? Soundslot12ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot12ConfigurationVariable, true));
                        }
                        v = Soundslot13ConfigurationVariable.Value;
                        if ((v ?? Soundslot13ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot13ConfigurationVariable, true));
                        }
                        v = Soundslot14ConfigurationVariable.Value;
                        if ((v ?? Soundslot14ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot14ConfigurationVariable, true));
                        }
                        v = Soundslot15ConfigurationVariable.Value;
                        if ((v ?? Soundslot15ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot15ConfigurationVariable, true));
                        }
                        v = Soundslot16ConfigurationVariable.Value;
                        if ((v ?? Soundslot16ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot16ConfigurationVariable, true));
                        }
                        v = Soundslot17ConfigurationVariable.Value;
                        if ((v ?? Soundslot17ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot17ConfigurationVariable, true));
                        }
                        v = Soundslot18ConfigurationVariable.Value;
                        if ((v ?? Soundslot18ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot18ConfigurationVariable, true));
                        }
                        v = Soundslot19ConfigurationVariable.Value;
                        if ((v ?? Soundslot19ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot19ConfigurationVariable, true));
                        }
                        v = Soundslot20ConfigurationVariable.Value;
                        if ((v ?? Soundslot20ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot20ConfigurationVariable, true));
                        }
                        v = Soundslot21ConfigurationVariable.Value;
                        if ((v ?? Soundslot21ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot21ConfigurationVariable, true));
                        }
                        v = Soundslot22ConfigurationVariable.Value;
                        if ((v ?? Soundslot22ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot22ConfigurationVariable, true));
                        }
                        v = Soundslot23ConfigurationVariable.Value;
                        if ((v ?? Soundslot23ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot23ConfigurationVariable, true));
                        }
                        v = Soundslot24ConfigurationVariable.Value;
                        if ((v ?? Soundslot24ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot24ConfigurationVariable, true));
                        }
                        v = Soundslot25ConfigurationVariable.Value;
                        if ((v ?? Soundslot25ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot25ConfigurationVariable, true));
                        }
                        v = Soundslot26ConfigurationVariable.Value;
                        if ((v ?? Soundslot26ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot26ConfigurationVariable, true));
                        }
                        v = Soundslot27ConfigurationVariable.Value;
                        if ((v ?? Soundslot27ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot27ConfigurationVariable, true));
                        }
                        v = Soundslot28ConfigurationVariable.Value;
                        if ((v ?? Soundslot28ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot28ConfigurationVariable, true));
                        }
                        v = Soundslot29ConfigurationVariable.Value;
                        if ((v ?? Soundslot29ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot29ConfigurationVariable, true));
                        }
                        v = Soundslot30ConfigurationVariable.Value;
                        if ((v ?? Soundslot30ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot30ConfigurationVariable, true));
                        }
                        v = Soundslot31ConfigurationVariable.Value;
                        if ((v ?? Soundslot31ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot31ConfigurationVariable, true));
                        }
                        v = Soundslot32ConfigurationVariable.Value;
                        if ((v ?? Soundslot32ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            ret.Add(new ConfigurationVariable(Soundslot32ConfigurationVariable, true));
                        }
                    }
                    // A fresh array is returned on each call, so changing its contents does not
                    // alter the internal list or the next result.
                    return ret.ToArray();
                }
            }

            #endregion
        }

        #endregion

        #region Support classes

        public partial class ZendalixIntelliDriveFunctionComplexMapping : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            #region private vars

            private bool? driving;
            /// <summary>
            /// Stays null unless a loco mapping line is supplied. In that case the constructor
            /// copies that line's direction here.
            /// </summary>
            private eDirections? direction;

            #endregion

            #region properties public - backlinks

            /// <summary>
            /// Set once by the constructor. It must be non-null, because the constructor calls
            /// GetFunctionKeys and LocoProcessor on it.
            /// </summary>
            public ZendalixIntelliDrive Decoder
            {
                private set;
                get;
            }

            #endregion

            #region properties public - parsed fm Values for con- and late functions

            /// <summary>
            /// Only set by the private setter, so it can be assigned only from inside this class,
            /// for example while initialising from a function mapping line.
            /// </summary>
            public ZendalixIntelliDriveFunctionComplexMappingLine FunctionComplexMappingLine
            {
                private set;
                get;
            }

            /// <summary>
            /// Like FunctionComplexMappingLine, this can only be assigned from inside the class. It
            /// is expected to be filled when a sound mapping line is passed in.
            /// </summary>
            public DrateViaDecoder4_1SoundFunctionMapping FunctionSoundMappingLine
            {
                private set;
                get;
            }

            /// <summary>
            /// Starts as an empty collection, so it is never null even when no loco mapping line is
            /// supplied.
            /// </summary>
            public ObservableCollection<SolderaLocoProcessor.SolderaLocoProcessorFunctionMapping> LocoMappingLines
            {
                private set;
                get;
            } = new ObservableCollection<SolderaLocoProcessor.SolderaLocoProcessorFunctionMapping>();

            /// <summary>
            /// These collections are created by field initialisers, which run before the
            /// constructor body. That lets the constructor add to Ons and Offs right away.
            /// </summary>
            public IFunctionMappingOns Ons { get; } = new ZendalixIntelliDriveFunctionComplexMappingOns();
            public IFunctionMappingOffs Offs { get; } = new ZendalixIntelliDriveFunctionComplexMappingOffs();
            public IFunctionMappingOutsPhysical OutsPhysical { get; } = new ZendalixIntelliDriveFunctionComplexMappingOutsPhysical();
            public IFunctionMappingOutsLogical OutsLogical { get; } = new ZendalixIntelliDriveFunctionComplexMappingOutsLogical();
            /// <summary>
            /// Unlike the other output collections this one has a private setter, so it can be
            /// replaced from inside the class. The CollectionChanged handler the constructor
            /// attaches stays on whichever instance is present at that moment.
            /// </summary>
            public IFunctionMappingOutsSound OutsSound { get; private set; } = new ZendalixIntelliDriveFunctionComplexMappingOutsSound();

            #endregion

            #region CONS

            /// <summary>
            /// Any of the three line arguments may be null, and each one only drives its own
            /// initialisation step. Passing all three as null still gives a working mapping with
            /// empty collections and key choices taken from the decoder.
            /// </summary>
            public ZendalixIntelliDriveFunctionComplexMapping(ZendalixIntelliDrive decoder, ZendalixIntelliDriveFunctionComplexMappingLine fmLine, DrateViaDecoder4_1SoundFunctionMapping smLine, SolderaLocoProcessor.SolderaLocoProcessorFunctionMapping lmLine)
            {
                // The index starts at zero. Code outside the constructor is left to assign the
                // real position.
                Index = 0;

                Decoder = decoder;

                // The function mapping line is applied first, before sound and loco data. Anything
                // the later steps add to the same collections ends up after its entries.
                if (fmLine != null)
                {
                    InitFromFunctionMappingLine(fmLine);
                }

                // The sound mapping is applied second, after the function mapping line and before
                // the loco mapping.
                if (smLine != null)
                {
                    InitFromSoundMapping(smLine);
                }

                if (lmLine != null)
                {
                    // Ons are copied one by one, keeping their source order. No CollectionChanged
                    // handler is attached yet, so these additions trigger no update logic.
                    for (var i = 0; i < lmLine.Ons.Count; i++)
                    {
                        Ons.Add(lmLine.Ons[i]);
                    }

                    // Offs are copied the same way and likewise raise no handlers, since
                    // subscription happens further down.
                    for (var i = 0; i < lmLine.Offs.Count; i++)
                    {
                        Offs.Add(lmLine.Offs[i]);
                    }

                    // The backing field is assigned directly, and DirectionChanged has no handlers
                    // attached yet, so taking over the loco line's direction causes no change
                    // processing.
                    direction = lmLine.Direction;
                    
                    // This runs after Ons, Offs and direction have been copied, so the loco
                    // mapping initialisation can rely on them already being in place.
                    InitFromLocoMapping(lmLine,true);
                }

                // Filled after all initialisation from the decoder's current function keys.
                // Because Decoder is dereferenced here without a check, a null decoder fails at
                // this point.
                PossibleSwitchingFunctions = Decoder.GetFunctionKeys();

                // Handlers are subscribed only now, after every collection has been filled. From
                // here on, changes made by callers trigger them, while the constructor's own
                // filling did not.
                Ons.CollectionChanged += Ons_CollectionChanged;
                Offs.CollectionChanged += Offs_CollectionChanged;
                DirectionChanged += FunctionMapping_DirectionChanged;
                DrivingChanged += FunctionMapping_DrivingChanged;
                OutsPhysical.CollectionChanged += OutsPhysical_CollectionChanged;
                OutsLogical.CollectionChanged += OutsLogical_CollectionChanged;
                // OutsLogical gets two handlers. As with any multicast event, both run on each
                // change, in subscription order: the general one first, then the sound one.
                OutsLogical.CollectionChanged += OutsLogical_Sound_CollectionChanged;
                OutsSound.CollectionChanged += OutsSound_CollectionChanged;

                // When a loco processor is present, these handlers are added on top of the general
                // ones rather than in their place. On each change to OutsPhysical, and on each
                // direction change, the general handler runs first and the co-processor handler
                // runs after it.
                if (Decoder.LocoProcessor.HasLocoProcessor)
                {
                    OutsPhysical.CollectionChanged += OutsPhysical_CoProcessor_CollectionChanged;
                    DirectionChanged += FunctionMapping_CoProcessor_DirectionChanged;
                }
            }

            #endregion
        }

        #endregion
    }
}
