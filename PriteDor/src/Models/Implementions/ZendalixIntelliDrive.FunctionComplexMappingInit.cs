/*
 * Keeps a function mapping's settings (on keys, off keys, direction, driving condition and
 * outputs) in step with up to three backing records: a complex mapping line of configuration
 * variables, a sound mapping line, and any number of co-processor loco mapping lines. The Init
 * methods attach or build these records and then replay the change handlers so the new record
 * picks up the mapping's current state. The handlers in the region below turn each change into
 * configuration-variable values on the complex line, a function key on the sound line, or copied
 * key lists on every loco line. All three records are reached through the mapping's own
 * properties, so a handler does nothing for a record that is still null.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using BrilaTor.Enums;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation,
                                                  IIntellimatic, IABC, IDC, IConstantBrakingDistance, IShuntingTango, IConnectors, IAdvancedConnectorSettings,
                                                  IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling,
                                                  ISmokeUnit, IServo1, IServo2, IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID,
                                                  IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement, INotifyPropertyChanged, ISimulation, IReset,
                                                  IEngineSpeedRate2, IEngineSpeedRate3
    {
        public partial class ZendalixIntelliDriveFunctionComplexMapping: IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            /// <summary>
            /// Claims the first free complex mapping slot among numbers 1 to 32 and fills it with
            /// this mapping's current state; if all 32 slots are in use, nothing is assigned and
            /// the mapping keeps no complex line.
            /// </summary>
            public void InitNewFunctionMappingLine()
            {
                // An existing line is kept, so calling this again never moves the mapping to
                // another slot.
                if (this.FunctionComplexMappingLine is not null)
                    return;

                // Each candidate line is built for slot u and reports through IsUsed whether the
                // decoder already holds a mapping there; the loop stops at the first free one.
                for (byte u = 1; u < 33; u++)
                {
                    var fmnewLine = new ZendalixIntelliDriveFunctionComplexMappingLine(this.Decoder, u);
                    if (fmnewLine.IsUsed == false)
                    {
                        this.FunctionComplexMappingLine = fmnewLine;
                        // The handlers are called by hand with Reset so the empty slot's variables
                        // are written from the current Ons, Offs, direction, driving and output
                        // lists rather than left at whatever the slot held.
                        this.Ons_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                        this.Offs_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                        this.FunctionMapping_DirectionChanged(this, new EventArgs());
                        this.FunctionMapping_DrivingChanged(this, new EventArgs());
                        this.OutsPhysical_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                        this.OutsLogical_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                        break;
                    }
                }
            }

            /// <summary>
            /// Adopts an existing sound mapping record and rebuilds the on key and sound outputs
            /// from it. When Ons is empty, the record's function key becomes the single on key.
            /// Sound outputs are only derived for a plain mapping: exactly one on key, no off keys,
            /// and no driving or direction condition.
            /// </summary>
            public void InitFromSoundMapping(DrateViaDecoder4_1SoundFunctionMapping smLine)
            {
                this.FunctionSoundMappingLine = smLine;
                // The null-forgiving operator means a sound record without a function key would
                // add null to Ons.
                if (this.Ons.Count == 0)
                    this.Ons.Add(this.FunctionSoundMappingLine.FunctionKey!);
                // Example: a record with key F7 on a fresh mapping gives Ons = {F7} and Offs
                // empty, so this branch runs and looks for volume, fader and slot matches on F7.
                if (this.Ons.Count == 1 && this.Offs.Count == 0)
                {
                    if (this.Driving is null)
                    {
                        if (this.Direction is null)
                        {
                            // The decoder's volume-control key and sound-fader key show up as
                            // logical outputs when they match the on key. Both checks assume the
                            // decoder is a DrateViaDecoder4_1Sound; the cast throws for any
                            // other type.
                            if (((DrateViaDecoder4_1Sound)this.Decoder).FunctionKeyForVolumeControl is not null)
                                if (((DrateViaDecoder4_1Sound)this.Decoder).FunctionKeyForVolumeControl!.Number.Equals(this.Ons[0].Number))
                                    this.OutsLogical.Add(eConnectorLogical.VolumeControl);

                            if (((DrateViaDecoder4_1Sound)this.Decoder).FunctionKeyForSoundFader is not null)
                                if (((DrateViaDecoder4_1Sound)this.Decoder).FunctionKeyForSoundFader!.Number.Equals(this.Ons[0].Number))
                                    this.OutsLogical.Add(eConnectorLogical.Mute);

                            // Every sound slot whose Function number equals the single on key
                            // becomes a sound output of this mapping, so several slots on one key
                            // are all added.
                            var soundItems = ((DrateViaDecoder4_1Sound)this.Decoder).GetSoundslots();
                            for (int i = 0; i < soundItems.Length; i++)
                            {
                                // Any exception for one slot, such as an item that is not a
                                // Soundslot, is swallowed and the loop moves on to the next slot.
                                try
                                {
                                    if (((DrateViaDecoder4_1Sound.Soundslot)soundItems[i]).Function ==
                                        this.Ons[0].Number)
                                    {
                                        this.OutsSound.Add(soundItems[i]);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }

            }

            /// <summary>
            /// Creates a sound mapping record for this mapping when none exists yet. The decoder
            /// must have sound, and the mapping must be plain enough for a sound line to express:
            /// one on key, no off keys, no driving or direction condition. Otherwise it returns
            /// without change.
            /// </summary>
            public void InitNewSoundMappingLine()
            {
                if (this.FunctionSoundMappingLine is not null)
                    return;


                // Decoders that do not implement ISounds, or report HasSound false, never receive
                // a sound line.
                if (this.Decoder is not ISounds)
                    return;
                if ((this.Decoder as ISounds)!.HasSound == false)
                    return;

                if (this.Ons.Count == 1 && this.Offs.Count == 0)
                    if (this.Driving is null)
                        if (this.Direction is null)
                        {
                            // The new record is keyed by the single on key, which the checks above
                            // guarantee exists.
                            this.FunctionSoundMappingLine = new DrateViaDecoder4_1SoundFunctionMapping(this.Decoder, this.Ons[0]);
                            // Both sound-related handlers are replayed with Reset so the new
                            // record picks up the logical sound outputs and sound slots already
                            // chosen on this mapping.
                            this.OutsLogical_Sound_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                            this.OutsSound_CollectionChanged(this,
                                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                        }
            }

            /// <summary>
            /// Joins one co-processor loco mapping line to this mapping and takes over its first
            /// physical output. Several loco lines can be joined in turn, and each one later
            /// receives the mapping's Ons, Offs and direction.
            /// </summary>
            public void InitFromLocoMapping(SolderaLocoProcessor.SolderaLocoProcessorFunctionMapping lmLine, bool firstInit = false)
            {
                // The co-processor handlers are detached first so that adding the output below
                // does not trigger them and push state back into the loco lines. The detach also
                // makes the later attach a single subscription, however often this is called.
                this.OutsPhysical.CollectionChanged -= this.OutsPhysical_CoProcessor_CollectionChanged;
                this.DirectionChanged -= this.FunctionMapping_CoProcessor_DirectionChanged;

                // No duplicate check is made here, so passing the same line twice lists it twice
                // and every later copy runs for it twice.
                this.LocoMappingLines.Add(lmLine);

                // Only OutsPhysical[0] is taken, so a line with an empty output list throws, and
                // an output already present is not added a second time.
                if (this.OutsPhysical.Contains(lmLine.OutsPhysical[0]) == false)
                    this.OutsPhysical.Add(lmLine.OutsPhysical[0]);

                // With firstInit true the co-processor handlers stay detached; a later call with
                // firstInit false attaches them.
                if (firstInit == false)
                {
                    this.OutsPhysical.CollectionChanged += this.OutsPhysical_CoProcessor_CollectionChanged;
                    this.DirectionChanged += this.FunctionMapping_CoProcessor_DirectionChanged;
                }
            }

            #region event to properties settings

            /// <summary>
            /// Writes the tri-state Driving value as two flags on the complex line: true gives go 1
            /// and stop 0, false gives go 0 and stop 1, and null clears both so the mapping acts
            /// whether or not the engine is driving.
            /// </summary>
            private void FunctionMapping_DrivingChanged(object sender, EventArgs e)
            {
                if (this.FunctionComplexMappingLine is not null)
                {
                    // Driving is compared with true and false explicitly because it can be null,
                    // and null must fall to the last branch.
                    if (this.Driving == true)
                    {
                        this.FunctionComplexMappingLine.DrivingGoConfigurationVariable.Value = 1;
                        this.FunctionComplexMappingLine.DrivingStopConfigurationVariable.Value = 0;
                    }
                    else
                    {
                        if (this.Driving == false)
                        {
                            this.FunctionComplexMappingLine.DrivingGoConfigurationVariable.Value = 0;
                            this.FunctionComplexMappingLine.DrivingStopConfigurationVariable.Value = 1;
                        }
                        else
                        {
                            this.FunctionComplexMappingLine.DrivingGoConfigurationVariable.Value = 0;
                            this.FunctionComplexMappingLine.DrivingStopConfigurationVariable.Value = 0;
                        }
                    }
                }
            }
            /// <summary>
            /// Writes Direction as two flags on the complex line: Forward gives forward 1 and
            /// backward 0, Backward gives the reverse, and any other value, null included, clears
            /// both.
            /// </summary>
            private void FunctionMapping_DirectionChanged(object sender, EventArgs e)
            {
                if (this.FunctionComplexMappingLine is not null)
                {
                    if (this.Direction == eDirections.Forward)
                    {
                        this.FunctionComplexMappingLine.DirectionForwardConfigurationVariable.Value = 1;
                        this.FunctionComplexMappingLine.DirectionBackwardConfigurationVariable.Value = 0;
                    }
                    else
                    {
                        if (this.Direction == eDirections.Backward)
                        {
                            this.FunctionComplexMappingLine.DirectionForwardConfigurationVariable.Value = 0;
                            this.FunctionComplexMappingLine.DirectionBackwardConfigurationVariable.Value = 1;
                        }
                        else
                        {
                            this.FunctionComplexMappingLine.DirectionForwardConfigurationVariable.Value = 0;
                            this.FunctionComplexMappingLine.DirectionBackwardConfigurationVariable.Value = 0;
                        }
                    }
                }
            }
            /// <summary>
            /// Pushes the mapping's direction to every joined loco line. Only the property is set
            /// here; no configuration variable is written on those lines.
            /// </summary>
            private void FunctionMapping_CoProcessor_DirectionChanged(object sender, EventArgs e)
            {
                for (int i = 0; i < this.LocoMappingLines.Count; i++)
                {
                    this.LocoMappingLines[i].Direction = this.Direction;
                }
            }

            /// <summary>
            /// Mirrors the on keys into every backing record and then raises PropertyChanged for
            /// Ons. The event arguments are ignored, so each call rewrites the full state
            /// regardless of what changed.
            /// </summary>
            private void Ons_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
            {
                // The key numbers are read once into an array and searched with Array.IndexOf for
                // each function below.
                var arr = this.Ons.GetList();
                if (this.FunctionComplexMappingLine is not null)
                {
                    // Each of F0 to F28 gets its own flag, 1 when present and 0 when absent.
                    // Example: Ons = {F1, F5} sets OnF1 and OnF5 to 1 and the other 27 flags to 0.
                    // Key numbers above 28 have no flag and are not written.
                    this.FunctionComplexMappingLine.OnF0ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)0) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF1ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)1) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF2ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)2) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF3ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)3) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF4ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)4) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF5ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)5) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF6ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)6) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF7ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)7) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF8ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)8) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF9ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)9) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF10ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)10) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF11ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)11) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF12ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)12) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF13ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)13) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF14ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)14) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF15ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)15) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF16ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)16) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF17ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)17) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF18ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)18) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF19ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)19) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF20ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)20) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF21ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)21) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF22ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)22) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF23ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)23) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF24ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)24) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF25ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)25) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF26ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)26) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF27ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)27) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OnF28ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)28) < 0 ? 0 : 1);

                }

                // A sound line holds exactly one function key, so it follows Ons only when the
                // list has one or zero entries.
                if (this.FunctionSoundMappingLine is not null)
                {
                    // With one key, the key object is looked up again on the decoder by number.
                    // The sound-output handler is then called as a Replace that lists the current
                    // sound outputs as new items, so they are re-applied under the new key.
                    if (arr.Length == 1)
                    {
                        this.FunctionSoundMappingLine.FunctionKey = this.Decoder.GetFunctionKey(arr[0]);
                        OutsSound_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, this.OutsSound.ToArray(), new ISoundslot[0]));
                    }
                    else
                    {
                        // With two or more on keys the sound line keeps its previous key; only an
                        // empty list clears it to null.
                        if (arr.Length == 0)
                            this.FunctionSoundMappingLine.FunctionKey = null;
                    }
                }

                // Each loco line's on list is cleared and refilled in the same order as Ons, then
                // told to rewrite its key variables, so the loco lines always hold a full copy
                // rather than a merge.
                for (int i = 0; i < this.LocoMappingLines.Count; i++)
                {
                    this.LocoMappingLines[i].Ons.Clear();
                    for (int j = 0; j < this.Ons.Count; j++)
                    {
                        this.LocoMappingLines[i].Ons.Add(this.Ons[j]);
                    }
                    this.LocoMappingLines[i].SetFunctionKeyConfigurationVariable();
                }

                // Raised last, after all records are updated, so listeners read the new state.
                this.OnPropertyChanged("Ons");
            }

            /// <summary>
            /// Mirrors the off keys the same way Ons_CollectionChanged mirrors the on keys, except
            /// that the sound line is left alone because it has no off keys.
            /// </summary>
            private void Offs_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
            {
                var arr = this.Offs.GetList();
                if (this.FunctionComplexMappingLine is not null)
                {
                    // Same F0 to F28 flag scheme as for the on keys. Example: Offs = {F0} sets
                    // OffF0 to 1 and every other off flag to 0.
                    this.FunctionComplexMappingLine.OffF0ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)0) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF1ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)1) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF2ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)2) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF3ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)3) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF4ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)4) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF5ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)5) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF6ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)6) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF7ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)7) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF8ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)8) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF9ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)9) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF10ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)10) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF11ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)11) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF12ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)12) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF13ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)13) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF14ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)14) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF15ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)15) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF16ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)16) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF17ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)17) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF18ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)18) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF19ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)19) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF20ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)20) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF21ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)21) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF22ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)22) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF23ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)23) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF24ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)24) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF25ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)25) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF26ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)26) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF27ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)27) < 0 ? 0 : 1);
                    this.FunctionComplexMappingLine.OffF28ConfigurationVariable.Value = (byte?)(Array.IndexOf(arr, (byte)28) < 0 ? 0 : 1);
                }
                // Off lists on the loco lines are replaced wholesale in the same order as Offs
                // before each line rewrites its key variables.
                for (int i = 0; i < this.LocoMappingLines.Count; i++)
                {
                    this.LocoMappingLines[i].Offs.Clear();
                    for (int j = 0; j < this.Offs.Count; j++)
                    {
                        this.LocoMappingLines[i].Offs.Add(this.Offs[j]);
                    }
                    this.LocoMappingLines[i].SetFunctionKeyConfigurationVariable();
                }

                // Raised only after the complex and loco lines have been rewritten.
                this.OnPropertyChanged("Offs");
            }


            #endregion
        }
    }
}
