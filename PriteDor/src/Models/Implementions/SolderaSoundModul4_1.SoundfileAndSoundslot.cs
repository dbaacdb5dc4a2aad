/*
 * Wraps the decoder's sound samples and sound slots behind the project's sound interfaces, and
 * adds the slot-part and function-mapping helpers of the enclosing partial class. Soundfile and
 * Soundslot keep no copy of their data: each property reads and writes straight through to the
 * wrapped decoder object, so every change lands in the decoder model at once. A slot can be
 * refilled from a product-database template, which renumbers the template's samples above the
 * decoder's highest sample id and clears the slot's stored-data position, after which IsStored
 * reports false. Triggering a slot's function key may first switch the programming station's power
 * mode, and then either toggles the function or pulses it for three seconds on a background
 * thread. The function-mapping part resets any sound-slot, volume or fader key assignment that
 * points at a key being removed.
 */
using System.ComponentModel;
using PriteDor.Interfaces.CommandStation;
using System.Runtime.CompilerServices;

namespace PriteDor.Models.Implementions
{
    public partial class SolderaSoundModul4_1 : INotifyPropertyChanged, Interfaces.Project.IProject, Interfaces.Project.IDecoder, IDecoderDetail, Interfaces.Project.IProjectInformation, Interfaces.Project.Protocol.IRailcom, Interfaces.Project.IFunctionKeys, Interfaces.Project.IFunctionMappings, Interfaces.Project.Sound.ISoundStageAlternativeProcessing, Interfaces.Project.IConfigurationVariables, Interfaces.Project.ISounds, Interfaces.Project.Sound.ISoundVolumeControl, Interfaces.Project.Sound.ISoundFader, Interfaces.Project.Sound.ISoundSpeedStep, Interfaces.Project.Sound.ISoundTrigger, Interfaces.Project.Sound.ISoundRandomizer
    {
        /// <summary>
        /// Adapts one decoder sound sample to the sound-file interface by holding only the
        /// reference passed in, so reads and writes here change that same sample object for every
        /// other holder of it.
        /// </summary>
        public class Soundfile: Interfaces.Project.Sound.ISoundfile
        {
            public Soundfile(BrilaTor.Models.Decoders.Soundsample soundsample)
            {
                Soundsample = soundsample;
            }
            public BrilaTor.Models.Decoders.Soundsample Soundsample { get; private set; }
            public uint Id
            {
                get
                {
                    return Soundsample.Id;
                }
            }
            public string Name
            {
                get
                {
                    return Soundsample.Name;
                }

                set
                {
                    Soundsample.Name = value;
                }
            }
            public byte[] Data 
            {
                get
                {
                    return Soundsample.Data;
                }

                set
                {
                    Soundsample.Data = value;
                }
            }
            /// <summary>
            /// Read-only here, like Id: the duration comes from the sample and this wrapper offers
            /// no way to set it.
            /// </summary>
            public double Duration
            {
                get
                {
                    return Soundsample.Duration;
                }
            }
            public byte Volume
            {
                get
                {
                    return Soundsample.Volume;
                }

                set
                {
                    Soundsample.Volume = value;
                }
            }
            /// <summary>
            /// Sets up the sample's player, awaits playback with the caller's token, then releases
            /// the player, so the player exists only for the length of one Play call.
            /// </summary>
            public async System.Threading.Tasks.Task Play(System.Threading.CancellationToken cancellationToken)
            {
                Soundsample.PlayerInitialize();
                await Soundsample.Play(cancellationToken);
                Soundsample.PlayerDispose();
            }
        }
        /// <summary>
        /// Presents one decoder sound slot to the project; nearly every property forwards to the
        /// wrapped slot, and the project reference is kept so ReplaceWithTemplate can look up the
        /// slot's function key.
        /// </summary>
        public class Soundslot : Interfaces.Project.Sound.ISoundslot, INotifyPropertyChanged
        {
            /// <summary>
            /// Not readonly, because ReplaceWithTemplate and AddSoundslotPart pass it by ref to the
            /// Macro constructor.
            /// </summary>
            private BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot decoderSoundSlot;

            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot DecoderSoundSlot { get { return decoderSoundSlot; } }
            /// <summary>
            /// Fixed volume-default capabilities: a default volume exists, its top value is 255,
            /// and the multiplier after it is reported with it; none of the three can change after
            /// construction.
            /// </summary>
            public bool HasVolumeDefault { get; } = true;
            public uint VolumeDefaultMaximum { get; } = 255;
            public double VolumeDefaultMultiplier { get; } = 0.3921568;
            public Soundslot(Interfaces.Project.IProject project, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot decoderSoundSlot)
            {
                Project = project;
                this.decoderSoundSlot = decoderSoundSlot;
            }
            public Interfaces.Project.IProject Project { get; }
            /// <summary>
            /// The slot's Number on the decoder serves as its id.
            /// </summary>
            public byte Id
            {
                get
                {
                    return DecoderSoundSlot.Number;
                }
            }
            public string Name
            {
                get
                {
                    // Name is the translation text inside the slot's name object, not the object
                    // itself.
                    return DecoderSoundSlot.Name.Translation;
                }
                set
                {
                    DecoderSoundSlot.Name.Translation = value;
                    (DecoderSoundSlot.Decoder as BrilaTor.Models.Decoders.DecoderModels.SolderaSoundModul4_1).StoreDecoderDetails();
                    OnPropertyChanged(nameof(Name));
                }
            }
            /// <summary>
            /// ReplaceWithTemplate sets this to true; while it is true, IsStored reports false
            /// regardless of the stages.
            /// </summary>
            public bool SoundDataReplaced { get; set; } = false;
            /// <summary>
            /// Empty slots count as stored; a slot with stages counts as stored only when its stage
            /// data position is set and non-zero. Example: two stages with a position of 0 or none
            /// gives false, and the same stages at position 4096 give true.
            /// </summary>
            public bool IsStored
            {
                get
                {
                    if (SoundDataReplaced) return false;
                    if (DecoderSoundSlot.Stages.Count > 0)
                    {
                        return DecoderSoundSlot.DecoderDataStagesPosition.GetValueOrDefault() != 0U;
                    } 
                    else
                    {
                        return true;
                    }
                }
            }
            public byte? Function
            {
                get
                {
                    // 255 in the decoder's key field means no function key and is reported as
                    // null.
                    if (DecoderSoundSlot.FunctionKey == 255) return null;
                    return DecoderSoundSlot.FunctionKey;
                }
                set
                {
                    // Null is written back as 255; setting 255 directly has the same effect and
                    // reads back as null.
                    if (value == null) { DecoderSoundSlot.FunctionKey = 255; return; }
                    DecoderSoundSlot.FunctionKey = (byte)value;
                }
            }
            public ushort PitchMin
            {
                get
                {
                    return DecoderSoundSlot.PitchMin;
                }
                set
                {
                    // The ushort is narrowed by an unchecked cast that keeps only the low byte, so
                    // 300 is stored as 44 and 256 as 0; the same holds for PitchMax and all three
                    // volume setters.
                    DecoderSoundSlot.PitchMin = (byte)value;
                }
            }
            public ushort PitchMax
            {
                get
                {
                    return DecoderSoundSlot.PitchMax;
                }
                set
                {
                    DecoderSoundSlot.PitchMax = (byte)value;
                }
            }
            public ConfigurationVariable[] VolumeDefaultCv
            {
                get
                {
                    // Builds a new one-element array on each read, wrapping the decoder's
                    // default-volume variable with the flag set to true.
                    return new ConfigurationVariable[] { new ConfigurationVariable(DecoderSoundSlot.VolumeDefaultConfigurationVariable, true) };
                }
            }
            public ushort VolumeDefault
            {
                get
                {
                    return DecoderSoundSlot.VolumeDefault;
                }
                set
                {
                    DecoderSoundSlot.VolumeDefault = (byte)value;
                }
            }
            public ushort VolumeMin
            {
                get
                {
                    return DecoderSoundSlot.VolumeMin;
                }
                set
                {
                    DecoderSoundSlot.VolumeMin = (byte)value;
                }
            }
            public ushort VolumeMax
            {
                get
                {
                    return DecoderSoundSlot.VolumeMax;
                }
                set
                {
                    DecoderSoundSlot.VolumeMax = (byte)value;
                }
            }
            /// <summary>
            /// Same flag that gates ReplaceWithTemplate, so parts are editable exactly when the
            /// slot may be replaced.
            /// </summary>
            public bool CanEditSoundParts
            {
                get
                {
                    return DecoderSoundSlot.CanReplace;
                }
            }
            /// <summary>
            /// False on a virtual command station and false when the decoder has no SusiDevice;
            /// otherwise it follows IsStored, so a slot with unsaved replaced data cannot be
            /// triggered.
            /// </summary>
            public bool HasTriggerFunctionKey
            {
                get
                {
                    if (DecoderSoundSlot.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.VirtualCommandStation) return false;
                    if ((DecoderSoundSlot.Decoder as BrilaTor.Models.Decoders.DecoderModels.SolderaSoundModul4_1).SusiDevice == null) return false;
                    return IsStored;
                }
            }
            /// <summary>
            /// Does nothing when the slot has no function object or the decoder has no SusiDevice;
            /// otherwise it may change the station's power mode and then sets the function state.
            /// </summary>
            public void TriggerFunctionKey()
            {
                if (DecoderSoundSlot.Function != null)
                {
                    // The power mode is switched only when the station is not already in sound
                    // mode on this decoder's SusiDevice; when it is, the function is set right
                    // away.
                    if ((DecoderSoundSlot.Decoder as BrilaTor.Models.Decoders.DecoderModels.SolderaSoundModul4_1).SusiDevice != null)
                    {
                        // Assumes the car's command station is a DrateViaProgrammer; any
                        // other station makes the cast null and this line throws.
                        if (!(((DecoderSoundSlot.Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).Mode == BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.Sound) && ((DecoderSoundSlot.Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).SusiDevice == (DecoderSoundSlot.Decoder as BrilaTor.Models.Decoders.DecoderModels.SolderaSoundModul4_1).SusiDevice)))
                        {
                            (DecoderSoundSlot.Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;
                            // Blocks the calling thread for half a second after power-off; with
                            // the wait after the mode switch, a change costs 1.5 seconds before
                            // the function is touched.
                            System.Threading.Tasks.Task.Delay(500).Wait(); //https://docs.microsoft.com/de-de/dotnet/api/system.threading.tasks.task.delay?view=net-5.0
                            // A station SusiDevice other than Unknown selects the secondary power
                            // mode; Unknown selects the main one.
                            if ((DecoderSoundSlot.Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).SusiDevice != BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice.Unknown)
                            {
                                (DecoderSoundSlot.Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.SusiSecondary;
                            } else
                            {
                                (DecoderSoundSlot.Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.SusiMain;
                            }
                            System.Threading.Tasks.Task.Delay(1000).Wait(); //https://docs.microsoft.com/de-de/dotnet/api/system.threading.tasks.task.delay?view=net-5.0
                        }
                        // A momentary function is pulsed on and off, a latching one is toggled.
                        if (DecoderSoundSlot.Function.IsMoment)
                        {
                            // The pulse runs on its own background thread so the caller returns at
                            // once and the thread does not keep the process alive; on and off are
                            // three seconds apart.
                            new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.CurrentThread.IsBackground = true;

                                // TriggerFunctionState is raised before the function is switched
                                // on and cleared after it is switched off, and its change event
                                // fires on this worker thread, so handlers run there.
                                TriggerFunctionState = true;
                                DecoderSoundSlot.Function.State = true;
                                System.Threading.Thread.Sleep(3000);
                                DecoderSoundSlot.Function.State = false;
                                TriggerFunctionState = false;
                            }).Start();

                        }
                        else
                        {
                            // Toggle example: a function that is off becomes on and
                            // TriggerFunctionState becomes true, raising the change event once.
                            DecoderSoundSlot.Function.State = !DecoderSoundSlot.Function.State;
                            TriggerFunctionState = DecoderSoundSlot.Function.State;
                        }
                    }      
                }
            }
            private bool triggerFunctionState = false;
            /// <summary>
            /// The event is raised only when the value really changes, so setting true twice
            /// notifies once.
            /// </summary>
            public bool TriggerFunctionState
            {
                get
                {
                    return triggerFunctionState;
                }
                set
                {
                    if (TriggerFunctionState != value)
                    {
                        triggerFunctionState = value;
                        OnTriggerFunctionStateChanged(this, new System.EventArgs());
                    }
                }
            }
            /// <summary>
            /// Raised from TriggerFunctionState with this slot as sender, on whatever thread set
            /// the value.
            /// </summary>
            public event System.EventHandler<System.EventArgs> TriggerFunctionStateChanged;
            private void OnTriggerFunctionStateChanged(object sender, System.EventArgs e)
            {
                TriggerFunctionStateChanged?.Invoke(sender, e);
            }
            /// <summary>
            /// Always null: this slot model has no initial part.
            /// </summary>
            public Interfaces.Project.Sound.ISoundslotPart InitSoundslotPart { get {
                    return null;
                } }
            /// <summary>
            /// With an id, returns the existing stage or macro of that id, or creates and adds one;
            /// without an id, creates a part under the lowest free id of the requested type. Any
            /// type other than Stage is treated as a macro when an id is given.
            /// </summary>
            public Interfaces.Project.Sound.ISoundslotPart AddSoundslotPart(ushort? id, Interfaces.Project.Sound.eSoundslotPartType type)
            {
                if(id.HasValue)
                {
                    if(type == Interfaces.Project.Sound.eSoundslotPartType.Stage)
                    {
                        // Get-or-create: asking for stage 4 when it exists wraps the existing
                        // stage and adds nothing, so a repeated id never duplicates a part.
                        BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage soundslotStage = DecoderSoundSlot.GetStageById(id.Value);
                        if (soundslotStage == null)
                        {
                            soundslotStage = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage(decoderSoundSlot);
                            soundslotStage.Id = id.Value;
                            DecoderSoundSlot.Stages.Add(soundslotStage);
                            
                        }
                        return new Models.Implementions.SolderaSoundModul4_1.SoundslotPart(this, soundslotStage);
                    } 
                    else
                    {
                        BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro soundslotMacro = DecoderSoundSlot.GetMacroById(id.Value);
                        if (soundslotMacro == null)
                        {
                            // Receives the slot field by reference, unlike the Stage constructor,
                            // which takes it by value.
                            soundslotMacro = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro(ref decoderSoundSlot);
                            soundslotMacro.Id = id.Value;
                            DecoderSoundSlot.Macros.Add(soundslotMacro);

                        }
                        return new Models.Implementions.SolderaSoundModul4_1.SoundslotPart(this, soundslotMacro);
                    }
                }
                else
                {
                    // Scans ids upward from 1; with stages 1, 2 and 4 present, a new stage gets id
                    // 3. Ids 65535 and 0 are never handed out, and null comes back when 1 to 65534
                    // are all taken.
                    for (ushort i = 1; i < ushort.MaxValue; i++)
                    {
                        // A type that is neither Stage nor Macro matches neither branch, so the
                        // scan runs to the end and returns null.
                        if (type == Interfaces.Project.Sound.eSoundslotPartType.Stage && DecoderSoundSlot.GetStageById(i) == null)
                        {
                            BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage soundslotStage = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage(decoderSoundSlot);
                            soundslotStage.Id = i;
                            DecoderSoundSlot.Stages.Add(soundslotStage);
                            return new Models.Implementions.SolderaSoundModul4_1.SoundslotPart(this, soundslotStage);
                        }
                        else if (type == Interfaces.Project.Sound.eSoundslotPartType.Macro && DecoderSoundSlot.GetMacroById(i) == null)
                        {
                            BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro soundslotMacro = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro(ref decoderSoundSlot);
                            soundslotMacro.Id = i;
                            DecoderSoundSlot.Macros.Add(soundslotMacro);
                            return new Models.Implementions.SolderaSoundModul4_1.SoundslotPart(this, soundslotMacro);
                        }
                    }
                    return null;
                }
            }
            /// <summary>
            /// Returns a new empty array each call, whatever stages and macros the decoder slot
            /// holds.
            /// </summary>
            public Interfaces.Project.Sound.ISoundslotPart[] GetSoundslotParts()
            {
                return new Models.Implementions.SolderaSoundModul4_1.SoundslotPart[0];
            }
            /// <summary>
            /// Assigns and notifies only when the new value differs by the default equality
            /// comparer; onChanged runs before PropertyChanged, and the return value tells whether
            /// anything changed.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", System.Action onChanged = null)
            {
                if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;
                onChanged?.Invoke();
                OnPropertyChanged(propertyName);
                return true;
            }
            /// <summary>
            /// Replaces the slot's content with a template, but only when the slot allows
            /// replacement; otherwise it returns false and changes nothing. Samples are added to
            /// the decoder under fresh ids, and the template's stages and macros are rebuilt with
            /// those ids through a mapping table.
            /// </summary>
            public async System.Threading.Tasks.Task<bool> ReplaceWithTemplate(BrilaTor.Models.SolderaProductDatabase.Soundtemplate model)
            {
                if (this.DecoderSoundSlot.CanReplace)
                {
                    // All three lists are emptied before any template data is added, so no old
                    // part survives next to the new ones.
                    this.DecoderSoundSlot.Stages.Clear();
                    this.DecoderSoundSlot.Macros.Clear();
                    this.DecoderSoundSlot.Variables.Clear();

                    // A non-blocking 50 ms pause, unlike the blocking waits in TriggerFunctionKey.
                    await System.Threading.Tasks.Task.Delay(50); //https://docs.microsoft.com/de-de/dotnet/api/system.threading.tasks.task.delay?view=net-5.0
                    this.DecoderSoundSlot.Name = model.Name;
                    this.DecoderSoundSlot.IsGlobalAbort = model.IsGlobalAbort;
                    this.DecoderSoundSlot.IsUnlimited = model.IsUnlimited;
                    System.Collections.Generic.Dictionary<int, uint> mappings = new System.Collections.Generic.Dictionary<int, uint>();

                    // The next free sample id is one above the highest existing id, and 1 when the
                    // decoder has no samples: ids 3 and 7 give 8.
                    uint max = 1;
                    foreach (var item in DecoderSoundSlot.Decoder.Soundsamples)
                    {
                        if (item.Value.Id >= max) max = item.Value.Id + 1;
                    }
                    // Each template sample is added under the running id and its template id is
                    // mapped to it; with max 8, template samples 1 and 2 become 8 and 9. A
                    // template id that appears twice makes the dictionary Add throw.
                    foreach (var item in model.SoundsamplesDecrypted)
                    {
                        this.DecoderSoundSlot.Decoder.Soundsamples.Add(max, BrilaTor.Models.Decoders.Soundsample.FromSolderaProductDatabaseSoundsample(max, item));
                        mappings.Add(item.Id, max);
                        max++;
                    }
                    foreach (var item in model.Variables)
                    {
                        this.DecoderSoundSlot.Variables.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Variable.FromSolderaProductDatabaseVariable(item, DecoderSoundSlot));
                    }
                    // Stages and macros receive the mapping so their sample references point at
                    // the renumbered samples.
                    foreach (var item in model.Stages)
                    {
                        this.DecoderSoundSlot.Stages.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage.FromSolderaProductDatabaseStage(item, this.DecoderSoundSlot, mappings));
                    }
                    foreach (var item in model.Macros)
                    {
                        this.DecoderSoundSlot.Macros.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro.FromSolderaProductDatabaseMacro(item, DecoderSoundSlot, mappings));
                    }
                    // Marks the slot's sound data as replaced, which makes IsStored and
                    // HasTriggerFunctionKey report false.
                    this.SoundDataReplaced = true;
                    // Raised because Name was overwritten above through the decoder slot and not
                    // through the Name setter.
                    OnPropertyChanged(nameof(Name));
                    // The key update needs a template key, a function on the slot and a project
                    // that exposes function keys; when any is missing, only the sound content is
                    // replaced.
                    if (model.FunctionKey != null && DecoderSoundSlot.Function != null && this.Project is PriteDor.Interfaces.Project.IFunctionKeys)
                    {
                        Interfaces.Project.IFunctionKey[] functionKeys = ((PriteDor.Interfaces.Project.IFunctionKeys)this.Project).GetFunctionKeys();
                        Interfaces.Project.IFunctionKey functionKeyFound = null;
                        for (int i = 0; i < functionKeys.Length; i++)
                        {
                            // Matches the key whose number equals this slot's Function; when
                            // Function is null, nothing matches.
                            if (functionKeys[i].Number == Function) { functionKeyFound = functionKeys[i]; break; }
                        }
                        // The decoder function's name is taken from the template even when no
                        // matching project key is found.
                        DecoderSoundSlot.Function.Name = model.FunctionKeyName;
                        if (functionKeyFound != null)
                        {
                            functionKeyFound.Name = model.FunctionKeyName.Translation;
                        }
                        // A key may implement both protocol interfaces, in which case both icon
                        // settings and both moment flags are written.
                        if (functionKeyFound is PriteDor.Interfaces.Project.Protocol.IRailcomFunction)
                        {   
                            ((PriteDor.Interfaces.Project.Protocol.IRailcomFunction)functionKeyFound).FunctionRailComIcon = model.FunctionKeyIconRailcom;
                            ((PriteDor.Interfaces.Project.Protocol.IRailcomFunction)functionKeyFound).IsFunctionMoment = model.FunctionKeyIsMoment;
                        }
                        if (functionKeyFound is PriteDor.Interfaces.Project.Protocol.IMfxFunction)
                        {
                            ((PriteDor.Interfaces.Project.Protocol.IMfxFunction)functionKeyFound).FunctionMfxIcon = model.FunctionKeyIconMfx;
                            ((PriteDor.Interfaces.Project.Protocol.IMfxFunction)functionKeyFound).IsFunctionMoment = model.FunctionKeyIsMoment;
                        }
                    }

