/*
 * Presents one soundslot of the programming file to the project, pairing it with the decoder
 * soundslot that has the same Id when the project's decoder provides sounds. Values such as name,
 * pitch and volume are kept in the file soundslot; some setters also push the value to the decoder
 * soundslot. Capability flags, limits and trigger state come from the decoder, with fixed
 * fallbacks when there is none. Stages and macros are wrapped as SoundslotPart objects in a lazily
 * built cache. ReplaceWithTemplate rebuilds the file soundslot from a template and clears that
 * cache so the parts are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile
    {
        public class Soundslot : Interfaces.Project.Sound.ISoundslot
        {
            /// <summary>
            /// Cache filled by GetSoundslotParts; null means it has not been built yet, and
            /// ReplaceWithTemplate sets it back to null.
            /// </summary>
            private List<Interfaces.Project.Sound.ISoundslotPart>? soundslotParts = null;

            public Interfaces.Project.IProject Project { get; private set; }

            public BrilaTor.Files.LocomotiveProgrammingFile.Soundslot FileSoundslot { get; private set; }

            /// <summary>
            /// Stays null when the project has no decoder, when the decoder does not implement
            /// ISounds, or when none of its soundslots has this Id.
            /// </summary>
            public Interfaces.Project.Sound.ISoundslot? DecoderSoundslot { get; private set; } = null;

            public Soundslot(ProjectFile projectFile, BrilaTor.Files.LocomotiveProgrammingFile.Soundslot soundslot)
            {
                Project = projectFile;
                FileSoundslot = soundslot;

                if (projectFile.DecoderInternal != null)
                {
                    if (projectFile.DecoderInternal is Interfaces.Project.ISounds decoderSounds)
                    {
                        // The first decoder soundslot whose Id equals the file soundslot's Id is
                        // taken, and the break ends the scan, so later soundslots with the same Id
                        // are ignored.
                        foreach (Interfaces.Project.Sound.ISoundslot soundslotBase in decoderSounds.GetSoundslots())
                        {
                            if (soundslotBase.Id.Equals(FileSoundslot.Id))
                            {
                                DecoderSoundslot = soundslotBase;
                                break;
                            }
                        }
                    }
                }

                if (DecoderSoundslot != null)
                {
                    // Decoder events are raised again by this wrapper, so listeners subscribe
                    // here. Trigger events keep the decoder's sender, while property changes are
                    // raised again with this wrapper as sender and the same property name.
                    DecoderSoundslot.TriggerFunctionStateChanged += (sender, e) => { OnTriggerFunctionStateChanged(sender, e); };
                    DecoderSoundslot.PropertyChanged += (sender, e) => { OnPropertyChanged(e.PropertyName); };
                }
            }

            #region TriggerFunctionKey
            /// <summary>
            /// Returns if the decoder type suppports <see cref="TriggerFunctionKey()"/>
            /// </summary>
            public virtual bool HasTriggerFunctionKey
            { get => DecoderSoundslot == null ? false : DecoderSoundslot.HasTriggerFunctionKey; }

            /// <summary>
            /// Simulate a function key event for the soundslot. 
            /// </summary>
            public virtual void TriggerFunctionKey()
            {
                // Without a matched decoder soundslot the call does nothing.
                if (DecoderSoundslot != null)
                {
                    DecoderSoundslot.TriggerFunctionKey();
                }
            }

            /// <summary>
            /// Read the current trigger state of the soundslot
            /// </summary>
            public virtual bool TriggerFunctionState
            { get => DecoderSoundslot == null ? false : DecoderSoundslot.TriggerFunctionState; }

            /// <summary>
            /// Event if function state has changed.
            /// </summary>
            public virtual event EventHandler<EventArgs>? TriggerFunctionStateChanged;

            /// <summary>
            /// Call <see cref="TriggerFunctionStateChanged"/> event
            /// </summary>
            protected void OnTriggerFunctionStateChanged(object sender, EventArgs e)
            {
                // The sender is passed through unchanged, so for forwarded decoder events handlers
                // receive the decoder soundslot, not this wrapper.
                TriggerFunctionStateChanged?.Invoke(sender, e);
            }
            #endregion

            public byte Id => FileSoundslot.Id;

            public string Name
            {
                // The name is stored in the Translation of the file name object; the setter also
                // copies it to the decoder soundslot and then raises PropertyChanged for Name.
                get => FileSoundslot.Name.Translation;
                set
                {
                    FileSoundslot.Name.Translation = value;
                    if (DecoderSoundslot != null)
                    {
                        DecoderSoundslot.Name = value;
                    }
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// The setter narrows to byte, so in an unchecked context 300 is stored as 44. Pitch
            /// setters neither reach the decoder nor raise PropertyChanged.
            /// </summary>
            public ushort PitchMin { get => FileSoundslot.PitchMin; set => FileSoundslot.PitchMin = (byte)value; }

            public ushort PitchMax { get => FileSoundslot.PitchMax; set => FileSoundslot.PitchMax = (byte)value; }

            /// <summary>
            /// Test if default volume is available
            /// </summary>
            public bool HasVolumeDefault => DecoderSoundslot == null ? true : DecoderSoundslot.HasVolumeDefault;
            /// <summary>
            /// Without a decoder the fallback range is 0 to 255.
            /// </summary>
            public uint VolumeDefaultMaximum => DecoderSoundslot == null ? 255 : DecoderSoundslot.VolumeDefaultMaximum;
            /// <summary>
            /// Fallback multiplier; applied to the top raw value, 255 times 0.78431 gives about
            /// 200.
            /// </summary>
            public double VolumeDefaultMultiplier => DecoderSoundslot == null ? 0.78431 : DecoderSoundslot.VolumeDefaultMultiplier;
            /// <summary>
            /// The null-forgiving operator only silences the nullable checker; callers receive null
            /// when there is no decoder soundslot.
            /// </summary>
            public ConfigurationVariable[] VolumeDefaultCv => DecoderSoundslot == null ? null! : DecoderSoundslot.VolumeDefaultCv;

            /// <summary>
            /// Writes go to both the file and the decoder soundslot, each narrowed to byte, and no
            /// PropertyChanged is raised.
            /// </summary>
            public ushort VolumeDefault { get => FileSoundslot.VolumeDefault; set { FileSoundslot.VolumeDefault = (byte)value; if (DecoderSoundslot != null) { DecoderSoundslot.VolumeDefault = (byte)value; } } }

            public ushort VolumeMin { get => FileSoundslot.VolumeMin; set => FileSoundslot.VolumeMin = (byte)value; }

            public ushort VolumeMax { get => FileSoundslot.VolumeMax; set => FileSoundslot.VolumeMax = (byte)value; }

            /// <summary>
            /// No sound is played: the returned task is already completed with false, and the token
            /// is not used.
            /// </summary>
            public Task<bool> Play(CancellationToken cancellationToken)
            {
                TaskCompletionSource<bool> taskCompletionSource = new();

                taskCompletionSource.SetResult(false);
                return taskCompletionSource.Task;
            }

            public bool CanEditSoundParts => DecoderSoundslot == null ? false : DecoderSoundslot.CanEditSoundParts;

            /// <summary>
            /// Returns the stage used for auto init with id 1
            /// </summary>
            public Interfaces.Project.Sound.ISoundslotPart InitSoundslotPart
            {
                get
                {
                    // Linear search over the parts for Id 1. Stages come before macros in the
                    // array, so a stage with Id 1 is found before a macro with the same Id; null
                    // is returned when there is none.
                    Interfaces.Project.Sound.ISoundslotPart[] soundslotParts = GetSoundslotParts();
                    for (int i = 0; i < soundslotParts.Length; i++)
                    {
                        if (soundslotParts[i].Id.Equals(1))
                        {
                            return soundslotParts[i];
                        }
                    }

                    return null!;
                }
            }

            /// <summary>
            /// Returns the parts for a soundslot
            /// </summary>
            public Interfaces.Project.Sound.ISoundslotPart[] GetSoundslotParts()
            {
                // The parts are built once and cached. Later changes to FileSoundslot.Stages or
                // Macros do not show up here until ReplaceWithTemplate resets the cache. Each call
                // returns a new array copy of the cache.
                if (soundslotParts == null)
                {
                    // Stages are added first and macros after them, so every stage precedes every
                    // macro in the cache.
                    soundslotParts = new();

                    foreach (BrilaTor.Files.LocomotiveProgrammingFile.SoundslotStage soundslotStage in FileSoundslot.Stages)
                    {
                        soundslotParts.Add(new SoundslotPart(this, soundslotStage));
                    }

                    foreach (BrilaTor.Files.LocomotiveProgrammingFile.SoundslotMacro soundslotMacro in FileSoundslot.Macros)
                    {
                        soundslotParts.Add(new SoundslotPart(this, soundslotMacro));
                    }
                }

                // ToArray gives each caller its own array, so changing that array does not change
                // the cache.
                return soundslotParts.ToArray();
            }

            /// <summary>
            /// Add a new soundlot part to a soundslot file
            /// </summary>
            /// <param name="id">Null to find free id (first 128 are stage, afterwards macro)</param>
            public Interfaces.Project.Sound.ISoundslotPart AddSoundslotPart(ushort? id, Interfaces.Project.Sound.eSoundslotPartType type)
            {
                // Always throws; adding parts is not possible through this class.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Remove a soundslotPart from the current project file
            /// </summary>
            /// <param name="soundslotPart">The to remove</param>
            public void RemoveSoundslotParts(Interfaces.Project.Sound.ISoundslotPart soundslotPart)
            {
                // Always throws; parts cannot be removed here.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Returns soundslot cv redirector available line keys
            /// </summary>
            public Interfaces.Project.Sound.ISoundslotRedirectConditionLineKey[] GetConditionLineKeys()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Returns soundslot cv redirector available action keys
            /// </summary>
            public Interfaces.Project.Sound.ISoundslotRedirectConditionActionKey[] GetConditionActionKeys()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Replaces all soundparts with the sounds from the template
            /// </summary>
            public async Task<bool> ReplaceWithTemplate(BrilaTor.Models.SolderaProductDatabase.Soundtemplate model)
            {
                // Clear parts
                FileSoundslot.Stages.Clear();
                // All four collections are emptied before the delay. Until the end of the method,
                // the part cache still wraps the cleared stage and macro objects.
                FileSoundslot.AbortActions.Clear();
                FileSoundslot.Macros.Clear();
                FileSoundslot.Variables.Clear();

                // Wait some time
                await Task.Delay(50);

                // Load
                FileSoundslot.Name = model.Name;
                FileSoundslot.IsGlobalAbort = model.IsGlobalAbort;
                FileSoundslot.IsUnlimited = model.IsUnlimited;
                // Maps each template sample Id to the Id the sample gets in the project file;
                // stages and macros use it to resolve their sample references.
                Dictionary<int, uint> mapSoundsampleIds = new Dictionary<int, uint>();

                // Ids start at 1 for a file without samples; otherwise they start one above the
                // highest existing sample Id.
                uint nextSoundsampleId = 1;

                // Project is always the ProjectFile passed to the constructor, so the as cast
                // yields it. The loop reads each sample's own Id, not the dictionary key; existing
                // Ids 3 and 7 make nextSoundsampleId 8.
                foreach (KeyValuePair<uint, BrilaTor.Files.LocomotiveProgrammingFile.Soundsample> soundSample in (Project as Models.Implementions.ProjectFile).File.Soundsamples)
                {
                    if (soundSample.Value.Id >= nextSoundsampleId)
                    {
                        nextSoundsampleId = soundSample.Value.Id + 1;
                    }
                }

                // Add soundsamples from template
                foreach (BrilaTor.Models.SolderaProductDatabase.Soundsample soundSample in model.SoundsamplesDecrypted)
                {
                    (Project as Models.Implementions.ProjectFile).File.Soundsamples.Add(nextSoundsampleId, BrilaTor.Files.LocomotiveProgrammingFile.Soundsample.FromSolderaProductDatabaseSoundsample(nextSoundsampleId, soundSample));
                    // Throws if the template has two samples with the same Id. The stages and
                    // macros below name the samples through this map.
                    mapSoundsampleIds.Add(soundSample.Id, nextSoundsampleId);
                    // With nextSoundsampleId at 8, template samples 1 and 2 become file samples 8
                    // and 9 and the map holds 1 to 8 and 2 to 9.
                    nextSoundsampleId++;
                }

                // Variables
                foreach (BrilaTor.Models.SolderaProductDatabase.Soundtemplate.SoundslotVariable variable in model.Variables)
                {
                    // Variables are added before the stages and macros and receive the file
                    // soundslot they belong to.
                    FileSoundslot.Variables.Add(BrilaTor.Files.LocomotiveProgrammingFile.SoundslotVariable.FromSolderaProductDatabaseVariable(variable, FileSoundslot));
                }

                // Stages
                foreach (BrilaTor.Models.SolderaProductDatabase.Soundtemplate.SoundslotStage stage in model.Stages)
                {
                    FileSoundslot.Stages.Add(BrilaTor.Files.LocomotiveProgrammingFile.SoundslotStage.FromSolderaProductDatabaseStage(stage, FileSoundslot, mapSoundsampleIds));
                }

                // Macros
                foreach (BrilaTor.Models.SolderaProductDatabase.Soundtemplate.SoundslotMacro macro in model.Macros)
                {
                    FileSoundslot.Macros.Add(BrilaTor.Files.LocomotiveProgrammingFile.SoundslotMacro.FromSolderaProductDatabaseMacro(macro, FileSoundslot, mapSoundsampleIds));
                }

                // Actions
                if (model.AbortActions != null)
                {
                    // A template without abort actions leaves the AbortActions list empty after
                    // the clear above.
                    foreach (BrilaTor.Models.SolderaProductDatabase.Soundtemplate.SoundslotAction action in model.AbortActions)
                    {
                        FileSoundslot.AbortActions.Add(BrilaTor.Files.LocomotiveProgrammingFile.SoundslotAction.FromSolderaProductDatabaseAction(action, FileSoundslot));
                    }
                }

                // Dropping the cache makes the next GetSoundslotParts call wrap the new stages and
                // macros. The method returns true whenever no exception was thrown.
                soundslotParts = null;

                // Success
                return true;
            }

            #region NotifyPropertyChanged

            /// <summary>
            /// Returns false and changes nothing when the default equality comparer finds the
            /// values equal. Otherwise it stores the value, runs onChanged, then raises
            /// PropertyChanged, in that order.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action? onChanged = default)
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                {
                    return false;
                }

                backingStore = value;
                onChanged?.Invoke();
                OnPropertyChanged(propertyName);
                return true;
            }
            public event PropertyChangedEventHandler? PropertyChanged;

            protected void OnPropertyChanged([CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new(propertyName));
            #endregion
        }

        public partial class SoundslotPart : Interfaces.Project.Sound.ISoundslotPart
        {
            private List<Interfaces.Project.Sound.ISoundslotRedirectCondition>? soundslotRedirectConditions;

            /// <summary>
            /// Exactly one of SoundslotStage and SoundslotMacro is set, depending on which
            /// constructor ran; the other stays null, and the getters below rely on this.
            /// </summary>
            public BrilaTor.Files.LocomotiveProgrammingFile.SoundslotStage SoundslotStage { get; private set; }

            public BrilaTor.Files.LocomotiveProgrammingFile.SoundslotMacro SoundslotMacro { get; private set; }

            public SoundslotPart(ProjectFile.Soundslot soundslot, BrilaTor.Files.LocomotiveProgrammingFile.SoundslotStage soundslotStage)
            {
                Soundslot = soundslot;
                SoundslotStage = soundslotStage;
                // The Id is copied once here, so it does not follow later changes to the stage's
                // Id.
                Id = soundslotStage.Id;
            }

            public SoundslotPart(ProjectFile.Soundslot soundslot, BrilaTor.Files.LocomotiveProgrammingFile.SoundslotMacro soundslotMacro)
            {
                Soundslot = soundslot;
                SoundslotMacro = soundslotMacro;
                Id = soundslotMacro.Id;
            }

            /// <summary>
            /// The part type follows from which wrapped object is null: no stage means macro.
            /// </summary>
            public Interfaces.Project.Sound.eSoundslotPartType SoundslotPartType => SoundslotStage == null ? Interfaces.Project.Sound.eSoundslotPartType.Macro : Interfaces.Project.Sound.eSoundslotPartType.Stage;

            public Interfaces.Project.Sound.ISoundslot Soundslot { get; private set; }

            public ushort Id { get; private set; }

            /// <summary>
            /// Macros always report looping; stages report their auto-repeat flag. The setter
            /// always throws.
            /// </summary>
            public bool IsLoop { get => SoundslotMacro == null ? SoundslotStage.IsAutoRepeat : true; set => throw new NotSupportedException(); }

            /// <summary>
            /// Macros report 0 loops; stages report their auto-repeat count.
            /// </summary>
            public int MaximumLoops { get => SoundslotStage == null ? 0 : SoundslotStage.AutoRepeatCount; set => throw new NotSupportedException(); }

            public bool IsDriveLocked { get => SoundslotStage == null ? SoundslotMacro.IsDriveLock : SoundslotStage.IsDriveLock; set => throw new NotSupportedException(); }

            public bool IsSteamSynchron
            {
                // True only for a macro whose Type is "loop_steam" or "sequence_steam"; stage
                // parts always report false.
                get => SoundslotMacro == null ? false : SoundslotMacro.Type.Equals("loop_steam") || SoundslotMacro.Type.Equals("sequence_steam");
                set
                {
                    if (SoundslotMacro != null)
                    {
                        // Types "loop" and "loop_steam" stay in the loop family, so "loop" set to
                        // true becomes "loop_steam". Any other Type, including an unknown one,
                        // becomes "sequence" or "sequence_steam". For a stage part the setter does
                        // nothing.
                        if (SoundslotMacro.Type.Equals("loop") || SoundslotMacro.Type.Equals("loop_steam"))
                        {
                            SoundslotMacro.Type = value ? "loop_steam" : "loop";
                        }
                        else
                        {
                            SoundslotMacro.Type = value ? "sequence_steam" : "sequence";
                        }
                    }
                }
            }

            public Interfaces.Project.Sound.ISoundslotRedirectCondition AddRedirectCondition()
            {
                // Always throws; redirect conditions cannot be added here.
                throw new NotSupportedException();
            }
        }
    }
}
