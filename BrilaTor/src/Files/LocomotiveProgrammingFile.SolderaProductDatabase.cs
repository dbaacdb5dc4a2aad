using System;
using System.Collections.Generic;
using BrilaTor.Models.SolderaProductDatabase;
using Newtonsoft.Json;

namespace BrilaTor.Files
{
    public partial class LocomotiveProgrammingFile
    {
        /// <summary>
        /// The catalogue product the file was made from, while it is open; it is not saved.
        /// </summary>
        [JsonIgnore]
        public Product SolderaProduct { get; set; }

        public partial class Soundsample
        {
            /// <summary>
            /// A sample of the file under the given id, with the catalogue sample's name and data.
            /// </summary>
            public static Soundsample FromSolderaProductDatabaseSoundsample(uint id, BrilaTor.Models.SolderaProductDatabase.Soundsample soundsample)
            {
                return new Soundsample() { Id = id, Name = soundsample.Name, Data = soundsample.DataBytes };
            }
        }

        public partial class SoundslotVariable
        {
            public static SoundslotVariable FromSolderaProductDatabaseVariable(Soundtemplate.SoundslotVariable variable, Soundslot soundslot)
            {
                return new SoundslotVariable() { Id = (byte)variable.Id, Name = variable.Name, Value = variable.Value };
            }
        }

        public partial class SoundslotStage
        {
            /// <summary>
            /// With a translation map (the template's sample ids to the ids its samples got in the file), each sample id
            /// of the stage must be a key in it; without one, the ids are taken unchanged.
            /// </summary>
            public static SoundslotStage FromSolderaProductDatabaseStage(Soundtemplate.SoundslotStage stage, Soundslot soundslot, Dictionary<int, uint> sampleIdTranslation = null)
            {
                SoundslotStage result = new SoundslotStage();
                result.Id = (ushort)stage.Id;
                result.Name = stage.Name;
                result.IsPitchable = stage.IsPitchable;
                result.IsDriveLock = stage.IsDriveLock;
                result.IsDriveHold = stage.IsDriveHold;
                result.IsDriveStop = stage.IsDriveStop;
                result.IsAutoRepeat = stage.IsAutoRepeat;
                result.IsAbort = stage.IsAbort;
                result.IsNoGate = stage.IsNoGate;
                result.SoundsampleId = stage.SoundsampleId == null || sampleIdTranslation == null ? stage.SoundsampleId : (int)sampleIdTranslation[stage.SoundsampleId.Value];
                result.SoundsampleIds = stage.SoundsampleIds == null || sampleIdTranslation == null ? stage.SoundsampleIds : Array.ConvertAll(stage.SoundsampleIds, id => (int)sampleIdTranslation[id]);
                result.Priority = stage.Priority == null ? (byte?)null : (byte)stage.Priority;
                result.AuxiliaryDimStep = stage.AuxiliaryDimStep;
                result.IsAuxiliaryDimRandom = stage.IsAuxiliaryDimRandom;
                result.MacroType = stage.MacroType;
                result.MacroIndexes = stage.MacroIndexes;
                if (stage.Auxiliaries != null)
                {
                    result.Auxiliaries.AddRange(stage.Auxiliaries);
                }
                if (stage.Transitions != null)
                {
                    foreach (Soundtemplate.SoundslotTransition transition in stage.Transitions)
                    {
                        result.Transitions.Add(SoundslotTransition.FromSolderaProductDatabaseTransition(transition, soundslot));
                    }
                }
                return result;
            }
        }

        public partial class SoundslotMacro
        {
            public static SoundslotMacro FromSolderaProductDatabaseMacro(Soundtemplate.SoundslotMacro macro, Soundslot soundslot, Dictionary<int, uint> sampleIdTranslation = null)
            {
                SoundslotMacro result = new SoundslotMacro();
                result.Id = (ushort)macro.Id;
                result.Name = macro.Name;
                result.Type = macro.Type;
                result.IsPitchable = macro.IsPitchable;
                result.IsDriveLock = macro.IsDriveLock;
                result.IsAbort = macro.IsAbort;
                if (macro.States != null)
                {
                    foreach (Soundtemplate.SoundslotStage stage in macro.States)
                    {
                        result.Stages.Add(SoundslotStage.FromSolderaProductDatabaseStage(stage, soundslot, sampleIdTranslation));
                    }
                }
                if (macro.Transitions != null)
                {
                    foreach (Soundtemplate.SoundslotTransition transition in macro.Transitions)
                    {
                        result.Transitions.Add(SoundslotTransition.FromSolderaProductDatabaseTransition(transition, soundslot));
                    }
                }
                return result;
            }
        }

        public partial class SoundslotTransition
        {
            /// <summary>
            /// The destination is "state:&lt;id&gt;" or "macro:&lt;id&gt;"; any other text leaves
            /// both target ids at 0.
            /// </summary>
            public static SoundslotTransition FromSolderaProductDatabaseTransition(Soundtemplate.SoundslotTransition transition, Soundslot soundslot)
            {
                SoundslotTransition result = new SoundslotTransition();
                result.IsImmediate = transition.IsImmediate;
                result.Priority = transition.Priority;
                if (transition.Destination != null && transition.Destination.StartsWith("state"))
                {
                    result.TargetStageId = ushort.Parse(transition.Destination.Substring(6));
                }
                else if (transition.Destination != null && transition.Destination.StartsWith("macro"))
                {
                    result.TargetMacroId = ushort.Parse(transition.Destination.Substring(6));
                }
                if (transition.Conditions != null)
                {
                    foreach (Soundtemplate.SoundslotCondition condition in transition.Conditions)
                    {
                        result.Conditions.Add(new SoundslotCondition() { Glue = condition.Glue, LeftSide = condition.LeftSide, Comparer = condition.Comparer, RightSide = condition.RightSide });
                    }
                }
                if (transition.Actions != null)
                {
                    foreach (Soundtemplate.SoundslotAction action in transition.Actions)
                    {
                        result.Actions.Add(SoundslotAction.FromSolderaProductDatabaseAction(action, soundslot));
                    }
                }
                return result;
            }
        }

        public partial class SoundslotAction
        {
            public static SoundslotAction FromSolderaProductDatabaseAction(Soundtemplate.SoundslotAction action, Soundslot soundslot)
            {
                return new SoundslotAction() { LeftSide = action.LeftSide, Operator = action.Operator, RightSide = action.RightSide };
            }
        }
    }
}
