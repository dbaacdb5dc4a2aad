/*
 * Models one sound slot of a 4.1 sound decoder as a graph of stages and macros linked by
 * prioritized transitions, each guarded by register conditions and carrying register actions. The
 * nested types convert to and from the locomotive programming file and the product database
 * template, resolving variables by id, so a slot's Variables must be filled before its stages and
 * macros. Decoder bytes are produced in two passes: DecoderDataPositionSet assigns each stage an
 * offset, then DecoderData reads those offsets for transition targets. StartSimulation walks the
 * same graph on a background thread, playing samples and evaluating conditions against registers
 * from GetRegisterValue.
 */
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using ByteConverter = BrilaTor.Helpers.ByteConverter;
using IShare = BrilaTor.Interfaces.Decoder.IShare;
namespace BrilaTor.Models.Decoders.DecoderModels
{
    /// <summary>
    /// Holds the slot's stages, macros, variables, volume and pitch limits and user registers, and
    /// is the register file that each nested Condition and Action reads and writes through
    /// GetRegisterValue and SetRegisterValue. Nested objects keep a reference back to the slot that
    /// created them, so stage and macro lookups by id go through that slot.
    /// </summary>
    public class DrateViaDecoder4_1Soundslot : iSoundSlot, INotifyPropertyChanged
    {
        #region SmartDecoder4_1 Register
        /// <summary>
        /// Register numbers as written into decoder data: the byte value of each member is emitted
        /// unchanged as the left side of a condition or action and, for register-to-register
        /// comparisons, as the right side. Only User_1 to User_4 and Share_1 to Share_4 can be
        /// written in the simulation; see SetRegisterValue.
        /// </summary>
        public enum eRegister : byte
        {
            Speed = 0x00,
            Requested_Speed = 0x01,
            Regulation = 0x02,
            Acceleration = 0x03,
            Timer_1 = 0x04,
            Timer_2 = 0x05,
            Function = 0x06,
            Reverse = 0x07,
            User_1 = 0x08,
            User_2 = 0x09,
            User_3 = 0x0A,
            User_4 = 0x0B,
            Share_1 = 0x0C,
            Share_2 = 0x0D,
            Share_3 = 0x0E,
            Share_4 = 0x0F,
            True = 0x10,
            False = 0x11,
            Random = 0x12,
            Trigger = 0x13,
            Trigger_Counter = 0x14,
            Acceleration2 = 0x15,
            AlternativeCV = 0x16,
        }

        /// <summary>
        /// Comparison codes; DecoderData adds 128 to the code when the right side is a register, so
        /// GT against a register is written as 0x84 and GT against a constant as 0x04. BS is true
        /// when any bit of the mask is set in the register, BC when none of them are.
        /// </summary>
        public enum eComparer : byte
        {
            EQ = 0,
            NE = 1,
            LT = 2,
            LE = 3,
            GT = 4,
            GE = 5,
            BS = 6,
            BC = 7,
        }

        /// <summary>
        /// Selects where the right-hand value of a Condition or Action comes from. Being 0,
        /// Register is also the value left in place when a parsed right side matches none of the
        /// known prefixes.
        /// </summary>
        public enum eComparerValueType : int
        {
            Register = 0,
            Constant = 1,
            Variable = 2,
        }

        /// <summary>
        /// Macro kinds; in files and templates they appear as "loop", "loop_steam",
        /// "sequence_steam" and "sequence", and any other string maps back to LoopCycle. In the
        /// simulation the two loop kinds replay the macro when no transition fires, while the
        /// sequence kinds keep polling their transitions.
        /// </summary>
        public enum eMacroType : int
        {
            LoopCycle = 0,
            ChuffLoop = 1,
            ChuffSeq = 2,
            Sequence = 3,
        }

        /// <summary>
        /// Operation codes for actions, written like eComparer with 128 added when the right side
        /// is a register.
        /// </summary>
        public enum eOperation : byte
        {
            SET_TO = 0,
            ADD_TO = 1,
            SUB_TO = 2,
            OR_WITH = 3,
            AND_WITH = 4,
        }

        /// <summary>
        /// Common face of Stage and Macro so that the simulation loop can hold either one as its
        /// current node, play it and scan its outgoing transitions without checking the type.
        /// </summary>
        public interface IPlayAble
        {
            ObservableCollection<Transition> Transitions { get; }

            bool HasSound { get; }

            /// <summary>
            /// Blocks until the node's sound has been played; the simulation thread calls it only
            /// when HasSound is true.
            /// </summary>
            void Play(CancellationToken cancellationToken);

            /// <summary>
            /// Prepares the sample players before a simulation; StartSimulation calls it for every
            /// stage and macro before its thread starts.
            /// </summary>
            void PlayerInitialize();

            /// <summary>
            /// Releases what PlayerInitialize prepared; StopSimulation calls it for every stage and
            /// macro.
            /// </summary>
            void PlayerDispose();
        }

        /// <summary>
        /// One register assignment run when its transition fires, encoded as three bytes: target
        /// register, operation code and right-hand value.
        /// </summary>
        public class Action
        {
            /// <summary>
            /// Slot whose registers Execute reads and writes; set once by the constructor.
            /// </summary>
            public DrateViaDecoder4_1Soundslot Soundslot { get; private set; }
            public DrateViaDecoder4_1Soundslot.eRegister Register { get; set; }

            public DrateViaDecoder4_1Soundslot.eOperation Operation { get; set; }

            public DrateViaDecoder4_1Soundslot.eComparerValueType ValueType { get; set; }
            public DrateViaDecoder4_1Soundslot.eRegister ValueRegister { get; set; }
            public byte ValueConst { get; set; }

            /// <summary>
            /// Used only when ValueType is Variable; the variable's current Value is read at
            /// execution and at serialization time, so a later change to the variable is picked up
            /// on the next read.
            /// </summary>
            public DrateViaDecoder4_1Soundslot.Variable ValueVariable { get; set; }

            public Action(DrateViaDecoder4_1Soundslot soundslot)
            {
                this.Soundslot = soundslot;
            }

