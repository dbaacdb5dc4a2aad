/*
 * Overwrites one decoder sound slot with the content of a product-database sound template, and
 * exposes the slot's stages and their transitions through the project-level sound interfaces.
 * ReplaceWithTemplate empties the slot's states, variables and abort actions, appends the
 * template's samples to the decoder's sample table under fresh ids, then rebuilds variables,
 * states and abort actions, with each state built through an old-to-new sample id map. It also
 * renames and configures a function key, but only when exactly one suitable function mapping
 * starts the slot. SoundslotPart wraps one state, SoundslotRedirect wraps one of that state's
 * transitions, and SoundslotRedirectCondition wraps one condition of a transition. SoundslotPart
 * copies the state's Id at construction, while its drive-lock and steam-sync flags and the
 * redirect's priority and immediacy read and write straight through to the wrapped objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System.Runtime.CompilerServices;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, INotifyPropertyChanged, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        public partial class SmartDecoderXP5_1Soundslot : PriteDor.Interfaces.Project.Sound.ISoundslot, INotifyPropertyChanged
        {
            /// <summary>
            /// Returns false and changes nothing when the slot cannot be replaced; otherwise it
            /// rebuilds the slot in place and returns true. The only await is the short delay after
            /// clearing, so the method runs synchronously up to that point.
            /// </summary>
            public async Task<bool> ReplaceWithTemplate(BrilaTor.Models.SolderaProductDatabase.Soundtemplate model)
            {
                // Every change below, including the clears, sits behind this check, so a refused
                // replacement leaves the slot untouched.
                if (DecoderSoundSlot.CanReplace)
                {
                    //Clear everything.
                    this.DecoderSoundSlot.States.Clear();
                    this.DecoderSoundSlot.Variables.Clear();
                    this.DecoderSoundSlot.AbortActions.Clear();
                    // Waits 50 ms after the clears, before any new content is added.
                    await Task.Delay(50);

                    this.DecoderSoundSlot.Name = model.Name;
                    this.DecoderSoundSlot.IsGlobalAbort = model.IsGlobalAbort;
                    this.DecoderSoundSlot.IsUnlimited = model.IsUnlimited;

                    // Maps each template sample id to the id it gets in the decoder, so the states
                    // built below can point at the newly added samples.
                    Dictionary<int, uint> modelSampleDictionary = new Dictionary<int, uint>();
                    // Starts one past the highest sample Id already in the decoder, e.g. existing
                    // Ids 1, 4 and 7 give 8, and three template samples then get 8, 9 and 10; with
                    // no samples it stays 1.
                    uint targetFree = 1;
                    foreach (var item in DecoderSoundSlot.Decoder.Soundsamples)
                    {
                        // Reads the Id stored on each sample value, not the collection key, so the
                        // result depends on those Ids matching the keys.
                        if (item.Value.Id >= targetFree) { targetFree = item.Value.Id + 1; }
                    }
                    foreach (var modelSampleItem in model.SoundsamplesDecrypted)
                    {
                        // The new id is used both as the collection key and as the Id passed to
                        // the sample conversion, keeping the two in step for the next
                        // replacement's scan.
                        DecoderSoundSlot.Decoder.Soundsamples.Add(targetFree, BrilaTor.Models.Decoders.Soundsample.FromSolderaProductDatabaseSoundsample(targetFree, modelSampleItem));
                        // Two template samples with the same Id would make this Dictionary.Add
                        // throw, after the decoder sample for the second one was already added.
                        modelSampleDictionary.Add(modelSampleItem.Id, targetFree);
                        targetFree++;
                    }

                    // A null variable list simply leaves the slot with no variables.
                    if (model.Variables != null)
                    {
                        foreach (var modelVariableItem in model.Variables)
                        {
                            DecoderSoundSlot.Variables.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.Variable.FromSolderaProductDatabaseVariable(modelVariableItem, this.DecoderSoundSlot));
                        }
                    }

                    // Each state gets the sample id map so its sample references are translated to
                    // the decoder ids assigned above.
                    foreach (var modelStageItem in model.Stages)
                    {
                        DecoderSoundSlot.States.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.State.FromSolderaProductDatabaseState(modelStageItem, this.DecoderSoundSlot, modelSampleDictionary));
                    }

                    // Abort actions are added to the list, which is cleared above like states and
                    // variables.
                    if ((model.AbortActions != null))
                    {
                        foreach (var modelActionItem in model.AbortActions)
                        {
                            DecoderSoundSlot.AbortActions.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.Action.FromSolderaProductDatabaseAction(modelActionItem, this.DecoderSoundSlot));
                        }
                    }

                    //Setup the Function Key
                    if ((model.FunctionKey != null))
                    {
                        // Stays null unless the scan finds exactly one mapping that starts this
                        // slot and meets every condition below.
                        Interfaces.Project.IFunctionKey? functionKey = null;

                        // A mapping counts as starting the slot when any of its sound outputs has
                        // an Id equal to the slot number.
                        PriteDor.Interfaces.Project.IFunctionMapping[] functionMappings = this.Decoder.GetFunctionMappings();
                        for (int i = 0; i < functionMappings.Length; i++)
                        {
                            bool startsSlot = false;
                            if ((functionMappings[i].OutsSound != null))
                            {
                                for (int y = 0; y < functionMappings[i].OutsSound.Count; y++)
                                {
                                    if (functionMappings[i].OutsSound[y].Id == DecoderSoundSlot.Number)
                                    {
                                        startsSlot = true;
                                        break;
                                    }
                                }
                            }

                            if (startsSlot)
                            {
                                // A qualifying mapping must have exactly one On key, no Off keys
                                // and only this slot as its sound output. A second mapping that
                                // starts the slot also disqualifies, e.g. if mappings 2 and 5 both
                                // start slot 3, mapping 2 sets the key and mapping 5 resets it to
                                // null, so no key is changed.
                                if ((functionMappings[i].Ons.Count != 1) || //Has not exactly one Function bound.
                                    (functionMappings[i].Offs.Count > 0) || //Has an OFF assigned.
                                    (functionMappings[i].OutsSound.Count > 1) || //Has more than one slot bound.
                                    (functionKey != null)) //Has already been found a suitable function.
                                {
                                    // Break ends the whole scan, so one disqualifying mapping
                                    // means no key is assigned even if a later mapping would
                                    // qualify.
                                    functionKey = null; //Invalid. Do not assign.
                                    break;
                                }
                                else
                                {
                                    functionKey = functionMappings[i].Ons[0]; //Found!
                                }
                            }
                        }

                        if (functionKey != null)
                        {
                            // Only the single found key is changed; the name comes from the
                            // template's translated key name.
                            functionKey.Name = model.FunctionKeyName.Translation;

                            // A key can implement both protocol interfaces; each one it implements
                            // gets its own icon and the shared moment flag.
                            if (functionKey is PriteDor.Interfaces.Project.Protocol.IRailcomFunction)
                            {
                                (functionKey as PriteDor.Interfaces.Project.Protocol.IRailcomFunction).FunctionRailComIcon = model.FunctionKeyIconRailcom;
                                (functionKey as PriteDor.Interfaces.Project.Protocol.IRailcomFunction).IsFunctionMoment = model.FunctionKeyIsMoment;
                            }
                            if (functionKey is PriteDor.Interfaces.Project.Protocol.IMfxFunction)
                            {
                                (functionKey as PriteDor.Interfaces.Project.Protocol.IMfxFunction).FunctionMfxIcon = model.FunctionKeyIconMfx;
                                (functionKey as PriteDor.Interfaces.Project.Protocol.IMfxFunction).IsFunctionMoment = model.FunctionKeyIsMoment;
                            }
                        }
                    }

                    // Marks the slot as replaced and raises a change for Name so bound views pick
                    // up the template's name.
                    this.SoundDataReplaced = true;
                    OnPropertyChanged("Name");

                    // Called last, after all slot content has been rebuilt.
                    DecoderSoundSlot.DecoderDataPositionClear();

                    return (true);
                }
                else
                {
                    return (false);
                }
            }

            public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
            /// <summary>
            /// CallerMemberName fills the name with the calling member when none is passed; with no
            /// subscribers nothing is raised.
            /// </summary>
            protected void OnPropertyChanged([CallerMemberName] string? propertyName = "")
            {
                if (PropertyChanged == null) { return; }
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Wraps one decoder state as a sound-slot part. This constructor always sets the part type
        /// to Stage, which the redirect Destination setter relies on to accept a part.
        /// </summary>
        public class SoundslotPart : PriteDor.Interfaces.Project.Sound.ISoundslotPart
        {
            public SoundslotPart(SmartDecoderXP5_1Soundslot soundslot,
                                 BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.State soundslotState)
            {
                this.Soundslot = soundslot;
                this.SoundslotState = soundslotState;
                // The Id is copied once, so a later change to the state's Id is not reflected
                // here.
                this.Id = soundslotState.Id;
                this.SoundslotPartType = eSoundslotPartType.Stage;
            }
            public PriteDor.Interfaces.Project.Sound.ISoundslot Soundslot { get; }
            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.State? SoundslotState { get; private set; }
            public ushort Id { get; private set; }
            /// <summary>
            /// IsLoop and MaximumLoops live only on this wrapper and are not written to the state.
            /// </summary>
            public bool IsLoop { get; set; }
            public int MaximumLoops { get; set; }
            /// <summary>
            /// With no state it reads false and ignores writes; otherwise it maps directly onto the
            /// state's IsDriveLock.
            /// </summary>
            public bool IsDriveLocked
            {
                get
                {
                    if (this.SoundslotState == null) { return (false); }
                    return (this.SoundslotState.IsDriveLock);
                }
                set
                {
                    if (this.SoundslotState != null)
                    {
                        this.SoundslotState.IsDriveLock = value;
                    }
                }
            }
            public PriteDor.Interfaces.Project.Sound.eSoundslotPartType SoundslotPartType { get; private set; }

            /// <summary>
            /// Reads true for the two trigger macro types. Writing keeps the sequence-or-loop kind
            /// and switches only between trigger and auto.
            /// </summary>
            public bool IsSteamSynchron
            {
                get
                {
                    if (SoundslotState != null)
                    {
                        return ((SoundslotState.MacroType == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eMacroType.trigger_sequence) ||
                                (SoundslotState.MacroType == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eMacroType.trigger_loop));
                    }
                    return (false);
                }
                set
                {
                    if (SoundslotState != null)
                    {
                        // Only the two sequence types stay sequences, e.g. auto_sequence set to
                        // true becomes trigger_sequence and trigger_sequence set to false becomes
                        // auto_sequence.
                        if ((SoundslotState.MacroType == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eMacroType.trigger_sequence) ||
                            (SoundslotState.MacroType == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eMacroType.auto_sequence))
                        {
                            //Set the PuffStart accordingly
                            SoundslotState.MacroType = (value == true ? BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eMacroType.trigger_sequence : BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eMacroType.auto_sequence);
                        }
                        else
                        {
                            // Every other macro type is treated as a loop, e.g. auto_loop set to
                            // true becomes trigger_loop, so a non-loop type that is not a sequence
                            // also ends up as a loop type here.
                            SoundslotState.MacroType = (value == true ? BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eMacroType.trigger_loop : BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eMacroType.auto_loop);
                        }
                    }
                }
            }
            /// <summary>
            /// Builds new redirect wrappers on every call, one per transition in the state's order;
            /// the array is empty when there is no state or no transition.
            /// </summary>
            public PriteDor.Interfaces.Project.Sound.ISoundslotRedirectCondition[] GetRedirectConditions()
            {
                List<PriteDor.Interfaces.Project.Sound.ISoundslotRedirectCondition> redirects = new List<ISoundslotRedirectCondition>();

                if (SoundslotState != null)
                {
                    foreach (BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.Transition transitionItem in this.SoundslotState.Transitions)
                    {
                        redirects.Add(new SoundslotRedirect(this, transitionItem));
                    }
                }

                return (redirects.ToArray());
            }
            public PriteDor.Interfaces.Project.Sound.ISoundslotRedirectCondition? AddRedirectCondition()
            {
                return (null);
            }

            public void RemoveRedirectCondition(ISoundslotRedirectCondition soundslotRedirectCondition)
            {
            }

            public ISoundslotPart[] GetSubParts()
            {
                throw new NotImplementedException();
            }

            public ISoundslotPart AddSubPart(ushort? id)
            {
                throw new NotImplementedException();
            }

            public void RemoveSubPart(ISoundslotPart subPart)
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Wraps one transition of a state. Priority and IsImmediate write straight into the
        /// transition, so changes show up in every wrapper of that same transition.
        /// </summary>
        public class SoundslotRedirect : PriteDor.Interfaces.Project.Sound.ISoundslotRedirectCondition
        {
            private SoundslotPart soundslotPart;
            public ISoundslotPart SoundslotPart
            {
                get
                {
                    return this.soundslotPart;
                }
            }
            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.Transition Redirect { get; private set; }

            public SoundslotRedirect(SoundslotPart soundslotPart,
                                     BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.Transition redirect)
            {
                this.soundslotPart = soundslotPart;
                this.Redirect = redirect;
            }
            /// <summary>
            /// The name is the priority as text, e.g. priority 5 reads as "5".
            /// </summary>
            public string Name
            {
                get
                {
                    return (Redirect.Priority.ToString());
                }
                set
                {
                    value = string.Empty;
                    return;
                }
            }
            public ushort Priority
            {
                get
                {
                    return (Redirect.Priority);
                }
                set
                {
                    Redirect.Priority = value;
                }
            }
            public bool IsImmediate
            {
                get
                {
                    return (this.Redirect.IsImmediate);
                }
                set
                {
                    this.Redirect.IsImmediate = value;
                }
            }
            /// <summary>
            /// Each read creates a new part around the transition's target state, so two reads
            /// return different objects. The cast requires the owning slot to be a
            /// SmartDecoderXP5_1Soundslot.
            /// </summary>
            public PriteDor.Interfaces.Project.Sound.ISoundslotPart Destination
            {
                get
                {
                    return new SoundslotPart((SmartDecoderXP5_1Soundslot)this.SoundslotPart.Soundslot, this.Redirect.TargetState);
                }
                set
                {
                    // Only Stage parts are accepted; their Id is written to the transition's
                    // target id, and any other part type leaves the target unchanged.
                    if (value.SoundslotPartType == eSoundslotPartType.Stage)
                    {
                        this.Redirect.TargetStateId = value.Id;
                    }
                }
            }

            public ISoundslotRedirectConditionAction? AddRedirectConditionAction()
            {
                throw new NotImplementedException();
            }

            public ISoundslotRedirectConditionLine? AddRedirectConditionLine()
            {
                throw new NotImplementedException();
            }

            public ISoundslotRedirectConditionAction[]? GetRedirectConditionActions()
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Returns new condition wrappers on each call, one per condition in the transition's
            /// order, or an empty array when it has none.
            /// </summary>
            public ISoundslotRedirectConditionLine[]? GetRedirectConditionLines()
            {
                List<ISoundslotRedirectConditionLine> lines = new List<ISoundslotRedirectConditionLine>();
                for (int i = 0; i < this.Redirect.Conditions.Count; i++)
                {
                    lines.Add(new SoundslotRedirectCondition(this.soundslotPart.Soundslot, this.Redirect.Conditions[i]));
                }
                return (lines.ToArray());
            }

            public void RemoveRedirectConditionAction(ISoundslotRedirectConditionAction redirectConditionAction)
            {
                throw new NotImplementedException();
            }

            public void RemoveRedirectConditionLine(ISoundslotRedirectConditionLine redirectConditionLine)
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Pairs a transition condition with the sound slot that owns it; both are fixed at
        /// construction.
        /// </summary>
        private class SoundslotRedirectCondition : PriteDor.Interfaces.Project.Sound.ISoundslotRedirectConditionLine
        {
            public PriteDor.Interfaces.Project.Sound.ISoundslot Soundslot { get; private set; }
            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.Condition Condition { get; private set; }

            public SoundslotRedirectCondition(PriteDor.Interfaces.Project.Sound.ISoundslot soundslot,
                                              BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.Condition condition)
            {
                this.Soundslot = soundslot;
                this.Condition = condition;
            }
            public ISoundslotRedirectConditionLineKey Key
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }
            public eSoundslotRedirectConditionLineComparator Comparator
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }
            public KeyValuePair<eSoundslotResultType, object> Result
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            ISoundslotRedirectCondition ISoundslotRedirectConditionLine.SoundslotRedirectCondition => throw new NotImplementedException();
        }
        private class SoundslotRedirectAction : PriteDor.Interfaces.Project.Sound.ISoundslotRedirectConditionAction
        {
            public ISoundslotRedirectCondition SoundslotRedirectCondition => throw new NotImplementedException();
            public ISoundslotRedirectConditionActionKey Key
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }
            public eSoundslotRedirectConditionLineOperator Operator
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }
            public KeyValuePair<eSoundslotResultType, object> Value
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }
        }
    }
}
