/*
 * Adapts decoder-model function mappings, sound slots and sound samples to the project interfaces
 * used by the editor. The mapping block's nested collections are observable lists of on keys, off
 * keys, physical and logical outputs and sound slots, and each can flatten itself into an array.
 * The sound slot wrapper reads and writes every setting straight through to one decoder-model slot
 * held from construction, with no copy of its own. To trigger a slot, it finds the first mapping
 * whose sound outputs hold the slot's Id and switches that mapping's function keys, either for
 * three seconds on a background thread or as a toggle. The sound file type forwards its properties
 * to one sample and runs playback between player set-up and teardown.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Extensions;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Soundfile = PriteDor.Models.Implementions.DrateViaDecoderXP5_1.Soundfile;


using ISusi = PriteDor.Interfaces.Project.Protocol.ISusi;
namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IRadio, IExtendedBlinkGenerators, ISoundDucking, ISoundNoiseGate, IMM, IFirmware, IReset, IDC, IABC, IHLU, ISusi, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        public partial class SmartDecoderXP5_1FunctionMappingComplexBlock : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {

            /// <summary>
            /// Returns null here, so callers must handle a missing array; being virtual, a derived
            /// block can supply one.
            /// </summary>
            public virtual ConfigurationVariable[] OutSoundFlagCv
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// One-shot latch: after construction or Reset, the first read of WriteNext returns
            /// false and arms it, and later reads return true until the next Reset.
            /// </summary>
            private class ValidateTimerStatus
            {
                private bool writeNext = false;
                /// <summary>
                /// Disarms the latch so the next WriteNext read returns false again.
                /// </summary>
                public void Reset()
                {
                    this.writeNext = false;
                }
                /// <summary>
                /// This getter changes state, so every read counts, including one made from a watch
                /// window or a log line. Example: Reset, then read gives false, read gives true,
                /// read gives true.
                /// </summary>
                public bool WriteNext
                {
                    get
                    {
                        if (this.writeNext)
                        {
                            return true;
                        }
                        else
                        {
                            this.writeNext = true;
                            return false;
                        }
                    }
                }
            }

            /// <summary>
            /// Being observable, the collection raises change events as keys are added or removed.
            /// GetList maps each key to its Number in collection order. Duplicates are kept and an
            /// empty collection gives a zero-length array.
            /// </summary>
            public class SmartDecoderXP5_1FunctionComplexMappingOns : System.Collections.ObjectModel.ObservableCollection<IFunctionKey>, IFunctionMappingOns
            {
                public byte[] GetList()
                {
                    List<byte> arr = new List<byte>();
                    foreach (IFunctionKey ns in this)
                    {
                        arr.Add(ns.Number);
                    }
                    return arr.ToArray();
                }
            }

            /// <summary>
            /// Same projection as the on-key list: each off key becomes its Number, in order, with
            /// duplicates kept.
            /// </summary>
            public class SmartDecoderXP5_1FunctionComplexMappingOffs : System.Collections.ObjectModel.ObservableCollection<IFunctionKey>, IFunctionMappingOffs
            {
                public byte[] GetList()
                {
                    List<byte> arr = new List<byte>();
                    foreach (IFunctionKey ns in this)
                    {
                        arr.Add(ns.Number);
                    }
                    return arr.ToArray();
                }
            }

            /// <summary>
            /// GetList copies the connector values into a new array, so later edits to the
            /// collection do not change an array already returned.
            /// </summary>
            public class SmartDecoderXP5_1FunctionComplexMappingOutsPhysical : System.Collections.ObjectModel.ObservableCollection<eConnectorName>, IFunctionMappingOutsPhysical
            {
                public eConnectorName[] GetList()
                {
                    List<eConnectorName> arr = new List<eConnectorName>();
                    foreach (eConnectorName ns in this)
                    {
                        arr.Add(ns);
                    }
                    return arr.ToArray();
                }
            }

            /// <summary>
            /// Same snapshot behaviour as the physical outputs list, for logical connectors.
            /// </summary>
            public class SmartDecoderXP5_1FunctionComplexMappingOutsLogical : System.Collections.ObjectModel.ObservableCollection<eConnectorName>, IFunctionMappingOutsLogical
            {
                public eConnectorName[] GetList()
                {
                    List<eConnectorName> arr = new List<eConnectorName>();
                    foreach (eConnectorName ns in this)
                    {
                        arr.Add(ns);
                    }
                    return arr.ToArray();
                }
            }

            /// <summary>
            /// GetList maps each sound slot to its Id byte; GetConnectedFunctionMapping matches
            /// slots against mappings through the same Id.
            /// </summary>
            public class SmartDecoderXP5_1FunctionComplexMappingOutsSound : System.Collections.ObjectModel.ObservableCollection<ISoundslot>, IFunctionMappingOutsSound
            {
                public byte[] GetList()
                {
                    List<byte> arr = new List<byte>();
                    foreach (ISoundslot ns in this)
                    {
                        arr.Add(ns.Id);
                    }
                    return arr.ToArray();
                }
            }
        }

        public partial class SmartDecoderXP5_1Soundslot : ISoundslot, INotifyPropertyChanged
        {
            /// <summary>
            /// The decoder-model slot that holds all of this wrapper's data. It is set only in the
            /// constructor and every property reads or writes through it, so two wrappers built on
            /// one slot see the same values.
            /// </summary>
            private BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot decoderSoundSlot;

            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot DecoderSoundSlot
            {
                get
                {
                    return decoderSoundSlot;
                }
            }

            /// <summary>
            /// Neither argument is checked; a null slot makes Id and most other properties throw
            /// when read.
            /// </summary>
            public SmartDecoderXP5_1Soundslot(DrateViaDecoderXP5_1 decoder, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot decoderSoundSlot)
            {
                this.Decoder = decoder;
                this.decoderSoundSlot = decoderSoundSlot;
            }

            public DrateViaDecoderXP5_1 Decoder { get; }

            /// <summary>
            /// The owning decoder itself serves as the project.
            /// </summary>
            public IProject Project => this.Decoder;

            public byte Id
            {
                get
                {
                    return DecoderSoundSlot.Number;
                }
            }
            /// <summary>
            /// Any exception while reading the translation falls back to a generated name built
            /// from the slot number, so slot 7 reads as "SoundSlot 7".
            /// </summary>
            public string Name
            {
                get
                {
                    try
                    {
                        return DecoderSoundSlot.Name.Translation;
                    }
                    catch (Exception)
                    {
                        return $"SoundSlot {this.decoderSoundSlot.Number}";
                    }
                }
                // Unlike the getter, the setter does not catch, so a slot without a Name object
                // throws here. Each assignment is stored through the owning decoder's Decoder
                // before PropertyChanged is raised, even when the value is unchanged.
                set
                {
                    DecoderSoundSlot.Name.Translation = value;
                    this.Decoder.Decoder.StoreDecoderDetails();
                    OnPropertyChanged(nameof(Name));
                }
            }

            /// <summary>
            /// While true, IsStored reports false no matter what states the slot holds.
            /// </summary>
            public bool SoundDataReplaced { get; set; } = false;

            public bool HasVolumeDefault { get; } = true;
            public uint VolumeDefaultMaximum { get; } = 255;
            /// <summary>
            /// Scales a raw value from 0 to 255 into a percentage: 255 gives 100 and 128 gives
            /// about 50.2.
            /// </summary>
            public double VolumeDefaultMultiplier { get; } = (double)100 / (double)255;

            /// <summary>
            /// Rules in order: replaced data means not stored. A slot with states counts as stored
            /// only if DecoderDataStatesPosition has a non-zero value, and null counts as 0. A slot
            /// with no states counts as stored.
            /// </summary>
            public bool IsStored
            {
                get
                {
                    if (this.SoundDataReplaced)
                    {
                        return false;
                    }
                    if (DecoderSoundSlot.States.Count > 0)
                    {
                        return DecoderSoundSlot.DecoderDataStatesPosition.GetValueOrDefault() != 0;
                    }
                    return true;
                }
            }

            /// <summary>
            /// Always null; assigned values are discarded.
            /// </summary>
            public byte? Function
            {
                get
                {

                    return null;
                }
                set
                {

                }
            }
            public bool UsePitch
            {
                get
                {
                    return DecoderSoundSlot.UsePitch;
                }
                set
                {
                    DecoderSoundSlot.UsePitch = value;
                }
            }
            /// <summary>
            /// The ushort value is cast to byte, which in the default unchecked context keeps the
            /// low eight bits, so 300 is stored as 44. The other pitch and volume setters below
            /// narrow the same way.
            /// </summary>
            public ushort PitchMin
            {
                get
                {
                    return DecoderSoundSlot.PitchMin;
                }
                set
                {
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
            public ushort PitchSpeedMinimum
            {
                get
                {
                    return DecoderSoundSlot.PitchSpeedMinimum;
                }
                set
                {
                    DecoderSoundSlot.PitchSpeedMinimum = (byte)value;
                }
            }
            public ushort PitchSpeedMaximum
            {
                get
                {
                    return DecoderSoundSlot.PitchSpeedMaximum;
                }
                set
                {
                    DecoderSoundSlot.PitchSpeedMaximum = (byte)value;
                }
            }

            /// <summary>
            /// Builds a new one-element array on every read, wrapping the slot's default-volume CV
            /// with the flag true.
            /// </summary>
            public ConfigurationVariable[] VolumeDefaultCv
            {
                get
                {
                    return new ConfigurationVariable[]{
                new ConfigurationVariable( DecoderSoundSlot.VolumeDefaultConfigurationVariable, true)
                    };
                }
            }
            /// <summary>
            /// Reads widen the stored byte; writes narrow as with PitchMin.
            /// </summary>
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
            public bool SetVolumeSpeed
            {
                get
                {
                    return DecoderSoundSlot.SetVolumeSpeed;
                }
                set
                {
                    DecoderSoundSlot.SetVolumeSpeed = value;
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
            public bool IsDucking
            {
                get
                {
                    return DecoderSoundSlot.IsDucking;
                }
                set
                {
                    DecoderSoundSlot.IsDucking = value;
                }
            }
            public bool IsDuckSource
            {
                get
                {
                    return DecoderSoundSlot.IsDuckSource;
                }
                set
                {
                    DecoderSoundSlot.IsDuckSource = value;
                }
            }
            /// <summary>
            /// Byte on both sides, so no conversion happens here.
            /// </summary>
            public byte DuckSourceOffset
            {
                get
                {
                    return DecoderSoundSlot.DuckSourceOffset;
                }
                set
                {
                    DecoderSoundSlot.DuckSourceOffset = value;
                }
            }

            /// <summary>
            /// Editing parts is allowed exactly when the decoder-model slot reports it can be
            /// replaced.
            /// </summary>
            public bool CanEditSoundParts
            {
                get
                {
                    return DecoderSoundSlot.CanReplace;
                }
            }

            /// <summary>
            /// All three conditions must hold: some mapping routes to this slot, the car is not on
            /// a VirtualCommandStation, and the slot is stored. Each read rescans every mapping.
            /// </summary>
            public bool HasTriggerFunctionKey => GetConnectedFunctionMapping() != null && !(DecoderSoundSlot.Decoder.Car.CommandStation is VirtualCommandStation) && this.IsStored;

            /// <summary>
            /// Walks the owning decoder's mappings in enumeration order, skips any whose OutsSound
            /// is null, and returns the first that lists a slot with this Id. If several mappings
            /// route to the slot, only the first is found; if none do, the result is null.
            /// </summary>
            public IFunctionMapping GetConnectedFunctionMapping()
            {
                foreach (IFunctionMapping mapping in this.Decoder.GetFunctionMappings())
                {
                    if (mapping.OutsSound != null)
                    {
                        for (int i = 0; i < mapping.OutsSound.Count; i++)
                        {
                            if (mapping.OutsSound[i].Id == this.Id)
                            {
                                return mapping;
                            }
                        }
                    }
                }
                return null;
            }

            public void TriggerFunctionKey()
            {
                // This guard is why the code below can use the mapping without a null check and
                // never runs against a virtual command station.
                if (!this.HasTriggerFunctionKey)
                {
                    return;
                }

                iCar car = DecoderSoundSlot.Decoder.Car;


                // On a DrateViaProgrammer, the power mode is set to 2 before any function is
                // switched.
                if ((car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer))
                {
                    (car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).PowerMode = 2;
                }

                // The lookup repeats the scan done in HasTriggerFunctionKey, so it finds the same
                // mapping unless the mappings changed in between.
                IFunctionMapping mapping = this.GetConnectedFunctionMapping();

                // The trigger is momentary if any on key is a SmartDecoderXP5_1FunctionKey marked
                // IsFunctionMoment. Keys of other types are ignored both here and in the switching
                // loops.
                bool moment = false;
                for (int i = 0; i < mapping.Ons.Count; i++)
                {
                    if (mapping.Ons[i] is SmartDecoderXP5_1FunctionKey && (mapping.Ons[i] as SmartDecoderXP5_1FunctionKey).IsFunctionMoment)
                    {
                        moment = true;
                        break;
                    }
                }

                if (moment)
                {
                    // Runs on its own thread so the three-second hold does not block the caller.
                    // Marking it background keeps it from holding the process open.
                    Thread thread = new Thread(() =>
                    {
                        Thread.CurrentThread.IsBackground = true;

                        // TriggerFunctionState stays true for the whole pulse, so its change event
                        // fires twice, both times on this worker thread.
                        this.TriggerFunctionState = true;

                        // Off keys are cleared before the on keys are switched on, so both are
                        // never on together.
                        if (mapping.Offs != null)
                        {
                            for (int o = 0; o < mapping.Offs.Count; o++)
                            {
                                if (mapping.Offs[o] is SmartDecoderXP5_1FunctionKey)
                                {
                                    (mapping.Offs[o] as SmartDecoderXP5_1FunctionKey).Function.State = false;
                                }

                            }
                        }
                        for (int o = 0; o < mapping.Ons.Count; o++)
                        {
                            if (mapping.Ons[o] is SmartDecoderXP5_1FunctionKey)
                            {
                                (mapping.Ons[o] as SmartDecoderXP5_1FunctionKey).Function.State = true;
                            }
                        }
                        // Holds the on keys for 3000 ms and then releases them. The off keys are
                        // not turned back on.
                        Thread.Sleep(3000);
                        for (int o = 0; o < mapping.Ons.Count; o++)
                        {
                            if (mapping.Ons[o] is SmartDecoderXP5_1FunctionKey)
                            {
                                (mapping.Ons[o] as SmartDecoderXP5_1FunctionKey).Function.State = false;
                            }
                        }
                        this.TriggerFunctionState = false;
                    });
                    thread.Start();
                }
                else
                {
                    // Toggle mode: the state flips, off keys are always cleared, and on keys
                    // follow the new state. Example: from false, the on keys go true; on the next
                    // call the off keys are cleared again and the on keys go false.
                    this.TriggerFunctionState = !this.TriggerFunctionState;
                    if (mapping.Offs != null)
                    {
                        for (int o = 0; o < mapping.Offs.Count; o++)
                        {
                            if (mapping.Offs[o] is SmartDecoderXP5_1FunctionKey)
                            {
                                (mapping.Offs[o] as SmartDecoderXP5_1FunctionKey).Function.State = false;
                            }

                        }
                    }
                    for (int o = 0; o < mapping.Ons.Count; o++)
                    {
                        if (mapping.Ons[o] is SmartDecoderXP5_1FunctionKey)
                        {
                            (mapping.Ons[o] as SmartDecoderXP5_1FunctionKey).Function.State = this.TriggerFunctionState;
                        }
                    }
                }
            }

            private bool triggerFunctionState;

            /// <summary>
            /// The setter raises TriggerFunctionStateChanged only when the value actually changes,
            /// with the slot as sender.
            /// </summary>
            public bool TriggerFunctionState
            {
                get
                {
                    return this.triggerFunctionState;
                }
                set
                {
                    if (this.TriggerFunctionState != value)
                    {
                        this.triggerFunctionState = value;
                        this.OnTriggerFunctionStateChanged(this, new EventArgs());
                    }
                }
            }

            public event EventHandler<EventArgs> TriggerFunctionStateChanged;

            private void OnTriggerFunctionStateChanged(object sender, EventArgs e)
            {
                TriggerFunctionStateChanged?.Invoke(sender, e);
            }


            /// <summary>
            /// This wrapper exposes no initial part.
            /// </summary>
            public ISoundslotPart InitSoundslotPart => null;

            /// <summary>
            /// Only the Stage type produces a part; any other type returns null. With an id, an
            /// existing state with that id is reused, or a new one is created and added. Either way
            /// a new SoundslotPart wrapper is returned.
            /// </summary>
            public ISoundslotPart AddSoundslotPart(ushort? id, eSoundslotPartType type)
            {
                if (id != null)
                {
                    if (type == eSoundslotPartType.Stage)
                    {
                        BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.State s = this.DecoderSoundSlot.GetStateById(id.Value);
                        if (s == null)
                        {
                            s = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.State(decoderSoundSlot);
                            s.Id = id.Value;
                            this.DecoderSoundSlot.States.Add(s);
                        }
                        return new DrateViaDecoderXP5_1.SoundslotPart(this, s);
                    }
                }
                else
                {
                    // Without an id, the first unused id from 1 upward is taken, so states 1, 2
                    // and 4 lead to 3. If every id up to 65534 is in use, null is returned.
                    for (ushort i = 1; i < ushort.MaxValue; i++)
                    {
                        if (type == eSoundslotPartType.Stage && this.DecoderSoundSlot.GetStateById(i) == null)
                        {
                            BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.State s = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.State(decoderSoundSlot);
                            s.Id = i;
                            this.DecoderSoundSlot.States.Add(s);
                            return new DrateViaDecoderXP5_1.SoundslotPart(this, s);
                        }
                    }
                }
                return null;
            }
            /// <summary>
            /// Always empty regardless of the slot's States, so parts are reached only through
            /// AddSoundslotPart.
            /// </summary>
            public ISoundslotPart[] GetSoundslotParts()
            {
                return new DrateViaDecoderXP5_1.SoundslotPart[0];
            }

            #region imeplement interface for INotifyPropertyChanged

            /// <summary>
            /// Equal values leave the field untouched and return false. Otherwise the field is
            /// assigned, onChanged runs before PropertyChanged is raised, and true is returned; the
            /// compiler fills propertyName from the calling member.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;
                onChanged?.Invoke();
                OnPropertyChanged(propertyName);
                return true;
            }
            #endregion
        }

        /// <summary>
        /// Adapter over one Soundsample: every property forwards to it, and Id and Duration are
        /// read-only.
        /// </summary>
        public class Soundfile : ISoundfile
        {
            public BrilaTor.Models.Decoders.Soundsample Soundsample { get; private set; }

            public Soundfile(BrilaTor.Models.Decoders.Soundsample soundsample)
            {
                this.Soundsample = soundsample;
            }

            public uint Id
            {
                get
                {
                    return this.Soundsample.Id;
                }
            }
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
                get
                {
                    return this.Soundsample.Data;
                }
                set
                {
                    this.Soundsample.Data = value;
                }
            }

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
                    return this.Soundsample.Volume;
                }
                set
                {
                    this.Soundsample.Volume = value;
                }
            }

            /// <summary>
            /// The player must be initialized before Play and is disposed only after the awaited
            /// playback completes.
            /// </summary>
            public async Task Play(CancellationToken cancellationToken)
            {
                this.Soundsample.PlayerInitialize();
                await this.Soundsample.Play(cancellationToken);
                this.Soundsample.PlayerDispose();
            }
        }
    }
}
