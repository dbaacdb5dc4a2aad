/*
 * Converts the string keys stored in sound-slot redirect data ("register:…", "constant:…",
 * "variable:…") to and from typed registers, comparators, operators and values, and wraps a sound
 * sample so it can be measured and played. The condition-line key and the action key each turn a
 * key string into a register, its translated name and the choices a user may pick for it. The
 * condition action reads and writes the left side, operator and right side strings of an
 * underlying SoundslotAction through these conversions, so every edit lands directly in that
 * action. Soundfile passes identity, name and data through to its Soundsample, derives a duration
 * from the WAV chunks, and plays the data through one platform audio player that it fetches on
 * first use and keeps.
 */
using static BrilaTor.Files.LocomotiveProgrammingFile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Interfaces;
using Xamarin.Forms;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;
using System.Xml.Serialization;
using BrilaTor.Translation;
using BrilaTor;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Models;
using static BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile
    {
        public partial class SoundslotRedirectConditionLineKey : ISoundslotRedirectConditionLineKey
        {
            /// <summary>
            /// Maps a stored key to a register plus the comparators and results offered for it.
            /// Only Trigger, Function and Reverse get restricted lists. Every other register gets
            /// all six comparators and the texts "0" to "255". A null or unknown key goes to the
            /// default branch, giving Speed.
            /// </summary>
            public static SoundslotRedirectConditionLineKey FromKey(string key)
            {
                List<eSoundslotRedirectConditionLineComparator> comparators = new List<eSoundslotRedirectConditionLineComparator>();
                List<string> results = new List<string>();

                eRegister register = default(eRegister);

                switch (key)
                {
                    case "register:req": register = eRegister.Requested_Speed; break;
                    case "register:t1": register = eRegister.Timer_1; break;
                    case "register:t2": register = eRegister.Timer_2; break;
                    case "register:u1": register = eRegister.User_1; break;
                    case "register:u2": register = eRegister.User_2; break;
                    case "register:u3": register = eRegister.User_3; break;
                    case "register:u4": register = eRegister.User_4; break;
                    case "register:s1": register = eRegister.Share_1; break;
                    case "register:s2": register = eRegister.Share_2; break;
                    case "register:s3": register = eRegister.Share_3; break;
                    case "register:s4": register = eRegister.Share_4; break;
                    // Trigger conditions can only test equality, and they offer seven labelled bit
                    // patterns instead of plain numbers; the labels are kept exactly as written,
                    // binary prefix included.
                    case "register:Trg": register = eRegister.Trigger;
                        comparators.Add(eSoundslotRedirectConditionLineComparator.Equal);
                        comparators.Add(eSoundslotRedirectConditionLineComparator.NotEqual);
                        results.Add("0000 0001 Dampfstoß Phase 1");
                        results.Add("0000 0010 Dampfstoß Phase 2");
                        results.Add("0000 0011 Dampfstoß Phase 3");
                        results.Add("0000 0100 Geschwindigkeitsänderung 1");
                        results.Add("0000 1000 Geschwindigkeitsänderung 2");
                        results.Add("0000 1100 Geschwindigkeitsänderung 3");
                        results.Add("0001 0000 Zufallsgeräusch");
                        break;
                    case "register:Tcnt": register = eRegister.Trigger_Counter; break;
                    case "register:reg": register = eRegister.Regulation; break;
                    case "register:acc": register = eRegister.Acceleration; break;
                    // Function is a flag, so only equality tests and the two texts True and False
                    // are offered.
                    case "register:F": register = eRegister.Function;
                        comparators.Add(eSoundslotRedirectConditionLineComparator.Equal);
                        comparators.Add(eSoundslotRedirectConditionLineComparator.NotEqual);
                        results.Add("True");
                        results.Add("False");
                        break;
                    case "register:rev": register = eRegister.Reverse;
                        comparators.Add(eSoundslotRedirectConditionLineComparator.Equal);
                        comparators.Add(eSoundslotRedirectConditionLineComparator.NotEqual);
                        results.Add("True");
                        results.Add("False");
                        break;
                    case "register:True": register = eRegister.True; break;
                    case "register:False": register = eRegister.False; break;
                    case "register:Rnd": register = eRegister.Random; break;
                    case "register:acc2": register = eRegister.Acceleration2; break;
                    case "register:altCV": register = eRegister.AlternativeCV; break;
                    // Any key not listed lands here, including "register:speed", which ToKey
                    // writes for Speed; so Speed still round-trips without a case of its own.
                    default: register = eRegister.Speed; break;
                }

                // An empty list means the matched branch set no restriction; filling the lists
                // here keeps each general register to a single line in the switch.
                if (comparators.Count == 0)
                {
                    comparators.Add(eSoundslotRedirectConditionLineComparator.Equal);
                    comparators.Add(eSoundslotRedirectConditionLineComparator.NotEqual);
                    comparators.Add(eSoundslotRedirectConditionLineComparator.Greater);
                    comparators.Add(eSoundslotRedirectConditionLineComparator.Lesser);
                    comparators.Add(eSoundslotRedirectConditionLineComparator.GreaterOrEqual);
                    comparators.Add(eSoundslotRedirectConditionLineComparator.LesserOrEqual);
                }

                if (results.Count == 0)
                {
                    // One decimal text for each byte value; for example, entry 12 holds "12".
                    for (int i = 0; i < 256; i++)
                    {
                        results.Add(i.ToString());
                    }
                }

                // The display name is looked up under eDecoderRegister.<enum name>; for example,
                // "register:t1" becomes eDecoderRegister.Timer_1.
                string registerName = Translation.GetTranslation($"eDecoderRegister.{register.ToString()}", false);

                return new SoundslotRedirectConditionLineKey(register, registerName, comparators.ToArray(), results.ToArray());
            }

            public string Name
            {
                get;
                private set;
            }
            /// <summary>
            /// Returns the stored field itself rather than a copy, so a caller that changes the
            /// array changes this key's choices.
            /// </summary>
            public eSoundslotRedirectConditionLineComparator[] GetPossibleComparators()
            {
                return possibleComparators;
            }

            public KeyValuePair<eSoundslotResultType, object>[] GetPossibleResults()
            {
                return possibleResults;
            }
        }

        /// <summary>
        /// Edits one assignment inside a redirect condition. Nothing is cached: every get parses
        /// the wrapped action's strings and every set rewrites them, so several wrappers over one
        /// action stay consistent.
        /// </summary>
        public class SoundslotRedirectConditionAction : ISoundslotRedirectConditionAction
        {
            public SoundslotRedirectConditionAction(SoundslotRedirectCondition soundslotRedirectCondition, SoundslotAction conditionAction)
            {
                this.SoundslotRedirectCondition = soundslotRedirectCondition;
                ConditionAction = conditionAction;
            }

            public ISoundslotRedirectCondition SoundslotRedirectCondition { get; private set; }

            /// <summary>
            /// Each read builds a new key object from LeftSide, so keys are not reference-equal
            /// across reads. A value assigned here must be the concrete action key type, or the
            /// cast throws.
            /// </summary>
            public ISoundslotRedirectConditionActionKey Key { 
                get { return SoundslotRedirectConditionActionKey.FromKey(ConditionAction.LeftSide); }
                set { ConditionAction.LeftSide = ((SoundslotRedirectConditionActionKey)value).ToKey(); }
            }

            private SoundslotAction ConditionAction;

            public eSoundslotRedirectConditionLineOperator Operator
            {
                get
                {
                    // Unrecognised operator text, including "=", reads as Set, so a malformed
                    // operator never fails here.
                    switch (ConditionAction.Operator)
                    {
                        case "+=": return eSoundslotRedirectConditionLineOperator.Add;
                        case "-=": return eSoundslotRedirectConditionLineOperator.Subtract;
                        case "|=": return eSoundslotRedirectConditionLineOperator.BitOr;
                        case "&=": return eSoundslotRedirectConditionLineOperator.BitAnd;
                        default: return eSoundslotRedirectConditionLineOperator.Set;
                    }
                }
                // Set, and any enum value not listed, is written as "=", which the getter reads
                // back as Set.
                set
                {
                    switch (value)
                    {
                        case eSoundslotRedirectConditionLineOperator.Add: ConditionAction.Operator = "+="; break;
                        case eSoundslotRedirectConditionLineOperator.Subtract: ConditionAction.Operator = "-="; break;
                        case eSoundslotRedirectConditionLineOperator.BitOr: ConditionAction.Operator = "|="; break;
                        case eSoundslotRedirectConditionLineOperator.BitAnd: ConditionAction.Operator = "&="; break;
                        default: ConditionAction.Operator = "="; break;
                    }
                }
            }
            public KeyValuePair<eSoundslotResultType, object> Value
            {
                get
                {
                    // The right side is classified by its prefix: a byte constant, a register, or
                    // a variable of the owning soundslot's file.
                    if (ConditionAction.RightSide.StartsWith("constant"))
                    {
                        // Substring(9) skips the nine characters of "constant:"; for example,
                        // "constant:12" yields the byte 12.
                        return new KeyValuePair<eSoundslotResultType, object>(eSoundslotResultType.Byte, byte.Parse(ConditionAction.RightSide.Substring(9)));
                    }
                    else if (ConditionAction.RightSide.StartsWith("register"))
                    {
                        // A register is reported by its translated name rather than the enum, so
                        // the setter below receives display text back.
                        return new KeyValuePair<eSoundslotResultType, object>(eSoundslotResultType.Register, Translation.GetTranslation(string.Format("eDecoderRegister.{0}", BrilaTor.Models.SolderaProductDatabase.Soundtemplate.String2Register4_1(ConditionAction.RightSide).ToString()), false));
                    }
                    else if (ConditionAction.RightSide.StartsWith("variable"))
                    {
                        // The owning soundslot is reached through the condition and its part, and
                        // must be a Soundslot for its file variables to be searched. The stored
                        // text is matched against "variable:<Id>" for each variable.
                        foreach (SoundslotVariable variable in (SoundslotRedirectCondition.SoundslotPart.Soundslot as Soundslot).FileSoundslot.Variables)
                        {
                            if (ConditionAction.RightSide.Equals(string.Format("{0}:{1}", "variable", variable.Id)))
                            {
                                return new KeyValuePair<eSoundslotResultType, object>(eSoundslotResultType.Variable, variable);
                            }
                        }
                    }
                    // Reached for an unknown prefix or a variable id with no match. The 0 here is
                    // a boxed int, whereas the constant branch boxes a byte, so readers of the
                    // object should accept either.
                    return new KeyValuePair<eSoundslotResultType, object>(eSoundslotResultType.Byte, 0);
                }
                set
                {
                    // Only the exact text "False" is stored as the False register. Any other
                    // string, null included, is stored as "register:True".
                    if (value.Key == eSoundslotResultType.Register)
                    {
                        switch (value.Value as string)
                        {
                            case "False": ConditionAction.RightSide = "register:False"; break;
                            default: ConditionAction.RightSide = "register:True"; break;
                        }
                    }
                    else if (value.Key == eSoundslotResultType.Variable && value.Value is SoundslotVariable)
                    {
                        // Variables are stored by Id, so renaming a variable keeps the reference
                        // intact.
                        ConditionAction.RightSide = string.Format("{0}:{1}", "variable", ((SoundslotVariable)value.Value).Id);
                    }
                    else
                    {
                        int temp = 0;
                        // Any boxed numeric value is converted to int; a value of another type
                        // throws, is swallowed, and the constant stays 0.
                        try
                        {
                            temp = Convert.ToInt32(value.Value);
                        }
                        catch (System.Exception)
                        {

                        }
                        // Negatives wrap into byte range before the byte cast; for example, -1
                        // becomes 255. The cast keeps only the low eight bits, so 300 is stored as
                        // 44.
                        if (temp < 0) temp += 256;
                        ConditionAction.RightSide = string.Format("constant:{0}", (byte)temp);
                    }
                }
            }
        }

        /// <summary>
        /// Describes the target register of a condition action and which operators and values it
        /// accepts. Instances come from FromKey, and ToKey turns one back into the stored string.
        /// </summary>
        public class SoundslotRedirectConditionActionKey : ISoundslotRedirectConditionActionKey
        {
            private eSoundslotRedirectConditionLineOperator[] possibleOperators;
            private KeyValuePair<eSoundslotResultType, object>[] possibleValues;
            public SoundslotRedirectConditionActionKey(eRegister register, string name, eSoundslotRedirectConditionLineOperator[] possibleOperators, KeyValuePair<eSoundslotResultType, object>[] possibleValues)
            {
                Register = register;
                Name = name;
                this.possibleOperators = possibleOperators;
                this.possibleValues = possibleValues;
            }

            public eRegister Register { get; private set; }

            /// <summary>
            /// Inverse of FromKey for every listed register. Speed, and any register without a
            /// case, is written as "register:speed".
            /// </summary>
            public string ToKey()
            {
                switch (this.Register)
                {
                    case eRegister.Requested_Speed: return "register:req";
                    case eRegister.Timer_1: return "register:t1";
                    case eRegister.Timer_2: return "register:t2";
                    case eRegister.User_1: return "register:u1";
                    case eRegister.User_2: return "register:u2";
                    case eRegister.User_3: return "register:u3";
                    case eRegister.User_4: return "register:u4";
                    case eRegister.Share_1: return "register:s1";
                    case eRegister.Share_2: return "register:s2";
                    case eRegister.Share_3: return "register:s3";
                    case eRegister.Share_4: return "register:s4";
                    case eRegister.Trigger: return "register:Trg";
                    case eRegister.Trigger_Counter: return "register:Tcnt";
                    case eRegister.Regulation: return "register:reg";
                    case eRegister.Acceleration: return "register:acc";
                    case eRegister.Function: return "register:F";
                    case eRegister.Reverse: return "register:rev";
                    case eRegister.True: return "register:True";
                    case eRegister.False: return "register:False";
                    case eRegister.Random: return "register:Rnd";
                    case eRegister.Acceleration2: return "register:acc2";
                    case eRegister.AlternativeCV: return "register:altCV";
                    default: return "register:speed";
                }
            }

            /// <summary>
            /// Builds the action key for a stored left side. It follows the same key table as the
            /// condition-line key, but offers operators instead of comparators and typed byte
            /// values instead of texts.
            /// </summary>
            public static SoundslotRedirectConditionActionKey FromKey(string key)
            {
                List<eSoundslotRedirectConditionLineOperator> operators = new List<eSoundslotRedirectConditionLineOperator>();
                List<KeyValuePair<eSoundslotResultType, object>> results = new List<KeyValuePair<eSoundslotResultType, object>>();

                eRegister register = default(eRegister);

                switch (key)
                {
                    case "register:req": register = eRegister.Requested_Speed; break;
                    case "register:t1": register = eRegister.Timer_1; break;
                    case "register:t2": register = eRegister.Timer_2; break;
                    case "register:u1": register = eRegister.User_1; break;
                    case "register:u2": register = eRegister.User_2; break;
                    case "register:u3": register = eRegister.User_3; break;
                    case "register:u4": register = eRegister.User_4; break;
                    case "register:s1": register = eRegister.Share_1; break;
                    case "register:s2": register = eRegister.Share_2; break;
                    case "register:s3": register = eRegister.Share_3; break;
                    case "register:s4": register = eRegister.Share_4; break;
                    // Trigger is changed only bitwise, so it gets BitAnd and BitOr, and it keeps
                    // the default 0 to 255 values.
                    case "register:Trg": register = eRegister.Trigger;
                        operators.Add(eSoundslotRedirectConditionLineOperator.BitAnd);
                        operators.Add(eSoundslotRedirectConditionLineOperator.BitOr);
                        break;
                    case "register:Tcnt": register = eRegister.Trigger_Counter; break;
                    case "register:reg": register = eRegister.Regulation; break;
                    case "register:acc": register = eRegister.Acceleration; break;
                    case "register:F": register = eRegister.Function; break;
                    case "register:rev": register = eRegister.Reverse; break;
                    case "register:True": register = eRegister.True; break;
                    case "register:False": register = eRegister.False; break;
                    case "register:Rnd": register = eRegister.Random; break;
                    case "register:acc2": register = eRegister.Acceleration2; break;
                    case "register:altCV": register = eRegister.AlternativeCV; break;
                    default: register = eRegister.Speed; break;
                }

                // Registers without their own list can be set, increased or decreased; the bitwise
                // operators are offered for Trigger alone.
                if (operators.Count == 0)
                {
                    operators.Add(eSoundslotRedirectConditionLineOperator.Set);
                    operators.Add(eSoundslotRedirectConditionLineOperator.Add);
                    operators.Add(eSoundslotRedirectConditionLineOperator.Subtract);
                }

                if (results.Count == 0)
                {
                    for (int i = 0; i < 256; i++)
                    {
                        // Each value is tagged Byte but boxed as an int, matching the fallback in
                        // the action's Value getter.
                        results.Add(new KeyValuePair<eSoundslotResultType, object>(eSoundslotResultType.Byte, i));
                    }
                }

                string registerName = Translation.GetTranslation($"eDecoderRegister.{register.ToString()}", false);

                return new SoundslotRedirectConditionActionKey(register, registerName, operators.ToArray(), results.ToArray());
            }

            public string Name
            {
                get;
                private set;
            }
            /// <summary>
            /// Returns the stored field itself; changes made by the caller affect this key.
            /// </summary>
            public eSoundslotRedirectConditionLineOperator[] GetPossibleOperators()
            {
                return possibleOperators;
            }

            public KeyValuePair<eSoundslotResultType, object>[] GetPossibleValues()
            {
                return possibleValues;
            }
        }

        public partial class Soundfile : ISoundfile
        {
            /// <summary>
            /// Sample that owns the data; Id, Name and Data all read and write through it, so edits
            /// made here change the sample.
            /// </summary>
            public Soundsample Soundsample { get; private set; }

            /// <summary>
            /// Resolved on the first Play and reused afterwards. It stays null if the platform
            /// registers no player.
            /// </summary>
            private ISimpleAudioPlayer player = null;
            /// <summary>
            /// Playback volume from 0 to 255. The default of 128 maps to about 0.502 on the
            /// player's 0 to 1 scale.
            /// </summary>
            private byte volume = 128;
            public Soundfile(Soundsample soundsample)
            {
                this.Soundsample = soundsample;
            }

            public uint Id => this.Soundsample.Id;

            public string Name
            {
                get
                {
                    return this.Soundsample.Name;
                }
                set
                {
                    this.Soundsample.Name = value;
                }
            }

            public byte[] Data
            {
                get => this.Soundsample.Data;
                set => this.Soundsample.Data = value;
            }

            /// <summary>
            /// Seconds of audio in the sample's WAV data, 0 when the data is no WAV file.
            /// </summary>
            public double Duration
            {
                get
                {
                    if (this.Soundsample.Data is null)
                        return 0;
                    // Waits synchronously on the parse, so reading Duration blocks the caller
                    // until the WAV data has been examined.
                    var wave = BrilaTor.Files.RiffWaveAudio.CreateFromData(this.Soundsample.Data).Result;
                    // The null-conditional makes an unparsed result end in null here, and the
                    // guard below then reports 0.
                    var format = wave?.Chunks.OfType<BrilaTor.Files.RiffWaveAudio.FormatChunk>().FirstOrDefault();
                    var data = wave?.Chunks.OfType<BrilaTor.Files.RiffWaveAudio.DataChunk>().FirstOrDefault();
                    // A missing format or data chunk, or a zero byte rate, returns 0 instead of
                    // dividing by zero.
                    if (format is null || data is null || format.BytesPersecond == 0)
                        return 0;
                    // Duration is data bytes divided by bytes per second; for example, 88200 bytes
                    // at 44100 bytes/s gives 2.0 seconds.
                    return (double)data.Length / format.BytesPersecond;
                }
            }

            public byte Volume
            {
                get => this.volume;
                set => this.volume = value;
            }

            /// <summary>
            /// Plays the sample with the platform player at the chosen volume until it ends or the
            /// token is cancelled.
            /// </summary>
            public async Task Play(CancellationToken cancellationToken)
            {
                // Returns at once without playing when there is no data or no player can be
                // resolved.
                if (this.Soundsample.Data is null)
                    return;
                if (this.player is null)
                    this.player = DependencyService.Get<ISimpleAudioPlayer>();
                if (this.player is null)
                    return;

                // Completed either by the end-of-playback event (true) or by cancellation (false).
                // TrySetResult lets whichever comes first win and silently ignores the other.
                var ended = new TaskCompletionSource<bool>();
                EventHandler onEnded = (sender, e) => ended.TrySetResult(true);
                // The handler is attached before Play so that a very short sample cannot end
                // before anyone is listening.
                this.player.PlaybackEnded += onEnded;
                try
                {
                    this.player.Load(new System.IO.MemoryStream(this.Soundsample.Data));
                    // Scales the 0 to 255 volume onto the player's 0 to 1 range; 255 is full
                    // volume.
                    this.player.Volume = this.volume / 255d;
                    this.player.Play();
                    // The registration is disposed after the await, so a later cancellation of the
                    // token no longer touches this completed source.
                    using (cancellationToken.Register(() => ended.TrySetResult(false)))
                        await ended.Task;
                    // Stop runs after both natural end and cancellation; only the cancelled case
                    // actually halts sound that is still playing.
                    this.player.Stop();
                }
                finally
                {
                    // Detaching in finally keeps the shared, cached player from collecting one
                    // handler per call, even when Load or Play throws.
                    this.player.PlaybackEnded -= onEnded;
                }
            }
        }
    }
}
