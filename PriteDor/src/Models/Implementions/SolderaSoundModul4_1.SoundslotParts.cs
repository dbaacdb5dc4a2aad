/*
 * Wrappers that expose a decoder soundslot's stage or macro, its transitions, and the conditions
 * of those transitions through the project's sound interfaces. The caller starts from a
 * SoundslotPart. GetRedirectConditions wraps each transition of that part in a SoundslotRedirect.
 * GetRedirectConditionLines on a redirect then wraps each of its conditions in a
 * SoundslotRedirectCondition. The wrappers keep references to the underlying decoder objects, so
 * their setters change the decoder model directly. Each enumeration call builds fresh wrapper
 * instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Interfaces.Project;
using BrilaTor.Interfaces;
using Xamarin.Forms;
using BrilaTor.Enums;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project.Protocol;

namespace PriteDor.Models.Implementions
{
    public partial class SolderaSoundModul4_1 : INotifyPropertyChanged, IProject, IDecoder, IDecoderDetail, IProjectInformation, IRailcom, IFunctionKeys, IFunctionMappings, ISoundStageAlternativeProcessing, IConfigurationVariables, ISounds, ISoundVolumeControl, ISoundFader, ISoundSpeedStep, ISoundTrigger, ISoundRandomizer
    {
        #region helper classes
        /// <summary>
        /// Wraps a soundslot and its decoders methods
        /// </summary>
        public partial class SoundslotPart : ISoundslotPart
        {
            /// <summary>
            /// Whether this part wraps a stage or a macro; Destination's setter reads it to choose
            /// which target id of a transition to fill.
            /// </summary>
            public eSoundslotPartType SoundslotPartType { get; private set; }
            /// <summary>
            /// Maps the steam-synchronous flag onto the macro type, because the decoder model has
            /// no separate flag and encodes it as chuff variants of the loop and sequence types.
            /// </summary>
            public bool IsSteamSynchron
            {
                get
                {
                    // A stage-only part has no macro, so it always reports false; only ChuffLoop
                    // and ChuffSeq count as synchronous.
                    if (this.SoundslotMacro != null)
                        return this.SoundslotMacro.Type == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.ChuffLoop ||
                               this.SoundslotMacro.Type == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.ChuffSeq;
                    return false;
                }
                set
                {
                    // With no macro the assignment does nothing, so a stage-only part silently
                    // keeps reporting false.
                    if (this.SoundslotMacro != null)
                    {
                        // LoopCycle and ChuffLoop form the loop pair and toggle between each
                        // other, e.g. LoopCycle set to true becomes ChuffLoop. Any other type
                        // falls into the sequence pair, e.g. Sequence set to true becomes
                        // ChuffSeq, and any non-loop type set to false becomes Sequence.
                        if (this.SoundslotMacro.Type == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.LoopCycle ||
                            this.SoundslotMacro.Type == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.ChuffLoop)
                            this.SoundslotMacro.Type = value ? BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.ChuffLoop : BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.LoopCycle;
                        else
                            this.SoundslotMacro.Type = value ? BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.ChuffSeq : BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.Sequence;
                    }

                }
            }

            /// <summary>
            /// Collects the transitions of the stage first and then those of the macro into one
            /// array, each wrapped with this part as its owner. A part with neither yields an empty
            /// array, and every call creates new wrapper objects.
            /// </summary>
            public ISoundslotRedirectCondition[] GetRedirectConditions()
            {
                var redirectConditionList = new List<ISoundslotRedirectCondition>();
                if (this.SoundslotStage != null)
                    foreach (var redirect in this.SoundslotStage.Transitions)
                        redirectConditionList.Add(new SoundslotRedirect(this, redirect));
                if (this.SoundslotMacro != null)
                    foreach (var redirect in this.SoundslotMacro.Transitions)
                        redirectConditionList.Add(new SoundslotRedirect(this, redirect));
                return redirectConditionList.ToArray();
            }

            public ISoundslotRedirectCondition AddRedirectCondition()
            {
                return null;
            }

            public void RemoveRedirectCondition(ISoundslotRedirectCondition soundslotRedirectCondition)
            {
            }

            public ISoundslotPart[] GetSubParts()
            {
                throw new System.NotImplementedException();
            }

            public ISoundslotPart AddSubPart(ushort? id)
            {
                throw new System.NotImplementedException();
            }

            public void RemoveSubPart(ISoundslotPart subPart)
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Wraps a soundslot-redirection and its decoders methods
        /// </summary>
        public class SoundslotRedirect : ISoundslotRedirectCondition
        {
            /// <summary>
            /// Kept as the concrete type so GetRedirectConditionLines can reach the owning part's
            /// Soundslot without casting the interface.
            /// </summary>
            private SoundslotPart soundslotPart;

            public ISoundslotPart SoundslotPart
            {
                get
                {
                    return this.soundslotPart;
                }
            }

            /// <summary>
            /// The decoder transition being wrapped; the Priority and IsImmediate setters write
            /// straight into it, so changes show up in the decoder model without any copy-back
            /// step.
            /// </summary>
            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Transition Redirect { get; private set; }

            public SoundslotRedirect(SoundslotPart soundslotPart, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Transition redirect)
            {
                this.soundslotPart = soundslotPart;
                this.Redirect = redirect;
            }

            public string Name
            {
                get
                {
                    // The priority doubles as the display name, formatted as a plain number, e.g.
                    // priority 3 reads as "3"; two redirects with equal priority therefore share a
                    // name.
                    return this.Redirect.Priority.ToString();
                }
                set
                {
                    value = string.Empty;
                }
            }

            /// <summary>
            /// Reads and writes the transition's own priority, so renumbering through this wrapper
            /// is visible to every other wrapper around the same transition.
            /// </summary>
            public ushort Priority
            {
                get
                {
                    return this.Redirect.Priority;
                }
                set
                {
                    this.Redirect.Priority = value;
                }
            }

            /// <summary>
            /// Passes the immediate flag through unchanged to the wrapped transition.
            /// </summary>
            public bool IsImmediate
            {
                get
                {
                    return this.Redirect.IsImmediate;
                }
                set
                {
                    this.Redirect.IsImmediate = value;
                }
            }

            /// <summary>
            /// Each read builds a new SoundslotPart around the target stage, or the target macro
            /// when there is no stage (null when neither), so two reads never
            /// return the same instance and reference comparison between them is false.
            /// </summary>
            public ISoundslotPart Destination
            {
                get 
                {
                    var targetStage = this.Redirect.TargetStage;
                    if (targetStage == null)
                        return this.Redirect.TargetMacro == null ? null : new SoundslotPart((Soundslot) this.SoundslotPart.Soundslot, this.Redirect.TargetMacro);
                    return new SoundslotPart((Soundslot) this.SoundslotPart.Soundslot, targetStage);
                }
                set
                {
                    // Setting a stage id clears an earlier macro id, and setting a macro id
                    // clears a stage id, so the transition has one target.
                    if (value.SoundslotPartType == eSoundslotPartType.Stage)
                    {
                        // The part's Id becomes the stage target, and zero marks the macro target
                        // as unused.
                        this.Redirect.TargetStageId = value.Id;
                        this.Redirect.TargetMacroId = 0;
                    }
                    else if (value.SoundslotPartType == eSoundslotPartType.Macro)
                    {
                        this.Redirect.TargetMacroId = value.Id;
                        this.Redirect.TargetStageId = 0;
                    }
                }
            }

            public ISoundslotRedirectConditionAction AddRedirectConditionAction()
            {
                throw new System.NotImplementedException();
            }

            public ISoundslotRedirectConditionLine AddRedirectConditionLine()
            {
                throw new System.NotImplementedException();
            }

            public ISoundslotRedirectConditionAction[] GetRedirectConditionActions()
            {
                throw new System.NotImplementedException();
            }

            /// <summary>
            /// Walks the transition's conditions by index and wraps each one in order, so the
            /// returned lines keep the decoder's condition order. They share the owning part's
            /// soundslot, and each call returns new wrappers over the same condition objects.
            /// </summary>
            public ISoundslotRedirectConditionLine[] GetRedirectConditionLines()
            {
                var lines = new List<ISoundslotRedirectConditionLine>();
                for (int i = 0; i < this.Redirect.Conditions.Count; i++)
                {
                    var condition = this.Redirect.Conditions[i];
                    lines.Add(new SoundslotRedirectCondition(this.soundslotPart.Soundslot, condition));
                }
                return lines.ToArray();
            }

            public void RemoveRedirectConditionAction(ISoundslotRedirectConditionAction redirectConditionAction)
            {
                throw new System.NotImplementedException();
            }

            public void RemoveRedirectConditionLine(ISoundslotRedirectConditionLine redirectConditionLine)
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Wraps a soundslot-redirection-condition and its decoders methods
        /// </summary>
        private class SoundslotRedirectCondition : ISoundslotRedirectConditionLine
        {
            /// <summary>
            /// The soundslot the condition belongs to, as handed over by GetRedirectConditionLines
            /// from the owning part.
            /// </summary>
            public ISoundslot Soundslot { get; private set; }
            /// <summary>
            /// The decoder condition this line wraps; it is set once in the constructor and never
            /// replaced.
            /// </summary>
            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Condition Condition { get; private set; }
            /// <summary>
            /// The wrapper just stores both references and does no validation, so a null soundslot
            /// or condition is only noticed when it is used.
            /// </summary>
            public SoundslotRedirectCondition(ISoundslot soundslot, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Condition condition)
            {
                this.Soundslot = soundslot;
                this.Condition = condition;
            }

            public ISoundslotRedirectConditionLineKey Key
            {
                get
                {
                    throw new System.NotImplementedException();
                }
                set
                {
                    throw new System.NotImplementedException();
                }
            }

            public eSoundslotRedirectConditionLineComparator Comparator
            {
                get
                {
                    throw new System.NotImplementedException();
                }
                set
                {
                    throw new System.NotImplementedException();
                }
            }

            public KeyValuePair<eSoundslotResultType, object> Result
            {
                get
                {
                    throw new System.NotImplementedException();
                }
                set
                {
                    throw new System.NotImplementedException();
                }
            }

            ISoundslotRedirectCondition ISoundslotRedirectConditionLine.SoundslotRedirectCondition
            {
                get {
                    throw new System.NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Wraps a soundslot-redirection-condition-action and its decoders methods
        /// </summary>
        private class SoundslotRedirectAction : ISoundslotRedirectConditionAction
        {
            public ISoundslotRedirectCondition SoundslotRedirectCondition => throw new System.NotImplementedException();
            public ISoundslotRedirectConditionActionKey Key
            {
                get
                {
                    throw new System.NotImplementedException();
                }
                set
                {
                    throw new System.NotImplementedException();
                }
            }
            public eSoundslotRedirectConditionLineOperator Operator
            {
                get
                {
                    throw new System.NotImplementedException();
                }
                set
                {
                    throw new System.NotImplementedException();
                }
            }
            public KeyValuePair<eSoundslotResultType, object> Value
            {
                get
                {
                    throw new System.NotImplementedException();
                }
                set
                {
                    throw new System.NotImplementedException();
                }
            }
        }

        #endregion
    }
}