                    // Clears the slot's stored data position after the new content is in place.
                    DecoderSoundSlot.DecoderDataPositionClear();

                    return true;
                }
                return false;
            }
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises PropertyChanged with the calling member's name when none is given.
            /// </summary>
            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// As the 4.1 sound decoder's slots: the app does not play a slot itself, and the
            /// slot has no parts or redirect keys to list or remove here.
            /// </summary>
            public System.Threading.Tasks.Task<bool> Play(System.Threading.CancellationToken cancellationToken)
            {
                return System.Threading.Tasks.Task.FromResult(false);
            }

            public void RemoveSoundslotParts(Interfaces.Project.Sound.ISoundslotPart soundslotPart)
            {
            }

            public Interfaces.Project.Sound.ISoundslotRedirectConditionActionKey[] GetConditionActionKeys()
            {
                return new Interfaces.Project.Sound.ISoundslotRedirectConditionActionKey[0];
            }

            public Interfaces.Project.Sound.ISoundslotRedirectConditionLineKey[] GetConditionLineKeys()
            {
                return new Interfaces.Project.Sound.ISoundslotRedirectConditionLineKey[0];
            }
        }
        public partial class SoundslotPart: Interfaces.Project.Sound.ISoundslotPart
        {
            /// <summary>
            /// Each constructor wraps exactly one of a stage or a macro, leaves the other null,
            /// copies its id and records which kind it holds.
            /// </summary>
            public SoundslotPart(Soundslot soundslot, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage soundslotStage)
            {
                Soundslot = soundslot;
                SoundslotStage = soundslotStage;
                this.Id = soundslotStage.Id;
                this.SoundslotPartType = Interfaces.Project.Sound.eSoundslotPartType.Stage;
            }
            public SoundslotPart(Soundslot soundslot, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro soundslotMacro)
            {
                Soundslot = soundslot;
                SoundslotMacro = soundslotMacro;
                this.Id = soundslotMacro.Id;
                this.SoundslotPartType = Interfaces.Project.Sound.eSoundslotPartType.Macro;
            }
            public Interfaces.Project.Sound.ISoundslot Soundslot { get; }
            public ushort Id { get; private set; }
            /// <summary>
            /// IsLoop and MaximumLoops are plain values on this wrapper and are not forwarded to
            /// the decoder stage or macro.
            /// </summary>
            public bool IsLoop { get; set; }
            public int MaximumLoops { get; set; }
            /// <summary>
            /// Reads the macro whenever no stage is held, so a part holding neither would fail
            /// here.
            /// </summary>
            public bool IsDriveLocked
            {
                get
                {
                    if (SoundslotStage == null)
                    {
                        return SoundslotMacro.IsDriveLock;
                    } 
                    else
                    {
                        return SoundslotStage.IsDriveLock;
                    }
                }
                // Writes to whichever of stage or macro is present; with neither, the value is
                // dropped.
                set
                {
                    if (SoundslotStage != null)
                    {
                        SoundslotStage.IsDriveLock = value;
                    } 
                    else if(SoundslotMacro != null)
                    {
                        SoundslotMacro.IsDriveLock = value;
                    }
                }
            }
            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage SoundslotStage { get; private set; }
            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro SoundslotMacro { get; private set; }
        }
        public partial class SolderaSoundModul4_1FunktionMapping : Interfaces.Project.IFunctionMapping, INotifyPropertyChanged, System.IComparable<Interfaces.Project.IFunctionMapping>
        {
            /// <summary>
            /// Returns false when the mapping has no function key; otherwise it resets every
            /// sound-slot, volume-control and fader key variable whose effective value matches the
            /// key's number or 254, and returns true.
            /// </summary>
            public bool Remove()
            {
                if (FunctionKey != null)
                {
                    // Visits slot numbers from 1 up to and including NumberOfSupportedSoundslot.
                    for (byte i = 1; i < Modul.DecoderInternal.NumberOfSupportedSoundslot + 1; i++)
                    {
                        var fConfigurationVariableSoundslot = Modul.GetFunctionKeyForSoundslotConfigurationVariable(i);
                        // An unset variable is judged by its default value. Example: with key 5, a
                        // slot whose variable holds 5 is set to 255, and one holding 7 is left
                        // alone.
                        if (fConfigurationVariableSoundslot.Value.GetValueOrDefault(fConfigurationVariableSoundslot.DefaultValue).Equals(FunctionKey.Number)
                            || fConfigurationVariableSoundslot.Value.GetValueOrDefault(fConfigurationVariableSoundslot.DefaultValue).Equals(254))
                        {
                            fConfigurationVariableSoundslot.Value = 255;
                        }
                    }
                    // Same test and reset for the volume-control key variable.
                    if (Modul.FunctionKeyForVolumeControlConfigurationVariable.Value.GetValueOrDefault(Modul.FunctionKeyForVolumeControlConfigurationVariable.DefaultValue).Equals(FunctionKey.Number)
                        || Modul.FunctionKeyForVolumeControlConfigurationVariable.Value.GetValueOrDefault(Modul.FunctionKeyForVolumeControlConfigurationVariable.DefaultValue).Equals(254))
                        Modul.FunctionKeyForVolumeControlConfigurationVariable.Value = 255;
                    // Same test and reset for the sound-fader key variable.
                    if (Modul.FunctionKeyForSoundFaderConfigurationVariable.Value.GetValueOrDefault(Modul.FunctionKeyForSoundFaderConfigurationVariable.DefaultValue).Equals(FunctionKey.Number)
                        || Modul.FunctionKeyForSoundFaderConfigurationVariable.Value.GetValueOrDefault(Modul.FunctionKeyForSoundFaderConfigurationVariable.DefaultValue).Equals(254))
                        Modul.FunctionKeyForSoundFaderConfigurationVariable.Value = 255;
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Always reports success and changes nothing.
            /// </summary>
            public bool Truncate()
            {
                return true;
            }

            /// <summary>
            /// Always reads 0; the setter drops the value and only raises PropertyChanged.
            /// </summary>
            public virtual byte OutSoundFlag
            {
                get => 0;
                set => OnPropertyChanged(nameof(OutSoundFlag));
            }

            /// <summary>
            /// No variable backs the sound flag, so this is null.
            /// </summary>
            public virtual ConfigurationVariable[] OutSoundFlagCv
            {
                get => null;
            }

            /// <summary>
            /// Holds function keys; GetList snapshots their numbers in collection order, and an
            /// empty collection gives an empty array.
            /// </summary>
            public class SolderaSoundModul4_1FunktionMappingOns : System.Collections.ObjectModel.ObservableCollection<Interfaces.Project.IFunctionKey>, Interfaces.Project.IFunctionMappingOns
            {
                public byte[] GetList()
                {
                    System.Collections.Generic.List<byte> ret = new System.Collections.Generic.List<byte>();
                    foreach (var item in this)
                    {
                        ret.Add(item.Number);
                    }
                    return ret.ToArray();
                }
            }

            /// <summary>
            /// GetList copies the connector names in collection order into a new array.
            /// </summary>
            public class SolderaSoundModul4_1FunktionMappingOutsPhysical : System.Collections.ObjectModel.ObservableCollection<BrilaTor.Enums.eConnectorName>, Interfaces.Project.IFunctionMappingOutsPhysical
            {
                public BrilaTor.Enums.eConnectorName[] GetList()
                {
                    System.Collections.Generic.List<BrilaTor.Enums.eConnectorName> ret = new System.Collections.Generic.List<BrilaTor.Enums.eConnectorName>();
                    foreach (var item in this)
                    {
                        ret.Add(item);
                    }
                    return ret.ToArray();
                }
            }

            /// <summary>
            /// Same snapshot behaviour as the physical outputs list, for logical outputs.
            /// </summary>
            public class SolderaSoundModul4_1FunktionMappingOutsLogical : System.Collections.ObjectModel.ObservableCollection<BrilaTor.Enums.eConnectorName>, Interfaces.Project.IFunctionMappingOutsLogical
            {
                public BrilaTor.Enums.eConnectorName[] GetList()
                {
                    System.Collections.Generic.List<BrilaTor.Enums.eConnectorName> ret = new System.Collections.Generic.List<BrilaTor.Enums.eConnectorName>();
                    foreach (var item in this)
                    {
                        ret.Add(item);
                    }
                    return ret.ToArray();
                }
            }

            /// <summary>
            /// Holds sound slots; GetList returns their ids in collection order.
            /// </summary>
            public class SolderaSoundModul4_1FunktionMappingOutsSound : System.Collections.ObjectModel.ObservableCollection<Interfaces.Project.Sound.ISoundslot>, Interfaces.Project.IFunctionMappingOutsSound
            {
                public byte[] GetList()
                {
                    System.Collections.Generic.List<byte> ret = new System.Collections.Generic.List<byte>();
                    foreach (var item in this)
                    {
                        ret.Add(item.Id);
                    }
                    return ret.ToArray();
                }
            }
        }
    }
}