            /// <summary>
            /// Resolves the right-hand value, then applies the operation to the target register.
            /// Results are truncated to a byte, so they wrap: with User_1 at 250, ADD_TO constant
            /// 10 gives 260 and stores 4; with User_1 at 3, SUB_TO constant 5 gives -2 and stores
            /// 254. SetRegisterValue ignores registers other than the User and Share ones, so
            /// actions aimed at, say, Speed have no effect in the simulation.
            /// </summary>
            public void Execute()
            {
                // Stays 0 if ValueType holds a value outside the three defined cases.
                int value = 0;
                switch (this.ValueType)
                {
                    case eComparerValueType.Register:
                        // A register reading is kept as int here; negative readings such as
                        // Acceleration only become a byte when stored.
                        value = this.Soundslot.GetRegisterValue(ValueRegister);
                        break;
                    case eComparerValueType.Constant:
                        value = ValueConst;
                        break;
                    case eComparerValueType.Variable:
                        // ValueVariable must be set when ValueType is Variable, otherwise this
                        // dereference throws.
                        value = ValueVariable.Value;
                        break;
                    default:
                        break;
                }

                switch (this.Operation)
                {
                    case eOperation.SET_TO:
                        this.Soundslot.SetRegisterValue(Register, (byte)value);
                        break;
                    case eOperation.ADD_TO:
                        this.Soundslot.SetRegisterValue(Register, (byte)(this.Soundslot.GetRegisterValue(Register) + value));
                        break;
                    case eOperation.SUB_TO:
                        this.Soundslot.SetRegisterValue(Register, (byte)(this.Soundslot.GetRegisterValue(Register) - value));
                        break;
                    case eOperation.OR_WITH:
                        break;
                    case eOperation.AND_WITH:
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// Encodes the action as register byte, operation byte and value byte. Example: User_1
            /// ADD_TO register Share_2 gives 0x08, 0x81, 0x0D; User_1 SET_TO constant 7 gives 0x08,
            /// 0x00, 0x07. A variable is written as its current value, so in the decoder data it
            /// cannot be told apart from a constant.
            /// </summary>
            public byte[] DecoderData
            {
                get
                {
                    List<byte> result = new List<byte>();
                    result.Add((byte)Register);

                    switch (ValueType)
                    {
                        case eComparerValueType.Register:
                            // Bit 7 of the operation byte marks the right side as a register
                            // number rather than a literal value.
                            result.Add((byte)((byte)Operation + 128));
                            result.Add((byte)ValueRegister);
                            break;
                        case eComparerValueType.Constant:
                            result.Add((byte)Operation);
                            result.Add(ValueConst);
                            break;
                        case eComparerValueType.Variable:
                            result.Add((byte)Operation);
                            result.Add(ValueVariable.Value);
                            break;
                        default:
                            break;
                    }

                    return result.ToArray();
                }
            }

            /// <summary>
            /// True only when the action writes to one of the four user registers or the two
            /// timers; any other target, including the Share registers, makes the whole slot
            /// non-replaceable through CanReplace.
            /// </summary>
            public bool CheckSoundslotCanReplace()
            {
                return (this.Register == eRegister.User_1 ||
                    this.Register == eRegister.User_2 ||
                    this.Register == eRegister.User_3 ||
                    this.Register == eRegister.User_4 ||
                    this.Register == eRegister.Timer_1 ||
                    this.Register == eRegister.Timer_2);
            }

            /// <summary>
            /// Serializes to the file form as left side, operator and right side strings; the right
            /// side is the register string for registers, "variable:" plus the id for variables,
            /// and "constant:" plus the decimal value otherwise. The soundslot argument is not
            /// read.
            /// </summary>
            public LocomotiveProgrammingFile.SoundslotAction ToLocomotiveProgrammingFileSoundslotAction(LocomotiveProgrammingFile.Soundslot soundslot)
            {
                LocomotiveProgrammingFile.SoundslotAction result = new LocomotiveProgrammingFile.SoundslotAction();

                result.LeftSide = Soundtemplate.Register4_12String(Register);
                result.Operator = Soundtemplate.Operation4_12String(Operation);
                switch (ValueType)
                {
                    case eComparerValueType.Register:
                        result.RightSide = Soundtemplate.Register4_12String(ValueRegister);
                        break;
                    case eComparerValueType.Variable:
                        result.RightSide = string.Format("{0}:{1}", "variable", ValueVariable.Id);
                        break;
                    default:
                        result.RightSide = string.Format("{0}:{1}", "constant", ValueConst);
                        break;
                }

                return result;
            }

            /// <summary>
            /// Rebuilds an action from its file form. The right side is recognized by prefix:
            /// "constant:12" yields Constant 12, a "register" string is converted by
            /// String2Register4_1, and "variable:3" is matched against the slot's Variables by
            /// exact text. When nothing matches, ValueType keeps its default Register and
            /// ValueRegister its default Speed.
            /// </summary>
            public static Action FromLocomotiveProgrammingFileSoundslotAction(LocomotiveProgrammingFile.SoundslotAction soundslotAction, DrateViaDecoder4_1Soundslot soundslot)
            {
                var action = new DrateViaDecoder4_1Soundslot.Action(soundslot);

                action.Register = Soundtemplate.String2Register4_1(soundslotAction.LeftSide);
                action.Operation = Soundtemplate.String2Operation4_1(soundslotAction.Operator);
                if (soundslotAction.RightSide.StartsWith("constant"))
                {
                    action.ValueType = DrateViaDecoder4_1Soundslot.eComparerValueType.Constant;
                    // byte.Parse throws for text that is not a number from 0 to 255, so a
                    // malformed constant aborts the whole load.
                    action.ValueConst = byte.Parse(soundslotAction.RightSide.Substring("constant:".Length));
                }
                else if (soundslotAction.RightSide.StartsWith("register"))
                {
                    action.ValueType = DrateViaDecoder4_1Soundslot.eComparerValueType.Register;
                    action.ValueRegister = Soundtemplate.String2Register4_1(soundslotAction.RightSide);
                }
                else if (soundslotAction.RightSide.StartsWith("variable"))
                {
                    action.ValueType = DrateViaDecoder4_1Soundslot.eComparerValueType.Variable;
                    // Relies on soundslot.Variables already being filled;
                    // FromLocomotiveProgrammingFileSoundslot adds variables before stages and
                    // macros for this reason. If no id matches, ValueVariable stays null.
                    foreach (var variable in soundslot.Variables)
                    {
                        if (soundslotAction.RightSide.Equals(string.Format("{0}:{1}", "variable", variable.Id)))
                        {
                            action.ValueVariable = variable;
                            break;
                        }
                    }
                }

                return action;
            }

            /// <summary>
            /// Same parsing as FromLocomotiveProgrammingFileSoundslotAction, applied to the product
            /// database template form of an action.
            /// </summary>
            public static DrateViaDecoder4_1Soundslot.Action FromSolderaProductDatabaseAction(Soundtemplate.SoundslotAction action, DrateViaDecoder4_1Soundslot soundslot)
            {
                var result = new DrateViaDecoder4_1Soundslot.Action(soundslot);

                result.Register = Soundtemplate.String2Register4_1(action.LeftSide);
                result.Operation = Soundtemplate.String2Operation4_1(action.Operator);
                if (action.RightSide.StartsWith("constant"))
                {
                    result.ValueType = DrateViaDecoder4_1Soundslot.eComparerValueType.Constant;
                    result.ValueConst = byte.Parse(action.RightSide.Substring("constant:".Length));
                }
                else if (action.RightSide.StartsWith("register"))
                {
                    result.ValueType = DrateViaDecoder4_1Soundslot.eComparerValueType.Register;
                    result.ValueRegister = Soundtemplate.String2Register4_1(action.RightSide);
                }
                else if (action.RightSide.StartsWith("variable"))
                {
                    result.ValueType = DrateViaDecoder4_1Soundslot.eComparerValueType.Variable;
                    foreach (var variable in soundslot.Variables)
                    {
                        if (action.RightSide.Equals(string.Format("{0}:{1}", "variable", variable.Id)))
                        {
                            result.ValueVariable = variable;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// One test guarding a transition: a register compared with a register, constant or
        /// variable, encoded like an Action with the comparer code in place of the operation.
        /// </summary>
        public class Condition
        {
            public DrateViaDecoder4_1Soundslot Soundslot { get; private set; }
            public eRegister Register { get; set; }

            public DrateViaDecoder4_1Soundslot.eComparer Comparer { get; set; }

            public DrateViaDecoder4_1Soundslot.eComparerValueType ValueType { get; set; }
            public eRegister ValueRegister { get; set; }
            public byte ValueConst { get; set; }

            public DrateViaDecoder4_1Soundslot.Variable ValueVariable { get; set; }

            public Condition(DrateViaDecoder4_1Soundslot soundslot)
            {
                this.Soundslot = soundslot;
            }

            /// <summary>
            /// Compares the full int reading of Register with a right-hand value truncated to a
            /// byte. Example: a Speed reading of 30 with GT constant 20 is true; with BS mask 0x04
            /// and a register reading of 6 the AND is 4, so BS is true and BC false. A register
            /// right side is truncated too, so an Acceleration of -4 compares as 252.
            /// </summary>
            public bool IsTrue
            {
                get
                {
                    byte value = 0;
                    switch (this.ValueType)
                    {
                        case eComparerValueType.Register:
                            value = (byte)this.Soundslot.GetRegisterValue(ValueRegister);
                            break;
                        case eComparerValueType.Constant:
                            value = ValueConst;
                            break;
                        case eComparerValueType.Variable:
                            value = ValueVariable.Value;
                            break;
                        default:
                            break;
                    }

                    switch (this.Comparer)
                    {
                        case eComparer.EQ:
                            return (this.Soundslot.GetRegisterValue(Register) == value);
                        case eComparer.NE:
                            return !(this.Soundslot.GetRegisterValue(Register) == value);
                        case eComparer.LT:
                            return (this.Soundslot.GetRegisterValue(Register) < value);
                        case eComparer.LE:
                            return (this.Soundslot.GetRegisterValue(Register) <= value);
                        case eComparer.GT:
                            return (this.Soundslot.GetRegisterValue(Register) > value);
                        case eComparer.GE:
                            return (this.Soundslot.GetRegisterValue(Register) >= value);
                        case eComparer.BS:
                            return ((this.Soundslot.GetRegisterValue(Register) & value) > 0);
                        case eComparer.BC:
                            return ((this.Soundslot.GetRegisterValue(Register) & value) == 0);
                        // An unknown comparer code makes the condition false, which keeps its
                        // transition from firing.
                        default:
                            return false;
                    }
                }
            }

            /// <summary>
            /// Encodes register, comparer and value bytes; Speed GT constant 20 becomes 0x00, 0x04,
            /// 0x14, and the same test against register User_2 becomes 0x00, 0x84, 0x09.
            /// </summary>
            public byte[] DecoderData
            {
                get
                {
                    List<byte> result = new List<byte>();
                    result.Add((byte)Register);

                    switch (ValueType)
                    {
                        case eComparerValueType.Register:
                            result.Add((byte)((byte)Comparer + 128));
                            result.Add((byte)ValueRegister);
                            break;
                        case eComparerValueType.Constant:
                            result.Add((byte)Comparer);
                            result.Add(ValueConst);
                            break;
                        case eComparerValueType.Variable:
                            result.Add((byte)Comparer);
                            result.Add(ValueVariable.Value);
                            break;
                        default:
                            break;
                    }

                    return result.ToArray();
                }
            }

            /// <summary>
            /// Same register set as Action.CheckSoundslotCanReplace plus the Function register.
            /// </summary>
            public bool CheckSoundslotCanReplace()
            {
                return (this.Register == eRegister.Function ||
                    this.Register == eRegister.User_1 ||
                    this.Register == eRegister.User_2 ||
                    this.Register == eRegister.User_3 ||
                    this.Register == eRegister.User_4 ||
                    this.Register == eRegister.Timer_1 ||
                    this.Register == eRegister.Timer_2);
            }

            /// <summary>
            /// Serializes with the same right-side text forms as
            /// Action.ToLocomotiveProgrammingFileSoundslotAction; the soundslot argument is not
            /// read.
            /// </summary>
            public LocomotiveProgrammingFile.SoundslotCondition ToLocomotiveProgrammingFileSoundslotCondition(LocomotiveProgrammingFile.Soundslot soundslot)
            {
                LocomotiveProgrammingFile.SoundslotCondition result = new LocomotiveProgrammingFile.SoundslotCondition();

                result.LeftSide = Soundtemplate.Register4_12String(Register);
                result.Comparer = Soundtemplate.Comparer4_12String(Comparer);
                switch (ValueType)
                {
                    case eComparerValueType.Register:
                        result.RightSide = Soundtemplate.Register4_12String(ValueRegister);
                        break;
                    case eComparerValueType.Variable:
                        result.RightSide = string.Format("{0}:{1}", "variable", ValueVariable.Id);
                        break;
                    default:
                        result.RightSide = string.Format("{0}:{1}", "constant", ValueConst);
                        break;
                }

                return result;
            }

            /// <summary>
            /// Parses the file form with the same prefix rules as the Action parser; an unmatched
            /// variable leaves ValueVariable null, which makes IsTrue and DecoderData throw when
            /// ValueType is Variable.
            /// </summary>
            public static Condition FromLocomotiveProgrammingFileSoundslotCondition(LocomotiveProgrammingFile.SoundslotCondition soundslotCondition, DrateViaDecoder4_1Soundslot soundslot)
            {
                var condition = new DrateViaDecoder4_1Soundslot.Condition(soundslot);

                condition.Register = Soundtemplate.String2Register4_1(soundslotCondition.LeftSide);
                condition.Comparer = Soundtemplate.String2Comparer4_1(soundslotCondition.Comparer);
                if (soundslotCondition.RightSide.StartsWith("constant"))
                {
                    condition.ValueType = eComparerValueType.Constant;
                    condition.ValueConst = byte.Parse(soundslotCondition.RightSide.Substring("constant:".Length));
                }
                else if (soundslotCondition.RightSide.StartsWith("register"))
                {
                    condition.ValueType = eComparerValueType.Register;
                    condition.ValueRegister = Soundtemplate.String2Register4_1(soundslotCondition.RightSide);
                }
                else if (soundslotCondition.RightSide.StartsWith("variable"))
                {
                    condition.ValueType = eComparerValueType.Variable;
                    foreach (var variable in soundslot.Variables)
                    {
                        if (soundslotCondition.RightSide.Equals(string.Format("{0}:{1}", "variable", variable.Id)))
                        {
                            condition.ValueVariable = variable;
                            break;
                        }
                    }
                }

                return condition;
            }

            /// <summary>
            /// Template counterpart of FromLocomotiveProgrammingFileSoundslotCondition with
            /// identical parsing.
            /// </summary>
            internal static DrateViaDecoder4_1Soundslot.Condition FromSolderaProductDatabaseCondition(Soundtemplate.SoundslotCondition condition, DrateViaDecoder4_1Soundslot soundslot)
            {
                var result = new DrateViaDecoder4_1Soundslot.Condition(soundslot);

                result.Register = Soundtemplate.String2Register4_1(condition.LeftSide);
                result.Comparer = Soundtemplate.String2Comparer4_1(condition.Comparer);
                if (condition.RightSide.StartsWith("constant"))
                {
                    result.ValueType = eComparerValueType.Constant;
                    result.ValueConst = byte.Parse(condition.RightSide.Substring("constant:".Length));
                }
                else if (condition.RightSide.StartsWith("register"))
                {
                    result.ValueType = eComparerValueType.Register;
                    result.ValueRegister = Soundtemplate.String2Register4_1(condition.RightSide);
                }
                else if (condition.RightSide.StartsWith("variable"))
                {
                    result.ValueType = eComparerValueType.Variable;
                    foreach (var variable in soundslot.Variables)
                    {
                        if (condition.RightSide.Equals(string.Format("{0}:{1}", "variable", variable.Id)))
                        {
                            result.ValueVariable = variable;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Named group of stages with its own outgoing transitions. Playing a macro plays all its
        /// stages in list order, and a transition that targets a macro enters it in decoder data at
        /// the stage whose MacroIndex is 1.
        /// </summary>
        public class Macro : INotifyPropertyChanged, IPlayAble
        {
            private ObservableCollection<DrateViaDecoder4_1Soundslot.Stage> stages;
            private ObservableCollection<DrateViaDecoder4_1Soundslot.Transition> transitions;
            private bool isPitchable;
            private bool isDriveLock;
            private bool isAbort;

            /// <summary>
            /// Always true, so the simulation plays a macro whenever it becomes the current node,
            /// even when none of its stages has a sample.
            /// </summary>
            public bool HasSound { get; } = true;

            /// <summary>
            /// Creates both collections and forwards their CollectionChanged events as
            /// PropertyChanged for Stages and Transitions, so bindings refresh when items are added
            /// or removed.
            /// </summary>
            public Macro(ref DrateViaDecoder4_1Soundslot soundslot)
            {
                this.Soundslot = soundslot;

                this.stages = new ObservableCollection<DrateViaDecoder4_1Soundslot.Stage>();
                this.stages.CollectionChanged += (sender, e) =>
                {
                    this.OnPropertyChanged("Stages");
                };

                this.transitions = new ObservableCollection<DrateViaDecoder4_1Soundslot.Transition>();
                this.transitions.CollectionChanged += (sender, e) =>
                {
                    this.OnPropertyChanged("Transitions");
                };
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName = "")
            {
                var handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public event EventHandler<System.EventArgs> Deleted;

            protected void OnDeleted()
            {
                var handler = this.Deleted;
                if (handler != null)
                {
                    handler(this, new System.EventArgs());
                }
            }

            public ushort Id { get; set; }

            public string Name { get; set; }

            public eMacroType Type { get; set; }

            public DrateViaDecoder4_1Soundslot Soundslot { get; private set; }

            /// <summary>
            /// The setter replaces the collection, hooks the new one the same way as the
            /// constructor and raises the change once; the value must not be null.
            /// </summary>
            public ObservableCollection<Stage> Stages
            {
                get
                {
                    return stages;
                }

                set
                {
                    stages = value;

                    this.stages.CollectionChanged += (sender, e) =>
                    {
                        this.OnPropertyChanged("Stages");
                    };

                    this.OnPropertyChanged("Stages");
                }
            }

            public ObservableCollection<Transition> Transitions
            {
                get
                {
                    return transitions;
                }

                set
                {
                    transitions = value;

                    this.transitions.CollectionChanged += (sender, e) =>
                    {
                        this.OnPropertyChanged("Transitions");
                    };

                    this.OnPropertyChanged("Transitions");
                }
            }

            public bool IsPitchable
            {
                get
                {
                    return isPitchable;
                }

                set
                {
                    isPitchable = value;
                    this.OnPropertyChanged("IsPitchable");
                }
            }

            public bool IsDriveLock
            {
                get
                {
                    return isDriveLock;
                }

                set
                {
                    isDriveLock = value;
                    this.OnPropertyChanged("IsDriveLock");
                }
            }

            public bool IsAbort
            {
                get
                {
                    return isAbort;
                }

                set
                {
                    isAbort = value;
                    this.OnPropertyChanged("IsAbort");
                }
            }

            /// <summary>
            /// Plays the stages one after another; each Stage.Play blocks until its sample task
            /// finishes, and stages without a sample are skipped.
            /// </summary>
            public void Play(CancellationToken cancellationToken)
            {
                for (int i=0; i<Stages.Count; i++)
                {
                    Stages[i].Play(cancellationToken);
                }
            }

            public void PlayerInitialize()
            {
                for (int i = 0; i < Stages.Count; i++)
                {
                    Stages[i].PlayerInitialize();
                }
            }

            public void PlayerDispose()
            {
                for (int i = 0; i < Stages.Count; i++)
                {
                    Stages[i].PlayerDispose();
                }
            }

            /// <summary>
            /// True only when every transition of the macro and every transition of its stages
            /// passes the replace check; a macro with no stages and no transitions passes.
            /// </summary>
            public bool CheckSoundslotCanReplace()
            {
                for (int i=0; i<Transitions.Count; ++i)
                {
                    if (!Transitions[i].CheckSoundslotCanReplace())
                    {
                        return false;
                    }
                }

                for (int i=0; i<Stages.Count; ++i)
                {
                    if (!Stages[i].CheckSoundslotCanReplace())
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Writes flags, name, type string, stages and transitions; the type switch is the
            /// inverse of the one in FromLocomotiveProgrammingFileSoundslotMacro.
            /// </summary>
            public LocomotiveProgrammingFile.SoundslotMacro ToLocomotiveProgrammingFileSoundslotMacro(LocomotiveProgrammingFile.Soundslot soundslot)
            {
                LocomotiveProgrammingFile.SoundslotMacro result = new LocomotiveProgrammingFile.SoundslotMacro();

                result.Id = Id;
                result.IsAbort = IsAbort;
                result.IsDriveLock = IsDriveLock;
                result.IsPitchable = IsPitchable;
                result.Name = Name;
                switch (Type)
                {
                    case eMacroType.ChuffLoop:
                        result.Type = "loop_steam";
                        break;
                    case eMacroType.ChuffSeq:
                        result.Type = "sequence_steam";
                        break;
                    case eMacroType.Sequence:
                        result.Type = "sequence";
                        break;
                    default:
                        result.Type = "loop";
                        break;
                }

                foreach (Stage stage in Stages)
                {
                    result.Stages.Add(stage.ToLocomotiveProgrammingFileSoundslotStage(soundslot));
                }

                foreach (Transition transition in Transitions)
                {
                    result.Transitions.Add(transition.ToLocomotiveProgrammingFileSoundslotTransition(soundslot));
                }

                return result;
            }

            /// <summary>
            /// Rebuilds a macro; stages are added before transitions, and both use the given slot
            /// for variable and target lookups.
            /// </summary>
            public static Macro FromLocomotiveProgrammingFileSoundslotMacro(LocomotiveProgrammingFile.SoundslotMacro macro, DrateViaDecoder4_1Soundslot soundslot)
            {
                var result = new Macro(ref soundslot);

                result.Id = macro.Id;
                result.IsAbort = macro.IsAbort;
                result.IsDriveLock = macro.IsDriveLock;
                result.IsPitchable = macro.IsPitchable;
                result.Name = macro.Name;
                switch (macro.Type)
                {
                    case "loop_steam":
                        result.Type = eMacroType.ChuffLoop;
                        break;
                    case "sequence_steam":
                        result.Type = eMacroType.ChuffSeq;
                        break;
                    case "sequence":
                        result.Type = eMacroType.Sequence;
                        break;
                    default:
                        result.Type = eMacroType.LoopCycle;
                        break;
                }

                foreach (var stage in macro.Stages)
                {
                    result.Stages.Add(Stage.FromLocomotiveProgrammingFileSoundslotStage(stage, soundslot));
                }

                foreach (var transition in macro.Transitions)
                {
                    result.Transitions.Add(Transition.FromLocomotiveProgrammingFileSoundslotTransition(transition, soundslot));
                }

                return result;
            }

            /// <summary>
            /// Template counterpart; the template lists its stages as States, and
            /// sampleIdTranslation, when given, is passed to each stage to map template sample ids
            /// to decoder sample ids.
            /// </summary>
            public static DrateViaDecoder4_1Soundslot.Macro FromSolderaProductDatabaseMacro(Soundtemplate.SoundslotMacro macro, DrateViaDecoder4_1Soundslot soundslot, Dictionary<int, uint> sampleIdTranslation = null)
            {
                var result = new DrateViaDecoder4_1Soundslot.Macro(ref soundslot);

                // The template id is truncated to ushort.
                result.Id = (ushort)macro.Id;
                result.IsAbort = macro.IsAbort;
                result.IsDriveLock = macro.IsDriveLock;
                result.IsPitchable = macro.IsPitchable;
                result.Name = macro.Name;
                switch (macro.Type)
                {
                    case "loop_steam":
                        result.Type = eMacroType.ChuffLoop;
                        break;
                    case "sequence_steam":
                        result.Type = eMacroType.ChuffSeq;
                        break;
                    case "sequence":
                        result.Type = eMacroType.Sequence;
                        break;
                    default:
                        result.Type = eMacroType.LoopCycle;
                        break;
                }
                foreach (var stage in macro.States)
                {
                    result.Stages.Add(DrateViaDecoder4_1Soundslot.Stage.FromSolderaProductDatabaseStage(stage, soundslot, sampleIdTranslation));
                }

                foreach (var transition in macro.Transitions)
                {
                    result.Transitions.Add(DrateViaDecoder4_1Soundslot.Transition.FromSolderaProductDatabaseTransition(transition, soundslot));
                }

                return result;
            }
        }

        /// <summary>
        /// Node of the graph that plays at most one sample and lists prioritized outgoing
        /// transitions. The stage with Id 1 is the slot's start node, and its decoder position is
        /// written into DecoderDataSlot.
        /// </summary>
        public class Stage : INotifyPropertyChanged, IPlayAble
        {
            private ObservableCollection<Macro> macros;
            private ObservableCollection<Transition> transitions;

            /// <summary>
            /// Id of the sample in the decoder; the loaders set it directly, which bypasses the
            /// UsedCounter bookkeeping done by the Soundsample setter.
            /// </summary>
            public uint? soundsampleId;
            private bool isPitchable;
            private bool isDriveLock;
            private bool isAutoRepeat;
            private bool isAbort;
            /// <summary>
            /// Byte offset of this stage in the decoder image; null until DecoderDataPositionSet
            /// runs and again after DecoderDataPositionClear.
            /// </summary>
            private uint? decoderDataPosition;

            public Stage(DrateViaDecoder4_1Soundslot soundslot)
            {
                this.Soundslot = soundslot;

                this.macros = new ObservableCollection<DrateViaDecoder4_1Soundslot.Macro>();
                this.macros.CollectionChanged += (sender, e) =>
                {
                    this.OnPropertyChanged("Macros");
                };

                this.transitions = new ObservableCollection<Transition>();
                this.transitions.CollectionChanged += (sender, e) =>
                {
                    this.OnPropertyChanged("Transitions");
                };
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName = "")
            {
                var handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public event EventHandler<System.EventArgs> Deleted;

            protected void OnDeleted()
            {
                var handler = this.Deleted;
                if (handler != null)
                {
                    handler(this, new System.EventArgs());
                }
            }

            public DrateViaDecoder4_1Soundslot Soundslot { get; private set; }

            public ushort Id { get; set; }

            public string Name { get; set; }

            /// <summary>
            /// Based on the id only; it does not check that the decoder still holds a sample with
            /// that id.
            /// </summary>
            public bool HasSound
            {
                get
                {
                    return soundsampleId.HasValue;
                }
            }

            /// <summary>
            /// Written unchanged as the third byte of the stage record.
            /// </summary>
            public byte RepeatCount { get; set; }

            /// <summary>
            /// Position of the stage within a macro; exported as Priority in the file form, and the
            /// stage with value 1 is the one a macro-targeting transition points to in decoder
            /// data.
            /// </summary>
            public byte MacroIndex { get; set; }

            public ObservableCollection<Macro> Macros
            {
                get
                {
                    return macros;
                }

                set
                {
                    macros = value;

                    this.macros.CollectionChanged += (sender, e) =>
                    {
                        this.OnPropertyChanged("Macros");
                    };

                    this.OnPropertyChanged("Macros");
                }
            }

            public ObservableCollection<Transition> Transitions
            {
                get
                {
                    return transitions;
                }

                set
                {
                    transitions = value;

                    this.transitions.CollectionChanged += (sender, e) =>
                    {
                        this.OnPropertyChanged("Transitions");
                    };

                    this.OnPropertyChanged("Transitions");
                }
            }

            /// <summary>
            /// The getter looks the sample up in the decoder on each read instead of holding the
            /// object.
            /// </summary>
            public Soundsample Soundsample
            {
                get
                {
                    if (!soundsampleId.HasValue)
                    {
                        return null;
                    }

                    return this.Soundslot.Decoder.GetSoundsampleById((uint)soundsampleId);
                }

                // Keeps the samples' UsedCounter consistent: the old sample loses one use and the
                // new one gains one. Assigning the same sample again decrements then increments, a
                // net change of zero. A failure while reaching the old sample, such as a lookup
                // that returns null, is swallowed so the new assignment still happens.
                set
                {
                    if (soundsampleId.HasValue)
                    {
                        try
                        {
                            this.Soundsample.UsedCounter--;
                        }
                        catch (Exception) { }
                    }

                    if (value == null)
                    {
                        soundsampleId = null;
                    }
                    else
                    {
                        soundsampleId = value.Id;
                        value.UsedCounter++;
                    }

                    OnPropertyChanged("Soundsample");
                }
            }

            public bool IsMacroState { get; set; }

            public bool IsPitchable
            {
                get
                {
                    return isPitchable;
                }

                set
                {
                    isPitchable = value;
                    this.OnPropertyChanged("IsPitchable");
                }
            }

            public bool IsDriveLock
            {
                get
                {
                    return isDriveLock;
                }

                set
                {
                    isDriveLock = value;
                    this.OnPropertyChanged("IsDriveLock");
                }
            }

            public bool IsAutoRepeat
            {
                get
                {
                    return isAutoRepeat;
                }

                set
                {
                    isAutoRepeat = value;
                    this.OnPropertyChanged("IsAutoRepeat");
                }
            }

            public bool IsAbort
            {
                get
                {
                    return isAbort;
                }

                set
                {
                    isAbort = value;
                    this.OnPropertyChanged("IsAbort");
                }
            }

            /// <summary>
            /// Only the stage with Id 1 counts as start, matching the GetStageById(1) lookups in
            /// the simulation and in DecoderDataSlot.
            /// </summary>
            public bool IsStartState
            {
                get
                {
                    return (Id == 1);
                }
            }

            /// <summary>
            /// Builds the stage record: control byte, a zero byte, RepeatCount, two zero retrigger
            /// fields, the sample's position and length, then the byte length of the transition
            /// block followed by the transitions. Target positions inside transitions come from
            /// other stages, so DecoderDataPositionSet must have run on the whole slot before this
            /// output is sent to the decoder.
            /// </summary>
            public byte[] DecoderData
            {
                get
                {
                    List<byte> result = new List<byte>();

                    // Control bits: 1 sample present, 2 pitchable, 4 drive lock, 8 auto repeat, 16
                    // abort. A pitchable, auto-repeating stage with a sample gives 1 + 8 + 2 = 11.
                    byte controlbyte = 0;
                    if (Soundsample != null)
                    {
                        controlbyte += 1;
                    }
                    if (IsAbort)
                    {
                        controlbyte += 16;
                    }
                    if (IsAutoRepeat)
                    {
                        controlbyte += 8;
                    }
                    if (IsDriveLock)
                    {
                        controlbyte += 4;
                    }
                    if (IsPitchable)
                    {
                        controlbyte += 2;
                    }
                    result.Add(controlbyte);

                    result.Add(0x00);

                    result.Add(RepeatCount);

                    result.AddRange(ByteConverter.UInt16ToArray(0)); // C1S1Retrig
                    result.AddRange(ByteConverter.UInt16ToArray(0)); // C1S2Retrig

                    // Without a sample both fields are zero; a sample whose position or length is
                    // not yet known also contributes zero through GetValueOrDefault.
                    if (Soundsample != null)
                    {
                        result.AddRange(ByteConverter.UInt24ToArray(Soundsample.DecoderDataPosition.GetValueOrDefault()));
                        result.AddRange(ByteConverter.UInt24ToArray(Soundsample.DecoderData4_1Length.GetValueOrDefault()));
                    }
                    else
                    {
                        result.AddRange(ByteConverter.UInt24ToArray(0));
                        result.AddRange(ByteConverter.UInt24ToArray(0));
                    }

                    // Sorted by Priority so the decoder sees transitions in rank order; priorities
                    // 3, 1, 2 are written as 1, 2, 3. Array.Sort is not stable, so the order among
                    // equal priorities is not defined.
                    Transition[] transitions = Transitions.ToList().ToArray();
                    Array.Sort(transitions, new TransitionPriorityComparer());
                    List<byte> transitionDecoderData = new List<byte>();
                    foreach (var transition in transitions)
                    {
                        transitionDecoderData.AddRange(transition.DecoderData);
                    }
                    // The block length counts bytes, not transitions, and is cast to ushort.
                    result.AddRange(ByteConverter.UInt16ToArray((ushort)transitionDecoderData.Count));
                    result.AddRange(transitionDecoderData.ToArray());

                    return result.ToArray();
                }
            }

            public uint? DecoderDataPosition
            {
                get
                {
                    return decoderDataPosition;
                }
            }

            /// <summary>
            /// Measured by building the full record on each call, so it costs as much as
            /// DecoderData itself. Target positions are read with GetValueOrDefault, which lets
            /// this run before positions are assigned.
            /// </summary>
            public uint? DecoderDataLength
            {
                get
                {
                    return (uint)this.DecoderData.Length;
                }
            }

            public void DecoderDataPositionClear()
            {
                this.decoderDataPosition = null;
            }

            /// <summary>
            /// Stores the running offset as this stage's position and advances it by the record
            /// length. Example: with newPosition 100 and a 27-byte record, the stage gets 100 and
            /// newPosition becomes 127, which is also returned.
            /// </summary>
            public uint DecoderDataPositionSet(ref uint newPosition)
            {
                decoderDataPosition = newPosition;
                newPosition += (uint)DecoderDataLength;

                return newPosition;
            }

            /// <summary>
            /// Blocks the calling thread until the task returned by the sample's Play completes.
            /// </summary>
            public void Play(CancellationToken cancellationToken)
            {
                if (Soundsample != null)
                {
                    this.Soundsample.Play(cancellationToken).Wait();
                }
            }

            public void PlayerInitialize()
            {
                if (Soundsample != null)
                {
                    this.Soundsample.PlayerInitialize();
                }
            }

            public void PlayerDispose()
            {
                if (Soundsample != null)
                {
                    this.Soundsample.PlayerDispose();
                }
            }

            /// <summary>
            /// Checks only the stage's own transitions; the macros listed in Macros are not
            /// examined.
            /// </summary>
            public bool CheckSoundslotCanReplace()
            {
                for (int i=0; i<Transitions.Count; ++i)
                {
                    if (!Transitions[i].CheckSoundslotCanReplace())
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Writes the stage including its nested macros; MacroIndex is stored as Priority and a
            /// missing sample as a null id. The soundslot argument is passed on to nested objects.
            /// </summary>
            public LocomotiveProgrammingFile.SoundslotStage ToLocomotiveProgrammingFileSoundslotStage(LocomotiveProgrammingFile.Soundslot soundslot)
            {
                LocomotiveProgrammingFile.SoundslotStage result = new LocomotiveProgrammingFile.SoundslotStage();

                result.Id = Id;
                result.Name = Name;
                result.IsAbort = IsAbort;
                result.IsAutoRepeat = IsAutoRepeat;
                result.IsDriveLock = IsDriveLock;
                result.IsPitchable = IsPitchable;
                result.Priority = MacroIndex;
                result.SoundsampleId = (soundsampleId.HasValue ? (int?)soundsampleId.Value : null);

                foreach (Transition transition in Transitions)
                {
                    result.Transitions.Add(transition.ToLocomotiveProgrammingFileSoundslotTransition(soundslot));
                }

                foreach (Macro macro in Macros)
                {
                    result.Macros.Add(macro.ToLocomotiveProgrammingFileSoundslotMacro(soundslot));
                }

                return result;
            }

            /// <summary>
            /// Reads MacroIndex from Priority only when present, leaving 0 otherwise, and sets
            /// soundsampleId without touching UsedCounter.
            /// </summary>
            public static Stage FromLocomotiveProgrammingFileSoundslotStage(LocomotiveProgrammingFile.SoundslotStage soundslotStage, DrateViaDecoder4_1Soundslot soundslot)
            {
                var result = new Stage(soundslot);

                result.Id = soundslotStage.Id;
                result.Name = soundslotStage.Name;
                result.IsAbort = soundslotStage.IsAbort;
                result.IsAutoRepeat = soundslotStage.IsAutoRepeat;
                result.IsDriveLock = soundslotStage.IsDriveLock;
                result.IsPitchable = soundslotStage.IsPitchable;
                if (soundslotStage.Priority.HasValue)
                {
                    result.MacroIndex = (byte)soundslotStage.Priority;
                }
                result.soundsampleId = (soundslotStage.SoundsampleId.HasValue ? (uint?)soundslotStage.SoundsampleId.Value : null);

                foreach (var transition in soundslotStage.Transitions)
                {
                    result.Transitions.Add(Transition.FromLocomotiveProgrammingFileSoundslotTransition(transition, soundslot));
                }

                foreach (var macro in soundslotStage.Macros)
                {
                    result.Macros.Add(Macro.FromLocomotiveProgrammingFileSoundslotMacro(macro, soundslot));
                }

                return result;
            }

            /// <summary>
            /// When sampleIdTranslation is given, each template sample id must be a key in it, or
            /// the dictionary indexer throws KeyNotFoundException. Without it the template id is
            /// cast and used as the decoder id.
            /// </summary>
            public static Stage FromSolderaProductDatabaseStage(Soundtemplate.SoundslotStage stage, DrateViaDecoder4_1Soundslot soundslot, Dictionary<int, uint> sampleIdTranslation = null)
            {
                var result = new Stage(soundslot);

                result.Id = (ushort)stage.Id;
                result.Name = stage.Name;
                result.IsPitchable = stage.IsPitchable;
                result.IsDriveLock = stage.IsDriveLock;
                result.IsAutoRepeat = stage.IsAutoRepeat;
                result.IsAbort = stage.IsAbort;
                if (stage.Priority.HasValue)
                {
                    result.MacroIndex = (byte)stage.Priority;
                }
                if (stage.SoundsampleId.HasValue)
                {
                    if (sampleIdTranslation == null)
                    {
                        result.soundsampleId = (uint)stage.SoundsampleId.Value;
                    }
                    else
                    {
                        result.soundsampleId = sampleIdTranslation[stage.SoundsampleId.Value];
                    }
                }

                foreach (var transition in stage.Transitions)
                {
                    result.Transitions.Add(Transition.FromSolderaProductDatabaseTransition(transition, soundslot));
                }

                return result;
            }
        }

        /// <summary>
        /// Orders stages by ascending MacroIndex, the same value a macro-targeting transition uses
        /// to find its entry stage.
        /// </summary>
        public class StageMacroIndexComparer : IComparer<DrateViaDecoder4_1Soundslot.Stage>
        {
            public int Compare(DrateViaDecoder4_1Soundslot.Stage x, DrateViaDecoder4_1Soundslot.Stage y)
            {
                return x.MacroIndex.CompareTo(y.MacroIndex);
            }
        }

        /// <summary>
        /// Edge from a stage or macro to a target stage or macro. The target is stored as an id and
        /// resolved through the slot on each access, with 0 meaning none; Priority ranks siblings
        /// starting from 1, and the decoder record holds the target position, conditions and
        /// actions.
        /// </summary>
        public class Transition : INotifyPropertyChanged, IComparable
        {
            private ObservableCollection<Action> actions;
            private ObservableCollection<Condition> conditions;

            private bool isImmediate;

            public DrateViaDecoder4_1Soundslot Soundslot { get; private set; }

            /// <summary>
            /// Creates an unattached transition as used by the loaders; target ids and priority are
            /// filled in afterwards, and neither source is set.
            /// </summary>
            public Transition(DrateViaDecoder4_1Soundslot soundslot)
            {
                this.Soundslot = soundslot;

                this.actions = new ObservableCollection<Action>();
                this.actions.CollectionChanged += (sender, e) =>
                {
                    this.OnPropertyChanged("Actions");
                };

                this.conditions = new ObservableCollection<Condition>();
                this.conditions.CollectionChanged += (sender, e) =>
                {
                    this.OnPropertyChanged("Conditions");
                };
            }

            /// <summary>
            /// Links sourceStage to targetStage and gives it the next rank, count plus one, which
            /// matches its place once the caller appends it to sourceStage.Transitions. The target
            /// must already be found by GetStageById, because the Deleted subscription goes through
            /// that lookup; when the stage raises Deleted, this transition deletes itself.
            /// </summary>
            public Transition(ref Stage sourceStage, ref Stage targetStage)
                : this(targetStage.Soundslot)
            {
                SourceStage = sourceStage;
                TargetStageId = targetStage.Id;

                Priority = (ushort)(sourceStage.Transitions.Count + 1);

                TargetStage.Deleted += (sender, e) =>
                {
                    this.Delete();
                };
            }

            /// <summary>
            /// Same as the stage-to-stage constructor, with a macro target found through
            /// GetMacroById.
            /// </summary>
            public Transition(ref Stage sourceStage, ref Macro targetMacro)
                : this(targetMacro.Soundslot)
            {
                SourceStage = sourceStage;
                TargetMacroId = targetMacro.Id;

                Priority = (ushort)(sourceStage.Transitions.Count + 1);

                TargetMacro.Deleted += (sender, e) =>
                {
                    this.Delete();
                };
            }

            /// <summary>
            /// Macro-to-stage variant; the rank is taken from the source macro's transition count.
            /// </summary>
            public Transition(ref Macro sourceMacro, ref Stage targetStage)
                : this(targetStage.Soundslot)
            {
                SourceMacro = sourceMacro;
                TargetStageId = targetStage.Id;

                Priority = (ushort)(sourceMacro.Transitions.Count + 1);

                TargetStage.Deleted += (sender, e) =>
                {
                    this.Delete();
                };
            }

            /// <summary>
            /// Macro-to-macro variant; the rank is taken from the source macro's transition count
            /// and the target is found through GetMacroById.
            /// </summary>
            public Transition(ref Macro sourceMacro, ref Macro targetMacro)
                : this(targetMacro.Soundslot)
            {
                SourceMacro = sourceMacro;
                TargetMacroId = targetMacro.Id;

                Priority = (ushort)(sourceMacro.Transitions.Count + 1);

                TargetMacro.Deleted += (sender, e) =>
                {
                    this.Delete();
                };
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName = "")
            {
                var handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public event EventHandler<System.EventArgs> Deleted;

            protected void OnDeleted()
            {
                var handler = this.Deleted;
                if (handler != null)
                {
                    handler(this, new System.EventArgs());
                }
            }

            /// <summary>
            /// The linking constructors set exactly one of SourceStage and SourceMacro; the loader
            /// constructor sets neither, so for loaded transitions PriorityUp, PriorityDown and
            /// Delete leave siblings unchanged.
            /// </summary>
            public DrateViaDecoder4_1Soundslot.Stage SourceStage { get; private set; }

            public DrateViaDecoder4_1Soundslot.Macro SourceMacro { get; private set; }

            /// <summary>
            /// Readable only inside the class; 0 means there is no stage target.
            /// </summary>
            public ushort TargetStageId { private get; set; }

            public DrateViaDecoder4_1Soundslot.Stage TargetStage
            {
                get
                {
                    return Soundslot.GetStageById(TargetStageId);
                }
            }

            public ushort TargetMacroId { private get; set; }

            public DrateViaDecoder4_1Soundslot.Macro TargetMacro
            {
                get
                {
                    return Soundslot.GetMacroById(TargetMacroId);
                }
            }

            /// <summary>
            /// 1-based rank among the source's transitions; lower values are written first in
            /// Stage.DecoderData.
            /// </summary>
            public ushort Priority { get; set; }

            /// <summary>
            /// Swaps rank with the sibling one place higher. Example: with siblings at 1, 2 and 3,
            /// calling this on the one at 3 moves the one at 2 to 3 and this one to 2. At rank 1,
            /// or when no sibling holds the rank above, nothing changes. Only this transition
            /// raises PropertyChanged; the sibling's Priority is a plain property without
            /// notification.
            /// </summary>
            public ushort PriorityUp()
            {
                if (Priority > 1)
                {
                    if (SourceStage != null)
                    {
                        foreach (var transition in SourceStage.Transitions)
                        {
                            if (transition.Priority == Priority - 1)
                            {
                                transition.Priority++;

                                Priority--;

                                break;
                            }
                        }
                    }
                    else if (SourceMacro != null)
                    {
                        foreach (var transition in SourceMacro.Transitions)
                        {
                            if (transition.Priority == Priority - 1)
                            {
                                transition.Priority++;

                                Priority--;

                                break;
                            }
                        }
                    }

                    OnPropertyChanged("Priority");
                }

                return Priority;
            }

            /// <summary>
            /// Mirror of PriorityUp using the sibling at Priority + 1; at the last rank no sibling
            /// matches and the rank stays as it is.
            /// </summary>
            public ushort PriorityDown()
            {
                if (SourceStage != null)
                {
                    foreach (var transition in SourceStage.Transitions)
                    {
                        if (transition.Priority == Priority + 1)
                        {
                            transition.Priority--;

                            Priority++;

                            break;
                        }
                    }
                }
                else if (SourceMacro != null)
                {
                    foreach (var transition in SourceMacro.Transitions)
                    {
                        if (transition.Priority == Priority + 1)
                        {
                            transition.Priority--;

                            Priority++;

                            break;
                        }
                    }
                }

                OnPropertyChanged("Priority");

                return Priority;
            }

            /// <summary>
            /// Orders by Priority; any object that is not a Transition, including null, makes this
            /// one sort after it.
            /// </summary>
            public int CompareTo(object obj)
            {
                var other = obj as Transition;
                if (other == null)
                {
                    return 1;
                }

                return this.Priority.CompareTo(other.Priority);
            }

            public ObservableCollection<Action> Actions
            {
                get
                {
                    return actions;
                }

                set
                {
                    actions = value;

                    actions.CollectionChanged += (sender, e) =>
                    {
                        this.OnPropertyChanged("Actions");
                    };

                    this.OnPropertyChanged("Actions");
                }
            }

            public ObservableCollection<Condition> Conditions
            {
                get
                {
                    return conditions;
                }

                set
                {
                    conditions = value;

                    conditions.CollectionChanged += (sender, e) =>
                    {
                        this.OnPropertyChanged("Conditions");
                    };

                    this.OnPropertyChanged("Conditions");
                }
            }

            /// <summary>
            /// All conditions must hold; with no conditions the result is true.
            /// </summary>
            public bool IsConditionsTrue
            {
                get
                {
                    for (int i=0; i<Conditions.Count; ++i)
                    {
                        if (!Conditions[i].IsTrue)
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }

            /// <summary>
            /// A macro target wins over a stage target; when both ids resolve, the macro is
            /// returned.
            /// </summary>
            public IPlayAble Target
            {
                get
                {
                    if (TargetMacro != null)
                    {
                        return TargetMacro;
                    }
                    if (TargetStage != null)
                    {
                        return TargetStage;
                    }

                    return null;
                }
            }

            public bool IsImmediate
            {
                get
                {
                    return isImmediate;
                }

                set
                {
                    isImmediate = value;

                    this.OnPropertyChanged("IsImmediate");
                }
            }

            /// <summary>
            /// Writes the control byte, the target's decoder position, then an optional condition
            /// block opened by 0xFC, an optional action block opened by 0xFA, and the 0xFF
            /// terminator. Example: an immediate transition to a stage with one constant condition
            /// and no actions is 0x01, the target position, 0xFC, three condition bytes and 0xFF.
            /// </summary>
            public byte[] DecoderData
            {
                get
                {
                    List<byte> result = new List<byte>();

                    byte controlbyte = 0;
                    if (IsImmediate)
                    {
                        controlbyte += 1;
                    }
                    result.Add(controlbyte);

                    // A nonzero TargetStageId must resolve to a stage, otherwise TargetStage is
                    // null and this line throws.
                    if (TargetStageId > 0)
                    {
                        result.AddRange(ByteConverter.UInt24ToArray(TargetStage.DecoderDataPosition.GetValueOrDefault()));
                    }
                    else if (TargetMacroId > 0)
                    {
                        // A macro target points at the macro's stage with MacroIndex 1; when no
                        // stage has that index, no position bytes are written.
                        foreach (Stage stage in TargetMacro.Stages)
                        {
                            if (stage.MacroIndex == 1)
                            {
                                result.AddRange(ByteConverter.UInt24ToArray(stage.DecoderDataPosition.GetValueOrDefault()));
                                break;
                            }
                        }
                    }

                    if (Conditions.Count > 0)
                    {
                        result.Add(0xFC);
                        foreach (var condition in Conditions)
                        {
                            result.AddRange(condition.DecoderData);
                        }
                    }

                    if (Actions.Count > 0)
                    {
                        result.Add(0xFA);
                        foreach (var action in Actions)
                        {
                            result.AddRange(action.DecoderData);
                        }
                    }

                    result.Add(0xFF);

                    return result.ToArray();
                }
            }

            /// <summary>
            /// Closes the gap in sibling ranks, then removes itself and raises Deleted. Example:
            /// deleting the transition ranked 2 among ranks 1 to 4 moves 3 to 2 and 4 to 3. When
            /// this holds the highest rank, Priority equals the count and no renumbering is done.
            /// Siblings with rank 0 are left alone.
            /// </summary>
            public void Delete()
            {
                if (SourceStage != null)
                {
                    if (Priority < SourceStage.Transitions.Count)
                    {
                        foreach (var transition in SourceStage.Transitions)
                        {
                            if (transition != this)
                            {
                                if (transition.Priority > 0)
                                {
                                    if (transition.Priority >= Priority)
                                    {
                                        transition.Priority--;
                                    }
                                }
                            }
                        }
                    }

                    SourceStage.Transitions.Remove(this);
                }
                else if (SourceMacro != null)
                {
                    if (Priority < SourceMacro.Transitions.Count)
                    {
                        foreach (var transition in SourceMacro.Transitions)
                        {
                            if (transition != this)
                            {
                                if (transition.Priority > 0)
                                {
                                    if (transition.Priority >= Priority)
                                    {
                                        transition.Priority--;
                                    }
                                }
                            }
                        }
                    }

                    SourceMacro.Transitions.Remove(this);
                }

                OnDeleted();
            }

            /// <summary>
            /// True only when every action and every condition passes its own replace check.
            /// </summary>
            public bool CheckSoundslotCanReplace()
            {
                for (int i=0; i<Actions.Count; ++i)
                {
                    if (!Actions[i].CheckSoundslotCanReplace())
                    {
                        return false;
                    }
                }

                for (int i=0; i<Conditions.Count; ++i)
                {
                    if (!Conditions[i].CheckSoundslotCanReplace())
                    {
                        return false;
                    }
                }
                
                return true;
            }

            /// <summary>
            /// Writes both target ids as they are, so a zero id marks the unused target kind.
            /// </summary>
            public LocomotiveProgrammingFile.SoundslotTransition ToLocomotiveProgrammingFileSoundslotTransition(LocomotiveProgrammingFile.Soundslot soundslot)
            {
                LocomotiveProgrammingFile.SoundslotTransition result = new LocomotiveProgrammingFile.SoundslotTransition();

                result.IsImmediate = IsImmediate;
                result.TargetStageId = TargetStageId;
                result.TargetMacroId = TargetMacroId;
                result.Priority = Priority;

                foreach (var condition in Conditions)
                {
                    result.Conditions.Add(condition.ToLocomotiveProgrammingFileSoundslotCondition(soundslot));
                }

                foreach (var action in Actions)
                {
                    result.Actions.Add(action.ToLocomotiveProgrammingFileSoundslotAction(soundslot));
                }

                return result;
            }

            /// <summary>
            /// Restores the target ids and rank from the file as stored; nothing checks that the
            /// ids resolve or that ranks are contiguous.
            /// </summary>
            public static Transition FromLocomotiveProgrammingFileSoundslotTransition(LocomotiveProgrammingFile.SoundslotTransition soundslotTransition, DrateViaDecoder4_1Soundslot soundslot)
            {
                var result = new Transition(soundslot);

                result.IsImmediate = soundslotTransition.IsImmediate;

                result.TargetStageId = soundslotTransition.TargetStageId;
                result.TargetMacroId = soundslotTransition.TargetMacroId;

                result.Priority = soundslotTransition.Priority;

                foreach (var condition in soundslotTransition.Conditions)
                {
                    result.Conditions.Add(Condition.FromLocomotiveProgrammingFileSoundslotCondition(condition, soundslot));
                }

                foreach (var action in soundslotTransition.Actions)
                {
                    result.Actions.Add(Action.FromLocomotiveProgrammingFileSoundslotAction(action, soundslot));
                }

                return result;
            }

            /// <summary>
            /// The template encodes the target as a destination string; Substring(6) skips the
            /// five-letter word and its separator, so "state:5" gives stage 5 and "macro:7" gives
            /// macro 7. Any other destination leaves both ids 0, and the transition then has no
            /// Target.
            /// </summary>
            public static Transition FromSolderaProductDatabaseTransition(Soundtemplate.SoundslotTransition soundslotTransition, DrateViaDecoder4_1Soundslot soundslot)
            {
                var result = new Transition(soundslot);

                result.IsImmediate = soundslotTransition.IsImmediate;

                if (soundslotTransition.Destination.StartsWith("state"))
                {
                    result.TargetStageId = ushort.Parse(soundslotTransition.Destination.Substring(6));
                }
                else if (soundslotTransition.Destination.StartsWith("macro"))
                {
                    result.TargetMacroId = ushort.Parse(soundslotTransition.Destination.Substring(6));
                }

                result.Priority = soundslotTransition.Priority;

                foreach (var condition in soundslotTransition.Conditions)
                {
                    result.Conditions.Add(DrateViaDecoder4_1Soundslot.Condition.FromSolderaProductDatabaseCondition(condition, soundslot));
                }

                foreach (var action in soundslotTransition.Actions)
                {
                    result.Actions.Add(DrateViaDecoder4_1Soundslot.Action.FromSolderaProductDatabaseAction(action, soundslot));
                }

                return result;
            }
        }

        /// <summary>
        /// Orders transitions by ascending Priority; Stage.DecoderData uses it to write transitions
        /// in rank order.
        /// </summary>
        public class TransitionPriorityComparer : IComparer<DrateViaDecoder4_1Soundslot.Transition>
        {
            public int Compare(DrateViaDecoder4_1Soundslot.Transition x, DrateViaDecoder4_1Soundslot.Transition y)
            {
                return x.Priority.CompareTo(y.Priority);
            }
        }

        /// <summary>
        /// Named byte value that actions and conditions can use as their right side; it is
        /// identified by Id, which the file form references as "variable:" followed by the id.
        /// </summary>
        public class Variable: INotifyPropertyChanged
        {
            /// <summary>
            /// Backing field; writing it directly skips the PropertyChanged raised by the Value
            /// setter.
            /// </summary>
            public byte value;

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName = "")
            {
                var handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public Variable(byte id, string name, byte value=0)
            {
                this.Id = id;
                this.Name = name;
                this.value = value;
            }

            public byte Id { get; private set; }

            public string Name { get; private set; }

            public byte Value
            {
                get
                {
                    return this.value;
                }

                set
                {
                    this.value = value;
                    this.OnPropertyChanged("Value");
                }
            }

            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// The argument is not read.
            /// </summary>
            public LocomotiveProgrammingFile.SoundslotVariable ToLocomotiveProgrammingFileSoundslotVariable(LocomotiveProgrammingFile.Soundslot result)
            {
                return new LocomotiveProgrammingFile.SoundslotVariable()
                {
                    Id = this.Id,
                    Name = this.Name,
                    Value = this.Value,
                };
            }

            public static Variable FromLocomotiveProgrammingFileSoundslotVariable(LocomotiveProgrammingFile.SoundslotVariable soundslotVariable, DrateViaDecoder4_1Soundslot soundslot)
            {
                return new Variable(soundslotVariable.Id, soundslotVariable.Name, soundslotVariable.Value);
            }

            public static Variable FromSolderaProductDatabaseVariable(Soundtemplate.SoundslotVariable soundslotVariable, DrateViaDecoder4_1Soundslot soundslot)
            {
                // The template id is truncated to a byte.
                return new Variable((byte)soundslotVariable.Id, soundslotVariable.Name, soundslotVariable.Value);
            }
        }
        #endregion

        /// <summary>
        /// Bit 0 of the slot control byte; DecoderDataSlot sets it when IsUnlimited is false.
        /// </summary>
        public const byte UNLIMITED_FLAG = 0b00000001;
        /// <summary>
        /// Bit 1 of the slot control byte, set when IsGlobalAbort is true.
        /// </summary>
        public const byte GLOBALABORT_FLAG = 0b00000010;

        /// <summary>
        /// Source for the Random register.
        /// </summary>
        private Random random = new Random();
        /// <summary>
        /// Backing value for the Trigger and Trigger_Counter registers; at -1, Trigger reads 0 and
        /// Trigger_Counter reads -1.
        /// </summary>
        private int trigger = -1;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = "")
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Builds a slot bound to a decoder; Decoder is the source of samples, functions, speed and
        /// shared registers for every nested object.
        /// </summary>
        public DrateViaDecoder4_1Soundslot(byte number, TranslationDictionary name, DrateViaDecoder4_1Sound decoder)
            : base(number, name)
        {
            this.Decoder = decoder;
        }

        /// <summary>
        /// Same as the other constructor, for the sound module decoder type.
        /// </summary>
        public DrateViaDecoder4_1Soundslot(byte number, TranslationDictionary name, SolderaSoundModul4_1 decoder)
            : base(number, name)
        {
            this.Decoder = decoder;
        }

        /// <summary>
        /// Writes slot settings, then variables, stages and macros; stages inside macros are
        /// written within their macros, not in the slot's stage list.
        /// </summary>
        public override LocomotiveProgrammingFile.Soundslot ToLocomotiveProgrammingFileSoundslot(LocomotiveProgrammingFile file)
        {
            LocomotiveProgrammingFile.Soundslot result = new LocomotiveProgrammingFile.Soundslot();

            result.Id = Number;
            result.Name = Name;
            result.IsUnlimited = IsUnlimited;
            result.IsGlobalAbort = IsGlobalAbort;
            result.VolumeDefault = VolumeDefault;
            result.VolumeMin = VolumeMin;
            result.VolumeMax = VolumeMax;
            result.PitchMin = PitchMin;
            result.PitchMax = PitchMax;

            foreach (var variable in Variables)
            {
                result.Variables.Add(variable.ToLocomotiveProgrammingFileSoundslotVariable(result));
            }
            foreach (var stage in Stages)
            {
                result.Stages.Add(stage.ToLocomotiveProgrammingFileSoundslotStage(result));
            }
            foreach (var macro in Macros)
            {
                result.Macros.Add(macro.ToLocomotiveProgrammingFileSoundslotMacro(result));
            }

            return result;
        }

        /// <summary>
        /// Returns null when the decoder is neither supported type. Variables are added before
        /// stages and macros, because their actions and conditions resolve "variable:N" against
        /// result.Variables while being built.
        /// </summary>
        public static DrateViaDecoder4_1Soundslot FromLocomotiveProgrammingFileSoundslot(LocomotiveProgrammingFile.Soundslot soundslot, ISoundDecoder decoder)
        {
            DrateViaDecoder4_1Soundslot result = null;

            if (decoder is DrateViaDecoder4_1Sound)
            {
                result = new DrateViaDecoder4_1Soundslot(soundslot.Id, soundslot.Name, (DrateViaDecoder4_1Sound)decoder);
            }
            else if (decoder is SolderaSoundModul4_1)
            {
                result = new DrateViaDecoder4_1Soundslot(soundslot.Id, soundslot.Name, (SolderaSoundModul4_1)decoder);
            }

            if (result != null)
            {
                result.IsUnlimited = soundslot.IsUnlimited;
                result.IsGlobalAbort = soundslot.IsGlobalAbort;
                result.VolumeDefault = soundslot.VolumeDefault;
                result.VolumeMin = soundslot.VolumeMin;
                result.VolumeMax = soundslot.VolumeMax;
                result.PitchMin = soundslot.PitchMin;
                result.PitchMax = soundslot.PitchMax;

                foreach (var variable in soundslot.Variables)
                {
                    result.Variables.Add(Variable.FromLocomotiveProgrammingFileSoundslotVariable(variable, result));
                }
                foreach (var stage in soundslot.Stages)
                {
                    result.Stages.Add(Stage.FromLocomotiveProgrammingFileSoundslotStage(stage, result));
                }
                foreach (var macro in soundslot.Macros)
                {
                    result.Macros.Add(Macro.FromLocomotiveProgrammingFileSoundslotMacro(macro, result));
                }
            }

            return result;
        }

        /// <summary>
        /// Overload that casts the decoder directly; any other decoder type throws
        /// InvalidCastException here, whereas the ISoundDecoder overload returns null.
        /// </summary>
        public static DrateViaDecoder4_1Soundslot FromLocomotiveProgrammingFileSoundslot(LocomotiveProgrammingFile.Soundslot soundslot, iDecoder decoder)
        {
            DrateViaDecoder4_1Soundslot result = new DrateViaDecoder4_1Soundslot(soundslot.Id, soundslot.Name, (DrateViaDecoder4_1Sound)decoder);

            result.IsUnlimited = soundslot.IsUnlimited;
            result.IsGlobalAbort = soundslot.IsGlobalAbort;
            result.VolumeDefault = soundslot.VolumeDefault;
            result.VolumeMin = soundslot.VolumeMin;
            result.VolumeMax = soundslot.VolumeMax;
            result.PitchMin = soundslot.PitchMin;
            result.PitchMax = soundslot.PitchMax;

            foreach (var variable in soundslot.Variables)
            {
                result.Variables.Add(Variable.FromLocomotiveProgrammingFileSoundslotVariable(variable, result));
            }
            foreach (var stage in soundslot.Stages)
            {
                result.Stages.Add(Stage.FromLocomotiveProgrammingFileSoundslotStage(stage, result));
            }
            foreach (var macro in soundslot.Macros)
            {
                result.Macros.Add(Macro.FromLocomotiveProgrammingFileSoundslotMacro(macro, result));
            }

            return result;
        }

        public ISoundDecoder Decoder { get; private set; }

        /// <summary>
        /// Top-level stages of the slot; GetStageById also searches the stages of each macro.
        /// </summary>
        public List<Stage> Stages { get; set; } = new List<Stage>();

        public List<Macro> Macros { get; set; } = new List<Macro>();

        public List<Variable> Variables { get; set; } = new List<Variable>();

        public byte PitchMin { get; set; }

        public byte PitchMax { get; set; }

        ConfigurationVariableSusi volumeDefaultConfigurationVariable;
        /// <summary>
        /// Fetched once from the decoder's SUSI configuration and then cached. The variable number
        /// is 899 plus the slot number, so slot 3 uses 902. The decoder must implement ISusi,
        /// otherwise the cast gives null and the call throws.
        /// </summary>
        public ConfigurationVariableSusi VolumeDefaultConfigurationVariable
        {
            get
            {
                if (this.volumeDefaultConfigurationVariable == null)
                {
                    this.volumeDefaultConfigurationVariable = (Decoder as ISusi).GetSusiConfigurationVariable(4, (ushort)(899 + this.Number), "Lautstärke Soundslot " + this.Number, "128 = 100%", 0);
                }
                return this.volumeDefaultConfigurationVariable;
            }
        }

        public byte VolumeDefault
        {
            get
            {
                // Falls back to the variable's default when no value is set.
                return this.VolumeDefaultConfigurationVariable.Value ?? this.VolumeDefaultConfigurationVariable.DefaultValue;
            }
            set
            {
                this.VolumeDefaultConfigurationVariable.Value = value;
            }
        }

        /// <summary>
        /// Looked up on every access rather than cached, using the same variable number as the
        /// volume but a different first argument. 255 means no function key, and an unset value
        /// also reads as 255.
        /// </summary>
        public byte FunctionKey
        {
            get
            {
                return (Decoder as ISusi).GetSusiConfigurationVariable(8, (ushort)(899 + this.Number), "Funktionstaste Soundslot " + Number, "128 = 100%", 255).Value ?? 255;
            }
            set
            {
                (Decoder as ISusi).GetSusiConfigurationVariable(8, (ushort)(899 + this.Number), "Funktionstaste Soundslot " + Number, "128 = 100%", 255).Value = value;
            }
        }

        Function function;
        /// <summary>
        /// Cached after the first successful lookup; while FunctionKey is 255 the getter returns
        /// null and checks again on each read. The setter stores the function's number, or 255 for
        /// null, and replaces the cache.
        /// </summary>
        public Function Function
        {
            get
            {
                if (function == null)
                {
                    if (FunctionKey < 255)
                    {
                        function = Decoder.GetFunction(FunctionKey);
                    }
                }
                return function;
            }
            set
            {
                if (value == null)
                {
                    FunctionKey = 255;
                }
                else
                {
                    FunctionKey = value.Number;
                }
                function = value;
            }
        }

        public byte VolumeMin { get; set; }

        public byte VolumeMax { get; set; }

        /// <summary>
        /// Backing store for the User_1 register; User2 to User4 serve User_2 to User_4 the same
        /// way.
        /// </summary>
        public byte User1 { get; set; }

        public byte User2 { get; set; }

        public byte User3 { get; set; }

        public byte User4 { get; set; }

        bool isUnlimited;
        public bool IsUnlimited
        {
            get
            {
                return this.isUnlimited;
            }

            set
            {
                this.isUnlimited = value;
                this.OnPropertyChanged("IsUnlimited");
            }
        }

        bool isGlobalAbort;
        public bool IsGlobalAbort
        {
            get
            {
                return this.isGlobalAbort;
            }

            set
            {
                this.isGlobalAbort = value;
                this.OnPropertyChanged("IsGlobalAbort");
            }
        }

        /// <summary>
        /// Token source of the most recent simulation; an older simulation thread compares its own
        /// source with this field to know whether it is still current.
        /// </summary>
        private CancellationTokenSource playCancellationToken;

        /// <summary>
        /// Cancels any running simulation, prepares all players and starts a background thread that
        /// walks the graph from stage 1, or from macro 1 when no stage 1 exists. Each step plays
        /// the current node if it has sound, then polls its transitions every 50 ms until one
        /// fires, a loop macro finishes, the global abort applies or the token is cancelled. The
        /// returned source lets the caller cancel the run.
        /// </summary>
        public override CancellationTokenSource StartSimulation()
        {
            if (playCancellationToken != null)
            {
                playCancellationToken.Cancel();
            }

            playCancellationToken = new CancellationTokenSource();

            for (int i=0; i<Stages.Count; i++)
            {
                Stages[i].PlayerInitialize();
            }

            for (int i=0; i<Macros.Count; i++)
            {
                Macros[i].PlayerInitialize();
            }

            bool stage1Run = false;
            // The thread captures this source, so a later StartSimulation that replaces the field
            // cancels this run without the thread switching to the new token.
            CancellationTokenSource cts = playCancellationToken;

            Thread new_signalThread = new Thread(new ThreadStart(() =>
            {
                // A background thread does not keep the process alive after the last foreground
                // thread ends.
                Thread.CurrentThread.IsBackground = true;

                IPlayAble actStageOrMacro = null;

                while (!cts.IsCancellationRequested)
                {
                    // A null node, on the first pass or after the global abort, sends the walk
                    // back to stage 1, or to macro 1 when no stage 1 exists.
                    if (actStageOrMacro == null)
                    {
                        actStageOrMacro = GetStageById(1);
                    }

                    if (actStageOrMacro == null)
                    {
                        actStageOrMacro = GetMacroById(1);
                    }

                    // Ends the run when the slot is not unlimited, stage 1 is the current node and
                    // stage1Run is still set.
                    if (stage1Run)
                    {
                        if (!IsUnlimited)
                        {
                            if (actStageOrMacro is Stage)
                            {
                                if ((actStageOrMacro as Stage).Id == 1)
                                {
                                    actStageOrMacro = null;
                                }
                            }
                        }
                    }

                    // Stops only if this thread's source is still the current one, so an old run
                    // that ends does not dispose the players of a newer run.
                    if (actStageOrMacro == null)
                    {
                        if (cts == playCancellationToken)
                        {
                            this.StopSimulation();
                        }
                        return;
                    }

                    // Nodes without sound are not played, but their transitions are still polled.
                    if (actStageOrMacro.HasSound)
                    {
                        actStageOrMacro.Play(cts.Token);
                    }
                    // stage1Run marks that stage 1 has just played; it disables the global abort
                    // check and is cleared once a transition fires or a loop macro finishes.
                    if (actStageOrMacro is Stage)
                    {
                        if ((actStageOrMacro as Stage).Id == 1)
                        {
                            stage1Run = true;
                        }
                    }

                    while (!cts.IsCancellationRequested)
                    {
                        // For a global-abort slot whose function is off, the walk is sent back to
                        // the start node; the check is skipped while stage1Run is set, that is
                        // while stage 1 itself is current, and when no function is assigned.
                        if (!stage1Run)
                        {
                            if (IsGlobalAbort)
                            {
                                if (Function != null)
                                {
                                    if (Function.State == false)
                                    {
                                        actStageOrMacro = null;
                                        break;
                                    }
                                }
                            }
                        }

                        bool foundTrans = false;
                        // Transitions are scanned in collection order, and the first whose
                        // conditions hold and whose target resolves wins; unlike
                        // Stage.DecoderData, this loop does not sort by Priority.
                        for (int i = 0; i < actStageOrMacro.Transitions.Count; i++)
                        {
                            if (actStageOrMacro.Transitions[i].IsConditionsTrue)
                            {
                                var target = actStageOrMacro.Transitions[i].Target;
                                if (target != null)
                                {
                                    // Actions run before the move, so the next node's conditions
                                    // already see their register changes.
                                    foreach (var action in actStageOrMacro.Transitions[i].Actions)
                                    {
                                        action.Execute();
                                    }
                                    actStageOrMacro = target;
                                    foundTrans = true;
                                    break;
                                }
                            }
                        }

                        if (foundTrans)
                        {
                            stage1Run = false;
                            break;
                        }

                        // Loop macros leave the inner loop so the outer loop plays them again;
                        // sequence macros and stages stay here and keep polling.
                        if (actStageOrMacro is Macro)
                        {
                            if ((actStageOrMacro as Macro).Type == eMacroType.LoopCycle || (actStageOrMacro as Macro).Type == eMacroType.ChuffLoop)
                            {
                                stage1Run = false;
                                break;
                            }
                        }

                        // Polling interval between transition scans.
                        Thread.Sleep(50);
                    }
                }
            }));
            new_signalThread.Start();

            return playCancellationToken;
        }

        /// <summary>
        /// Cancels the current run and releases every player; the simulation thread notices the
        /// cancellation at its next check of the token.
        /// </summary>
        public override void StopSimulation()
        {
            if (playCancellationToken != null)
            {
                playCancellationToken.Cancel();
            }

            for (int i = 0; i < Stages.Count; i++)
            {
                Stages[i].PlayerDispose();
            }

            for (int i = 0; i < Macros.Count; i++)
            {
                Macros[i].PlayerDispose();
            }
        }

        /// <summary>
        /// Searches the top-level stages first, then each macro's stages in order, and returns the
        /// first match, so with a duplicate id the top-level stage wins. Returns null when no stage
        /// has the id.
        /// </summary>
        public DrateViaDecoder4_1Soundslot.Stage GetStageById(ushort id)
        {
            for (int i=0; i < Stages.Count; ++i)
            {
                if (Stages[i].Id == id)
                {
                    return Stages[i];
                }
            }

            for (int j = 0; j < Macros.Count; ++j)
            {
                for (int i = 0; i < Macros[j].Stages.Count; ++i)
                {
                    if (Macros[j].Stages[i].Id == id)
                    {
                        return Macros[j].Stages[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Searches only the slot's Macros list; macros held in a stage's Macros collection are not
        /// found.
        /// </summary>
        public DrateViaDecoder4_1Soundslot.Macro GetMacroById(ushort id)
        {
            for (int i = 0; i < Macros.Count; ++i)
            {
                if (Macros[i].Id == id)
                {
                    return Macros[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Slot header: a zero byte, the control byte, the position of stage 1, pitch and volume
        /// limits, and a closing zero byte. Stage 1 must exist and have an assigned position,
        /// otherwise this throws; DecoderDataPositionSet creates it only when Stages is empty.
        /// </summary>
        public byte[] DecoderDataSlot
        {
            get
            {
                // Example: a slot that is not unlimited and has global abort gives 0b01 | 0b10 =
                // 3.
                byte controlbyte = 0;
                if (!IsUnlimited)
                {
                    controlbyte |= UNLIMITED_FLAG;
                }
                if (IsGlobalAbort)
                {
                    controlbyte |= GLOBALABORT_FLAG;
                }

                List<byte> result = new List<byte>() { 0x00, controlbyte };

                Stage stage1 = GetStageById(1);
                result.AddRange(ByteConverter.UInt24ToArray((uint)stage1.DecoderDataPosition));
                result.Add(PitchMin);
                result.Add(PitchMax);
                result.Add(VolumeMin);
                result.Add(VolumeMax);
                result.Add(0x00);

                return result.ToArray();
            }
        }

        /// <summary>
        /// Concatenates the records of the top-level stages only, in list order; stages inside
        /// macros get positions from DecoderDataPositionSet but are not part of this block.
        /// </summary>
        public byte[] DecoderDataStages
        {
            get
            {
                List<byte> result = new List<byte>();

                for (int i=0; i<Stages.Count; ++i)
                {
                    result.AddRange(Stages[i].DecoderData);
                }

                return result.ToArray();
            }
        }

        /// <summary>
        /// Offset of stage 1, or 0 when it has no position yet; throws when no stage 1 exists.
        /// </summary>
        public uint? DecoderDataStagesPosition
        {
            get
            {
                Stage stage1 = GetStageById(1);
                return stage1.DecoderDataPosition.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Rebuilds every top-level stage record to measure the block.
        /// </summary>
        public uint? DecoderDataStagesLength
        {
            get
            {
                return (uint)(this.DecoderDataStages.Length);
            }
        }

        bool? canReplace;
        /// <summary>
        /// Computed on the first read and kept in canReplace; this getter does not recompute it
        /// after stages change. True only when the decoder has at least one sample and every stage
        /// and macro passes its replace check.
        /// </summary>
        public bool CanReplace
        {
            get
            {
                if (canReplace == null)
                {
                    canReplace = (Decoder.Soundsamples.Count > 0);
                    if (canReplace == true)
                    {
                        foreach (var stage in Stages)
                        {
                            if (!stage.CheckSoundslotCanReplace())
                            {
                                canReplace = false;
                                break;
                            }
                        }
                        foreach (var macro in Macros)
                        {
                            if (!macro.CheckSoundslotCanReplace())
                            {
                                canReplace = false;
                                break;
                            }
                        }
                    }
                }

                return (bool)canReplace;
            }
        }

        /// <summary>
        /// Clears positions of top-level stages only; stages inside macros keep their previous
        /// positions.
        /// </summary>
        public void DecoderDataPositionClear()
        {
            for (int i=0; i<Stages.Count; i++)
            {
                Stages[i].DecoderDataPositionClear();
            }
        }

        /// <summary>
        /// Assigns consecutive offsets starting at newPosition: top-level stages first, then each
        /// macro's stages. Example: starting at 100 with records of 20 and 30 bytes, the stages get
        /// 100 and 120, and 150 is returned as the start of whatever follows.
        /// </summary>
        public uint DecoderDataPositionSet(ref uint newPosition)
        {
            // An empty slot gets a silent, auto-repeating start stage with Id 1, so
            // DecoderDataSlot finds a stage 1 for it.
            if (Stages.Count == 0)
            {
                Stage start = new Stage(this)
                {
                    Id = 1,
                    Name = "Soundslot Start",
                    IsAbort = false,
                    IsAutoRepeat = true,
                    IsDriveLock = false,
                    IsPitchable = false,
                    soundsampleId = null,
                };

                Stages.Add(start);
            }

            for (int i = 0; i < Stages.Count; i++)
            {
                Stages[i].DecoderDataPositionSet(ref newPosition);
            }

            for (int j = 0; j < Macros.Count; ++j)
            {
                for (int i = 0; i < Macros[j].Stages.Count; ++i)
                {
                    Macros[j].Stages[i].DecoderDataPositionSet(ref newPosition);
                }
            }

            return newPosition;
        }

        /// <summary>
        /// Returns the simulated value of a register as int. Speed and Requested_Speed read the
        /// decoder's current and requested steps; Acceleration is their difference, so a current
        /// step of 10 with a requested 14 gives -4. Regulation and both timers read 0. Share
        /// registers require the decoder to implement the matching IShare interface, otherwise the
        /// cast yields null and the read throws.
        /// </summary>
        public int GetRegisterValue(eRegister register)
        {
            switch (register)
            {
                case eRegister.Speed:
                    return Decoder.CurrentSpeed.Step;
                case eRegister.Requested_Speed:
                    return Decoder.Speed.Step;
                case eRegister.Regulation:
                    return 0;
                case eRegister.Acceleration:
                    if (Decoder.CurrentSpeed.Step != Decoder.Speed.Step)
                    {
                        return (Decoder.CurrentSpeed.Step - Decoder.Speed.Step);
                    }
                    else
                    {
                        return 0;
                    }
                case eRegister.Timer_1:
                    return 0;
                case eRegister.Timer_2:
                    return 0;
                case eRegister.Function:
                    if (Function != null && Function.State)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                case eRegister.Reverse:
                    // The direction enum value is cast to a byte.
                    return (byte)Decoder.CurrentSpeed.Direction;
                case eRegister.User_1:
                    return User1;
                case eRegister.User_2:
                    return User2;
                case eRegister.User_3:
                    return User3;
                case eRegister.User_4:
                    return User4;
                case eRegister.Share_1:
                    return (Decoder as IShare.Share1).Share1;
                case eRegister.Share_2:
                    return (Decoder as IShare.Share2).Share2;
                case eRegister.Share_3:
                    return (Decoder as IShare.Share3).Share3;
                case eRegister.Share_4:
                    return (Decoder as IShare.Share4).Share4;
                case eRegister.True:
                    return 1;
                case eRegister.False:
                    return 0;
                case eRegister.Random:
                    // Random.Next excludes its upper bound, so this yields 0 to 254.
                    return random.Next(0, 255);
                case eRegister.Trigger:
                    if (trigger == 0)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                case eRegister.Trigger_Counter:
                    return trigger;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only the four user registers and the four share registers are writable; writes to any
        /// other register are ignored, so actions targeting them change nothing in the simulation.
        /// </summary>
        public void SetRegisterValue(eRegister register, byte value)
        {
            switch (register)
            {
                case eRegister.User_1:
                    User1 = value;
                    break;
                case eRegister.User_2:
                    User2 = value;
                    break;
                case eRegister.User_3:
                    User3 = value;
                    break;
                case eRegister.User_4:
                    User4 = value;
                    break;
                case eRegister.Share_1:
                    (Decoder as IShare.Share1).Share1 = value;
                    break;
                case eRegister.Share_2:
                    (Decoder as IShare.Share2).Share2 = value;
                    break;
                case eRegister.Share_3:
                    (Decoder as IShare.Share3).Share3 = value;
                    break;
                case eRegister.Share_4:
                    (Decoder as IShare.Share4).Share4 = value;
                    break;
                default:
                    break;
            }
        }
    }
}
