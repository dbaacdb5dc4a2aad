/*
 * Wraps the sound-slot transitions of a loaded locomotive programming file in the project's
 * redirect-condition interfaces, so the editor can read and change them through those interfaces.
 * A sound slot part, either a stage or a macro, turns its transitions into
 * SoundslotRedirectCondition objects; each condition in turn wraps the transition's conditions as
 * lines and its actions as action objects. The condition and line wrappers keep a reference to the
 * file object they were built from and read and write through it, so a change made through a
 * wrapper lands in the file model at once. Condition lines translate the comparer and right-side
 * strings of the file into enums and typed results and back, and SoundslotRedirectConditionLineKey
 * turns a register into its left-side token. The add and remove calls shown here all throw
 * NotSupportedException.
 */
using static BrilaTor.Files.LocomotiveProgrammingFile;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Translation;
using BrilaTor.Models.SolderaProductDatabase;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix, IMfx, IRadio,
        IDirectCurrent, IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation,
        IFunctionMappings, IABC, IDC, IConstantBrakingDistance, IHLU,
        IShuntingTango, IIntellimatic, IConnectors, IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2,
        IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker,
        INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit, IWatchdog, ISounds,
        IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy,
        ILoadControl, ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer,
        ISoundVolumeControl, ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint, IConfigurationVariables,
        IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep,
        IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2,
        IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {

        public partial class SoundslotPart : ISoundslotPart
        {
            /// <summary>
            /// Builds the condition wrappers only on the first call and keeps them in
            /// soundslotRedirectConditions; later calls return a fresh array over the same wrapper
            /// objects, so callers holding an earlier result see the same instances and edits
            /// through either reach the same transitions.
            /// </summary>
            public ISoundslotRedirectCondition[] GetRedirectConditions()
            {
                if (soundslotRedirectConditions == null)
                {
                    soundslotRedirectConditions = new List<ISoundslotRedirectCondition>();

                    // A stage takes its transitions from SoundslotStage; every other part type is
                    // read as a macro and uses SoundslotMacro.Transitions.
                    if (SoundslotPartType == eSoundslotPartType.Stage)
                    {
                        foreach (var transition in SoundslotStage.Transitions)
                        {
                            soundslotRedirectConditions.Add(new SoundslotRedirectCondition(this, transition));
                        }
                    }
                    else
                    {
                        foreach (var transition in SoundslotMacro.Transitions)
                        {
                            soundslotRedirectConditions.Add(new SoundslotRedirectCondition(this, transition));
                        }
                    }
                }

                return soundslotRedirectConditions.ToArray();
            }

            /// <summary>
            /// Unlike GetRedirectConditions this is not cached: each call creates new SoundslotPart
            /// wrappers, one per stage of the macro, all tied to this part's sound slot, so the
            /// returned objects differ between calls even when the stages are the same.
            /// </summary>
            public ISoundslotPart[] GetSubParts()
            {
                List<ISoundslotPart> return_ = new List<ISoundslotPart>();

                // When SoundslotMacro is null the loop is skipped and an empty array is returned.
                if (SoundslotMacro != null)
                {
                    foreach (SoundslotStage soundslotStage in SoundslotMacro.Stages)
                    {
                        return_.Add(new SoundslotPart((Soundslot)this.Soundslot, soundslotStage));
                    }
                }

                return return_.ToArray();
            }

            /// <summary>
            /// The editing calls of a part all throw NotSupportedException, so redirect conditions
            /// and sub parts can be read here but not added or removed.
            /// </summary>
            public void RemoveRedirectCondition(ISoundslotRedirectCondition soundslotRedirectCondition)
            {
                throw new NotSupportedException();
            }

            public ISoundslotPart AddSubPart(ushort? id)
            {
                throw new NotSupportedException();
            }

            public void RemoveSubPart(ISoundslotPart subPart)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Exposes one file transition as a redirect condition of the part it was built for; name,
        /// priority, destination and the immediate flag all read and write the transition directly,
        /// with no copy in between.
        /// </summary>
        public class SoundslotRedirectCondition : ISoundslotRedirectCondition
        {
            /// <summary>
            /// Caches filled by GetRedirectConditionActions and GetRedirectConditionLines on first
            /// use; both stay null until then.
            /// </summary>
            private List<ISoundslotRedirectConditionAction> redirectConditionActions;
            private List<ISoundslotRedirectConditionLine> redirectConditionLines;

            public SoundslotTransition SoundslotTransition { get; private set; }

            /// <summary>
            /// Holds the part and the transition by reference; nothing is read from the transition
            /// until a property or method is used.
            /// </summary>
            public SoundslotRedirectCondition(SoundslotPart soundslotPart, SoundslotTransition soundslotTransition)
            {
                this.SoundslotPart = soundslotPart;
                this.SoundslotTransition = soundslotTransition;
            }

            /// <summary>
            /// When the transition has no name, a display name is made from its target id: the
            /// macro id if it is above zero, otherwise the stage id. For example an empty name with
            /// TargetMacroId 0 and TargetStageId 3 gives "3". The setter writes straight into the
            /// transition, so after setting an empty string the getter falls back to the id again.
            /// </summary>
            public String Name
            {
                get
                {
                    if (this.SoundslotTransition.Name != String.Empty)
                    {
                        return this.SoundslotTransition.Name;
                    }
                    else
                    {
                        if (this.SoundslotTransition.TargetMacroId > 0)
                        {
                            return this.SoundslotTransition.TargetMacroId.ToString();
                        }
                        else
                        {
                            return this.SoundslotTransition.TargetStageId.ToString();
                        }
                    }
                }
                set
                {
                    this.SoundslotTransition.Name = value;
                }
            }

            public UInt16 Priority
            {
                get
                {
                    return this.SoundslotTransition.Priority;
                }
                set
                {
                    this.SoundslotTransition.Priority = value;
                }
            }

            /// <summary>
            /// Resolves the target ids against every part of the owning sound slot, which is
            /// reached through the SoundslotPart this condition was built for.
            /// </summary>
            public ISoundslotPart Destination
            {
                get
                {
                    ISoundslotPart[] soundslotParts = ((SoundslotPart)this.SoundslotPart).Soundslot.GetSoundslotParts();

                    for (int i = 0; i < soundslotParts.Length; i++)
                    {
                        // A macro target wins when TargetMacroId is above zero; the stage id is
                        // only looked at when the macro id is zero. When both are zero no part
                        // matches and the getter returns null, as it also does when no part of the
                        // right type carries the target id.
                        if (this.SoundslotTransition.TargetMacroId > 0)
                        {
                            if (soundslotParts[i].SoundslotPartType == eSoundslotPartType.Macro)
                            {
                                if (soundslotParts[i].Id.Equals(this.SoundslotTransition.TargetMacroId))
                                {
                                    return soundslotParts[i];
                                }
                            }
                        }
                        else
                        {
                            if (this.SoundslotTransition.TargetStageId > 0)
                            {
                                if (soundslotParts[i].SoundslotPartType == eSoundslotPartType.Stage)
                                {
                                    if (soundslotParts[i].Id.Equals(this.SoundslotTransition.TargetStageId))
                                    {
                                        return soundslotParts[i];
                                    }
                                }
                            }
                        }
                    }

                    return null;
                }
                // Writes the id of the matching part into its target field and zeroes the other
                // one, so the getter, which checks the macro id first, resolves the same part
                // afterwards. Example: choosing stage 5 sets TargetStageId to 5 and TargetMacroId
                // to 0. If no part of the slot matches, the transition is left unchanged.
                set
                {
                    ISoundslotPart[] soundslotParts = ((SoundslotPart)this.SoundslotPart).Soundslot.GetSoundslotParts();

                    for (int i = 0; i < soundslotParts.Length; i++)
                    {
                        // Parts are matched on Id and type, so a macro and a stage that share an
                        // id are told apart.
                        if (soundslotParts[i].Id.Equals(value.Id) && soundslotParts[i].SoundslotPartType == value.SoundslotPartType)
                        {
                            if (soundslotParts[i].SoundslotPartType == eSoundslotPartType.Macro)
                            {
                                // The id is taken from the underlying file macro of the matched
                                // part rather than from the value passed in.
                                this.SoundslotTransition.TargetMacroId = ((SoundslotPart)soundslotParts[i]).SoundslotMacro.Id;
                                this.SoundslotTransition.TargetStageId = 0;
                            }
                            else
                            {
                                this.SoundslotTransition.TargetStageId = ((SoundslotPart)soundslotParts[i]).SoundslotStage.Id;
                                this.SoundslotTransition.TargetMacroId = 0;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Set once by the constructor; Destination casts it to SoundslotPart to reach the
            /// owning sound slot.
            /// </summary>
            public ISoundslotPart SoundslotPart { get; private set; }

            /// <summary>
            /// Built once from the transition's actions, each action wrapper getting this condition
            /// as its owner; later calls return a new array over the same wrappers.
            /// </summary>
            public ISoundslotRedirectConditionAction[] GetRedirectConditionActions()
            {
                if (redirectConditionActions == null)
                {
                    redirectConditionActions = new List<ISoundslotRedirectConditionAction>();

                    foreach (BrilaTor.Files.LocomotiveProgrammingFile.SoundslotAction soundslotAction in this.SoundslotTransition.Actions)
                    {
                        redirectConditionActions.Add(new SoundslotRedirectConditionAction(this, soundslotAction));
                    }
                }
                
                return redirectConditionActions.ToArray();
            }

            /// <summary>
            /// Same lazy scheme as the actions: one SoundslotRedirectConditionLine per file
            /// condition, created on the first call and reused afterwards.
            /// </summary>
            public ISoundslotRedirectConditionLine[] GetRedirectConditionLines()
            {
                if (redirectConditionLines == null)
                {
                    redirectConditionLines = new List<ISoundslotRedirectConditionLine>();

                    foreach (BrilaTor.Files.LocomotiveProgrammingFile.SoundslotCondition soundslotCondition in this.SoundslotTransition.Conditions)
                    {
                        redirectConditionLines.Add(new SoundslotRedirectConditionLine(this, soundslotCondition));
                    }
                }

                return redirectConditionLines.ToArray();
            }

            public bool IsImmediate
            {
                get => this.SoundslotTransition.IsImmediate;
                set => this.SoundslotTransition.IsImmediate = value;
            }

            /// <summary>
            /// Like the other editing calls on project sound slots, lines and actions cannot be
            /// added or removed here.
            /// </summary>
            public ISoundslotRedirectConditionLine AddRedirectConditionLine()
            {
                throw new NotSupportedException();
            }

            public void RemoveRedirectConditionLine(ISoundslotRedirectConditionLine redirectConditionLine)
            {
                throw new NotSupportedException();
            }

            public ISoundslotRedirectConditionAction AddRedirectConditionAction()
            {
                throw new NotSupportedException();
            }

            public void RemoveRedirectConditionAction(ISoundslotRedirectConditionAction redirectConditionAction)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wraps one file condition of a transition: the left side becomes a key, the comparer text
        /// an enum, and the right side a typed result paired with its kind.
        /// </summary>
        public class SoundslotRedirectConditionLine : ISoundslotRedirectConditionLine
        {
            public SoundslotCondition SoundslotCondition { get; private set; }
            
            public SoundslotRedirectConditionLine(SoundslotRedirectCondition soundslotRedirectCondition, SoundslotCondition soundslotCondition)
            {
                this.SoundslotRedirectCondition = soundslotRedirectCondition;
                this.SoundslotCondition = soundslotCondition;
            }

            public ISoundslotRedirectCondition SoundslotRedirectCondition { get; private set; }
            
            /// <summary>
            /// The left side string is handed to SoundslotRedirectConditionLineKey.FromKey on every
            /// read; the setter needs a SoundslotRedirectConditionLineKey, because it casts the
            /// value, and stores the string its ToKey produces.
            /// </summary>
            public ISoundslotRedirectConditionLineKey Key
            {
                get
                {
                    return SoundslotRedirectConditionLineKey.FromKey(this.SoundslotCondition.LeftSide);
                }
                set
                {
                    this.SoundslotCondition.LeftSide = ((SoundslotRedirectConditionLineKey)value).ToKey();
                }
            }

            /// <summary>
            /// Maps between the comparer text stored in the file and the enum. Any text without a
            /// case, including "=", reads as Equal, and Equal or any enum value without a case is
            /// written back as "=", so an unknown comparer text becomes "=" once the value is set
            /// again.
            /// </summary>
            public eSoundslotRedirectConditionLineComparator Comparator
            {
                get
                {
                    switch (this.SoundslotCondition.Comparer)
                    {
                        case "!=":
                            return eSoundslotRedirectConditionLineComparator.NotEqual;
                        case "<":
                            return eSoundslotRedirectConditionLineComparator.Lesser;
                        case "<=":
                            return eSoundslotRedirectConditionLineComparator.LesserOrEqual;
                        case ">":
                            return eSoundslotRedirectConditionLineComparator.Greater;
                        case ">=":
                            return eSoundslotRedirectConditionLineComparator.GreaterOrEqual;
                        case "&":
                            return eSoundslotRedirectConditionLineComparator.BitEqual;
                        case "!&":
                            return eSoundslotRedirectConditionLineComparator.BitNotEqual;
                        default:
                            return eSoundslotRedirectConditionLineComparator.Equal;
                    }
                }
                set
                {
                    switch (value)
                    {
                        case eSoundslotRedirectConditionLineComparator.NotEqual:
                            SoundslotCondition.Comparer = "!=";
                            break;
                        case eSoundslotRedirectConditionLineComparator.Lesser:
                            SoundslotCondition.Comparer = "<";
                            break;
                        case eSoundslotRedirectConditionLineComparator.LesserOrEqual:
                            SoundslotCondition.Comparer = "<=";
                            break;
                        case eSoundslotRedirectConditionLineComparator.Greater:
                            SoundslotCondition.Comparer = ">";
                            break;
                        case eSoundslotRedirectConditionLineComparator.GreaterOrEqual:
                            SoundslotCondition.Comparer = ">=";
                            break;
                        case eSoundslotRedirectConditionLineComparator.BitEqual:
                            SoundslotCondition.Comparer = "&";
                            break;
                        case eSoundslotRedirectConditionLineComparator.BitNotEqual:
                            SoundslotCondition.Comparer = "!&";
                            break;
                        default:
                            SoundslotCondition.Comparer = "=";
                            break;
                    }
                }
            }

            /// <summary>
            /// Reads the right side by its prefix: "constant", "register" or "variable". Any other
            /// text, and a variable reference whose id matches no variable of the owning slot,
            /// gives a Byte result with the value 0.
            /// </summary>
            public KeyValuePair<eSoundslotResultType, object> Result
            {
                get
                {
                    if (this.SoundslotCondition.RightSide.StartsWith("constant"))
                    {
                        // Substring(9) skips the nine characters of "constant:", so "constant:12"
                        // yields "12"; byte.Parse throws for text that is not a whole number from
                        // 0 to 255, and the parsed byte is handed back as a string, not as a byte.
                        return new KeyValuePair<eSoundslotResultType, object>(eSoundslotResultType.Byte, byte.Parse(this.SoundslotCondition.RightSide.Substring(9)).ToString());
                    }
                    else if (this.SoundslotCondition.RightSide.StartsWith("register"))
                    {
                        // The register is returned as display text: the name of the register that
                        // Soundtemplate.String2Register4_1 yields for the right side is put into
                        // the translation key "eDecoderRegister.<name>".
                        return new KeyValuePair<eSoundslotResultType, object>(eSoundslotResultType.Register,
                            Translation.GetTranslation(
                                $"eDecoderRegister.{(Soundtemplate.String2Register4_1(this.SoundslotCondition.RightSide)).ToString()}", false));
                    }
                    else if (this.SoundslotCondition.RightSide.StartsWith("variable"))
                    {
                        // Variables are looked up in the file sound slot behind the owning part by
                        // comparing the whole right side with "variable:<Id>"; the first match
                        // returns the file variable object itself.
                        foreach (SoundslotVariable soundslotVariable in ((this.SoundslotRedirectCondition.SoundslotPart.Soundslot as ProjectFile.Soundslot).FileSoundslot.Variables))
                        {
                            if (this.SoundslotCondition.RightSide.Equals(String.Format("{0}:{1}", "variable", soundslotVariable.Id)))
                            {
                                return new KeyValuePair<eSoundslotResultType, object>(eSoundslotResultType.Variable, soundslotVariable);
                            }
                        }

                    }

                    // The fallback value is the int 0.
                    return new KeyValuePair<eSoundslotResultType, object>(eSoundslotResultType.Byte, 0);
                }
                // Writes the right side back in the same prefixed form that the getter reads:
                // "register:", "variable:" or "constant:" followed by a token.
                set
                {
                    if (value.Key == eSoundslotResultType.Register)
                    {
                        // For registers the value is expected to be the enum member name as a
                        // string. Only False, the four user registers and the four share registers
                        // have their own token; any other name, and any value that is not a
                        // string, is written as "register:True".
                        string myValue = value.Value as string;

                        if (myValue != null)
                        {
                            switch (myValue)
                            {
                                case nameof(DrateViaDecoder4_1Soundslot.eRegister.False):
                                    this.SoundslotCondition.RightSide = "register:False";
                                    break;
                                case nameof(DrateViaDecoder4_1Soundslot.eRegister.User_1):
                                    this.SoundslotCondition.RightSide = "register:u1";
                                    break;
                                case nameof(DrateViaDecoder4_1Soundslot.eRegister.User_2):
                                    this.SoundslotCondition.RightSide = "register:u2";
                                    break;
                                case nameof(DrateViaDecoder4_1Soundslot.eRegister.User_3):
                                    this.SoundslotCondition.RightSide = "register:u3";
                                    break;
                                case nameof(DrateViaDecoder4_1Soundslot.eRegister.User_4):
                                    this.SoundslotCondition.RightSide = "register:u4";
                                    break;
                                case nameof(DrateViaDecoder4_1Soundslot.eRegister.Share_1):
                                    this.SoundslotCondition.RightSide = "register:s1";
                                    break;
                                case nameof(DrateViaDecoder4_1Soundslot.eRegister.Share_2):
                                    this.SoundslotCondition.RightSide = "register:s2";
                                    break;
                                case nameof(DrateViaDecoder4_1Soundslot.eRegister.Share_3):
                                    this.SoundslotCondition.RightSide = "register:s3";
                                    break;
                                case nameof(DrateViaDecoder4_1Soundslot.eRegister.Share_4):
                                    this.SoundslotCondition.RightSide = "register:s4";
                                    break;
                                default:
                                    this.SoundslotCondition.RightSide = "register:True";
                                    break;
                            }
                        }
                        else
                        {
                            this.SoundslotCondition.RightSide = "register:True";
                        }
                    }
                    else if (value.Key == eSoundslotResultType.Variable)
                    {
                        // For variables only the id is stored, as "variable:<Id>"; the value must
                        // be a SoundslotVariable for the cast to succeed.
                        this.SoundslotCondition.RightSide = String.Format("{0}:{1}", "variable", ((SoundslotVariable)value.Value).Id);
                    }
                    else
                    {
                        // Any other key, Byte included, is treated as a constant.
                        int number = 0;

                        try
                        {
                            // Value may hold an int, a byte or a numeric string; anything that does
                            // not convert leaves number at 0, so the constant 0 is written.
                            number = Convert.ToInt32(value.Value);
                        }
                        catch (Exception)
                        {
                        }

                        // Negative numbers are moved into the byte range by adding 256, so -1
                        // becomes 255 and -200 becomes 56, before the value is written as
                        // "constant:<n>".
                        if (number < 0)
                        {
                            number = 256 + number;
                        }

                        this.SoundslotCondition.RightSide = $"constant:{(byte)number}";
                    }
                }
            }
        }

        public partial class SoundslotRedirectConditionLineKey : ISoundslotRedirectConditionLineKey
        {
            /// <summary>
            /// Comparators handed to the constructor, kept as the same array rather than a copy.
            /// </summary>
            private eSoundslotRedirectConditionLineComparator[] possibleComparators;
            private KeyValuePair<eSoundslotResultType, object>[] possibleResults;

            public SoundslotRedirectConditionLineKey(DrateViaDecoder4_1Soundslot.eRegister register, string name, eSoundslotRedirectConditionLineComparator[] possibleComparators, string[] possibleResults)
            {
                this.Register = register;
                this.Name = name;
                this.possibleComparators = possibleComparators;
            }

            public DrateViaDecoder4_1Soundslot.eRegister Register { get; private set; }

            /// <summary>
            /// Turns the register into the left-side token used in the file, for example Timer_1
            /// into "register:t1" and Requested_Speed into "register:req". True and False keep
            /// their names as tokens.
            /// </summary>
            public string ToKey()
            {
                switch (Register)
                {
                    case DrateViaDecoder4_1Soundslot.eRegister.Requested_Speed:
                        return "register:req";
                    case DrateViaDecoder4_1Soundslot.eRegister.Timer_1:
                        return "register:t1";
                    case DrateViaDecoder4_1Soundslot.eRegister.Timer_2:
                        return "register:t2";
                    case DrateViaDecoder4_1Soundslot.eRegister.User_1:
                        return "register:u1";
                    case DrateViaDecoder4_1Soundslot.eRegister.User_2:
                        return "register:u2";
                    case DrateViaDecoder4_1Soundslot.eRegister.User_3:
                        return "register:u3";
                    case DrateViaDecoder4_1Soundslot.eRegister.User_4:
                        return "register:u4";
                    case DrateViaDecoder4_1Soundslot.eRegister.Share_1:
                        return "register:s1";
                    case DrateViaDecoder4_1Soundslot.eRegister.Share_2:
                        return "register:s2";
                    case DrateViaDecoder4_1Soundslot.eRegister.Share_3:
                        return "register:s3";
                    case DrateViaDecoder4_1Soundslot.eRegister.Share_4:
                        return "register:s4";
                    case DrateViaDecoder4_1Soundslot.eRegister.Regulation:
                        return "register:reg";
                    case DrateViaDecoder4_1Soundslot.eRegister.Acceleration:
                        return "register:acc";
                    case DrateViaDecoder4_1Soundslot.eRegister.Function:
                        return "register:F";
                    case DrateViaDecoder4_1Soundslot.eRegister.Reverse:
                        return "register:rev";
                    case DrateViaDecoder4_1Soundslot.eRegister.Trigger:
                        return "register:Trg";
                    case DrateViaDecoder4_1Soundslot.eRegister.Trigger_Counter:
                        return "register:Tcnt";
                    case DrateViaDecoder4_1Soundslot.eRegister.True:
                        return "register:True";
                    case DrateViaDecoder4_1Soundslot.eRegister.False:
                        return "register:False";
                    case DrateViaDecoder4_1Soundslot.eRegister.Random:
                        return "register:Rnd";
                    case DrateViaDecoder4_1Soundslot.eRegister.Acceleration2:
                        return "register:acc2";
                    case DrateViaDecoder4_1Soundslot.eRegister.AlternativeCV:
                        return "register:altCV";
                }

                // Reached by any register without a case above.
                return "register:speed";
            }
        }
    }
}
