using BrilaTor.Enums;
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
using Xamarin.Essentials;

using ByteConverter = BrilaTor.Helpers.ByteConverter;
using IShare = BrilaTor.Interfaces.Decoder.IShare;
namespace BrilaTor.Models.Decoders.DecoderModels
{
    /// <summary>
    /// One sound slot of a DrateViaDecoderXP5_1. It holds the slot settings and the state
    /// machine, converts to and from LocomotiveProgrammingFile.Soundslot, and produces the slot and
    /// state bytes for the decoder.
    /// </summary>
    public class DrateViaDecoderXP5_1Soundslot : iSoundSlot, INotifyPropertyChanged
    {
        /// <summary>
        /// Bit value in the second flags byte written by DecoderDataSlot, where bit 0 is set only
        /// when IsUnlimited is false.
        /// </summary>
        public const byte UNLIMITED_FLAG = 1; //soundslot DataFlags2 setting for "unlimited Slot"
        /// <summary>
        /// Bit 1 of the same byte, which DecoderDataSlot sets when IsGlobalAbort is true.
        /// </summary>
        public const byte GLOBALABORT_FLAG = 2; //soundslot DataFlags2 setting for "Global Abort of other running Soundslots
        /// <summary>
        /// Token source for the running simulation thread. It is null until the first start;
        /// StartSimulation cancels and replaces it, and StopSimulation cancels it.
        /// </summary>
        CancellationTokenSource playCancellationToken;

        /// <summary>
        /// Number and name go to the iSoundSlot base. The decoder is stored for
        /// configuration-variable lookup, sample lookup and register reads, so it is in place
        /// before anything touches VolumeDefault.
        /// </summary>
        public DrateViaDecoderXP5_1Soundslot(byte number, TranslationDictionary name, DrateViaDecoderXP5_1 decoder) : base(number, name)
        {
            Decoder = decoder;
        }

        /// <summary>
        /// Builds a file record by copying every setting property and then converting the
        /// variables, the states (written as Stages) and the abort actions; each child converter
        /// receives the new record. VolumeDefault is read through the decoder's configuration
        /// variable, so the saved value is whatever that variable holds, or its default when it has
        /// no value.
        /// </summary>
        public override LocomotiveProgrammingFile.Soundslot ToLocomotiveProgrammingFileSoundslot(LocomotiveProgrammingFile file)
        {
            LocomotiveProgrammingFile.Soundslot result = new LocomotiveProgrammingFile.Soundslot();
            result.Id = Number;
            result.Name = Name;
            result.IsUnlimited = IsUnlimited;
            result.IsGlobalAbort = IsGlobalAbort;
            result.PitchMin = PitchMin;
            result.PitchMax = PitchMax;
            result.VolumeDefault = VolumeDefault;
            result.VolumeMin = VolumeMin;
            result.VolumeMax = VolumeMax;
            result.IsDucking = IsDucking;
            result.IsDuckSource = IsDuckSource;
            result.DuckSourceOffset = DuckSourceOffset;
            result.UsePitch = UsePitch;
            result.PitchMinimum = PitchMinimum;
            result.PitchMaximum = PitchMaximum;
            result.PitchSpeedMinimum = PitchSpeedMinimum;
            result.PitchSpeedMaximum = PitchSpeedMaximum;
            result.SetVolumeSpeed = SetVolumeSpeed;
            result.VolumeSpeedMinimum = VolumeSpeedMinimum;
            result.VolumeSpeedMaximum = VolumeSpeedMaximum;
            result.VolumeSpeedTuneMinimum = VolumeSpeedTuneMinimum;
            result.VolumeSpeedTuneMaximum = VolumeSpeedTuneMaximum;
            result.SetVolumeAcceleration = SetVolumeAcceleration;
            result.VolumeAccelerationTuneMinimum = VolumeAccelerationTuneMinimum;
            result.VolumeAccelerationTuneMaximum = VolumeAccelerationTuneMaximum;
            result.SetVolumeLoad = SetVolumeLoad;
            result.VolumeLoadTuneMinimum = VolumeLoadTuneMinimum;
            result.VolumeLoadTuneMaximum = VolumeLoadTuneMaximum;
            result.IsDriveNoise = IsDriveNoise;
            result.PlayIfDriveNoise = PlayIfDriveNoise;
            result.Groups = Groups;
            result.IsRandomAtStand = IsRandomAtStand;
            result.IsRandomAtDrive = IsRandomAtDrive;
            result.IsRandomAtDriveNoise = IsRandomAtDriveNoise;
            result.RandomOnMinimum = RandomOnMinimum;
            result.RandomOnMaximum = RandomOnMaximum;
            result.RandomOffMinimum = RandomOffMinimum;
            result.RandomOffMaximum = RandomOffMaximum;
            result.StartStateIndex = StartStateIndex;

            // Conditions and actions write variable references as "variable:<id>" text and
            // variable conversion ignores the record, so saving does not depend on this order;
            // only loading needs variables first.
            foreach (Variable v in Variables)
                result.Variables.Add(v.ToLocomotiveProgrammingFileSoundslotVariable(result));

            foreach (State s in States)
                result.Stages.Add(s.ToLocomotiveProgrammingFileSoundslotState(result));

            // AbortActions has a public setter and can be null, so a null list is skipped rather
            // than enumerated.
            if (AbortActions != null)
                foreach (Action action in AbortActions)
                    result.AbortActions.Add(action.ToLocomotiveProgrammingFileSoundslotAction(result));

            return result;
        }

        /// <summary>
        /// Variables are loaded before states and abort actions because conditions and actions
        /// resolve "variable:&lt;id&gt;" against result.Variables while they are built. Reversing
        /// the order leaves those references null. A decoder that is not a
        /// DrateViaDecoderXP5_1 makes the cast throw InvalidCastException.
        /// </summary>
        public static DrateViaDecoderXP5_1Soundslot FromLocomotiveProgrammingFileSoundslot(LocomotiveProgrammingFile.Soundslot soundslot, ISoundDecoder decoder)
        {
            DrateViaDecoderXP5_1Soundslot result = new DrateViaDecoderXP5_1Soundslot(soundslot.Id, soundslot.Name, (DrateViaDecoderXP5_1)decoder);
            result.IsUnlimited = soundslot.IsUnlimited;
            result.IsGlobalAbort = soundslot.IsGlobalAbort;
            result.PitchMin = soundslot.PitchMin;
            result.PitchMax = soundslot.PitchMax;
            // Assigning VolumeDefault writes into the decoder's configuration variable for this
            // slot number, so loading a slot changes decoder CV state as a side effect.
            result.VolumeDefault = soundslot.VolumeDefault;
            result.VolumeMin = soundslot.VolumeMin;
            result.VolumeMax = soundslot.VolumeMax;
            result.IsDucking = soundslot.IsDucking;
            result.IsDuckSource = soundslot.IsDuckSource;
            result.DuckSourceOffset = soundslot.DuckSourceOffset;
            result.UsePitch = soundslot.UsePitch;
            result.PitchMinimum = soundslot.PitchMinimum;
            result.PitchMaximum = soundslot.PitchMaximum;
            result.PitchSpeedMinimum = soundslot.PitchSpeedMinimum;
            result.PitchSpeedMaximum = soundslot.PitchSpeedMaximum;
            result.SetVolumeSpeed = soundslot.SetVolumeSpeed;
            result.VolumeSpeedMinimum = soundslot.VolumeSpeedMinimum;
            result.VolumeSpeedMaximum = soundslot.VolumeSpeedMaximum;
            result.VolumeSpeedTuneMinimum = soundslot.VolumeSpeedTuneMinimum;
            result.VolumeSpeedTuneMaximum = soundslot.VolumeSpeedTuneMaximum;
            result.SetVolumeAcceleration = soundslot.SetVolumeAcceleration;
            result.VolumeAccelerationTuneMinimum = soundslot.VolumeAccelerationTuneMinimum;
            result.VolumeAccelerationTuneMaximum = soundslot.VolumeAccelerationTuneMaximum;
            result.SetVolumeLoad = soundslot.SetVolumeLoad;
            result.VolumeLoadTuneMinimum = soundslot.VolumeLoadTuneMinimum;
            result.VolumeLoadTuneMaximum = soundslot.VolumeLoadTuneMaximum;
            result.IsDriveNoise = soundslot.IsDriveNoise;
            result.PlayIfDriveNoise = soundslot.PlayIfDriveNoise;
            result.Groups = soundslot.Groups;
            result.IsRandomAtStand = soundslot.IsRandomAtStand;
            result.IsRandomAtDrive = soundslot.IsRandomAtDrive;
            result.IsRandomAtDriveNoise = soundslot.IsRandomAtDriveNoise;
            result.RandomOnMinimum = soundslot.RandomOnMinimum;
            result.RandomOnMaximum = soundslot.RandomOnMaximum;
            result.RandomOffMinimum = soundslot.RandomOffMinimum;
            result.RandomOffMaximum = soundslot.RandomOffMaximum;
            result.StartStateIndex = (ushort)soundslot.StartStateIndex;

            foreach (LocomotiveProgrammingFile.SoundslotVariable v in soundslot.Variables)
                result.Variables.Add(Variable.FromLocomotiveProgrammingFileSoundslotVariable(v, result));

            foreach (LocomotiveProgrammingFile.SoundslotStage s in soundslot.Stages)
                result.States.Add(State.FromLocomotiveProgrammingFileSoundslotState(s, result));

            if (soundslot.AbortActions != null)
                foreach (LocomotiveProgrammingFile.SoundslotAction action in soundslot.AbortActions)
                    result.AbortActions.Add(Action.FromLocomotiveProgrammingFileSoundslotAction(action, result));

            return result;
        }

        /// <summary>
        /// Overload for a plain iDecoder that copies only the limit, global-abort, volume and
        /// pitch-range settings. Every other setting keeps its field initialiser, for example
        /// StartStateIndex 1 and the speed maxima 255. The cast throws InvalidCastException when
        /// the decoder is not a DrateViaDecoderXP5_1.
        /// </summary>
        public static DrateViaDecoderXP5_1Soundslot FromLocomotiveProgrammingFileSoundslot(LocomotiveProgrammingFile.Soundslot soundslot, iDecoder decoder)
        {
            DrateViaDecoderXP5_1Soundslot result = new DrateViaDecoderXP5_1Soundslot(soundslot.Id, soundslot.Name, (DrateViaDecoderXP5_1)decoder);
            result.IsUnlimited = soundslot.IsUnlimited;
            result.IsGlobalAbort = soundslot.IsGlobalAbort;
            result.VolumeDefault = soundslot.VolumeDefault;
            result.VolumeMin = soundslot.VolumeMin;
            result.VolumeMax = soundslot.VolumeMax;
            result.PitchMin = soundslot.PitchMin;
            result.PitchMax = soundslot.PitchMax;

            // Same loading order as the other overload, and for the same reason: variable
            // references must find their variables.
            foreach (LocomotiveProgrammingFile.SoundslotVariable v in soundslot.Variables)
                result.Variables.Add(Variable.FromLocomotiveProgrammingFileSoundslotVariable(v, result));

            foreach (LocomotiveProgrammingFile.SoundslotStage s in soundslot.Stages)
                result.States.Add(State.FromLocomotiveProgrammingFileSoundslotState(s, result));

            if (soundslot.AbortActions != null)
                foreach (LocomotiveProgrammingFile.SoundslotAction action in soundslot.AbortActions)
                    result.AbortActions.Add(Action.FromLocomotiveProgrammingFileSoundslotAction(action, result));

            return result;
        }

        //Decoder
        public ISoundDecoder Decoder
        {
            get;
            private set;
        }

        //Pitch-Range
        public byte PitchMin { get; set; } //unused by DecoderXP5.1

        public byte PitchMax { get; set; } //unused by DecoderXP5.1

        /// <summary>
        /// Cache for the slot's volume configuration variable, filled on the first read of
        /// VolumeDefaultConfigurationVariable.
        /// </summary>
        ConfigurationVariable volumeDefaultConfigurationVariable;
        public ConfigurationVariable VolumeDefaultConfigurationVariable
        {
            get
            {
                // Each slot uses its own address 288 + Number, so slot 0 maps to 288 and slot 5 to
                // 293; because Number is a byte, the sum is at most 543 and fits in ushort. The
                // default passed is 128, which the description text equates with 100%.
                if (volumeDefaultConfigurationVariable == null)
                    volumeDefaultConfigurationVariable = Decoder.GetConfigurationVariable(16, 0, (ushort)(288 + Number), Enums.eConfigurationVariableType.slu8, "Lautstärke Soundslot " + Number.ToString(), "128 = 100%", 128);
                return volumeDefaultConfigurationVariable;
            }
        }

        public byte VolumeDefault
        {
            // When the configuration variable has no value yet, the getter falls back to its
            // default value instead of failing on the null. The setter always stores into the
            // variable, so the slot keeps no copy of its own.
            get => VolumeDefaultConfigurationVariable.Value == null ? VolumeDefaultConfigurationVariable.DefaultValue : (byte)VolumeDefaultConfigurationVariable.Value;
            set
            {
                VolumeDefaultConfigurationVariable.Value = value;
            }
        }

        public byte VolumeMin { get; set; } //unused by DecoderXP5.1

        public byte VolumeMax { get; set; } //unused by DecoderXP5.1

        /// <summary>
        /// Four scratch registers private to this slot. GetRegisterValue and SetRegisterValue read
        /// and write them for User1 to User4. They start at 0 and raise no change notification.
        /// </summary>
        public byte User1 { get; set; } = 0;

        public byte User2 { get; set; } = 0;

        public byte User3 { get; set; } = 0;

        public byte User4 { get; set; } = 0;

        /// <summary>
        /// Bit 0 of the first flags byte in DecoderDataSlot. This setter, like every setting setter
        /// below, raises PropertyChanged even when the value does not change.
        /// </summary>
        bool isDucking = false;
        public bool IsDucking
        {
            get => isDucking;
            set
            {
                isDucking = value;
                OnPropertyChanged("IsDucking");
            }
        }

        /// <summary>
        /// Bit 1 of the first flags byte in DecoderDataSlot.
        /// </summary>
        bool isDuckSource = false;
        public bool IsDuckSource
        {
            get => isDuckSource;
            set
            {
                isDuckSource = value;
                OnPropertyChanged("IsDuckSource");
            }
        }

        /// <summary>
        /// Written unchanged as byte 18 of DecoderDataSlot, counting from 0 with the start position
        /// taking three bytes, just before the third flags byte.
        /// </summary>
        byte duckSourceOffset = 0;
        public byte DuckSourceOffset
        {
            get => duckSourceOffset;
            set
            {
                duckSourceOffset = value;
                OnPropertyChanged("DuckSourceOffset");
            }
        }

        /// <summary>
        /// Bit 2 of the first flags byte; the signed bounds PitchMinimum and PitchMaximum follow at
        /// bytes 15 and 16.
        /// </summary>
        bool usePitch = false;
        public bool UsePitch
        {
            get =>
             usePitch;
            set
            {
                usePitch = value;
                OnPropertyChanged("UsePitch");
            }
        }


        /// <summary>
        /// Signed bound written at byte 15 of DecoderDataSlot as its two's-complement byte in the
        /// default unchecked context, so -12 goes out as 244.
        /// </summary>
        sbyte pitchMinimum = 0;
        public sbyte PitchMinimum
        {
            get => pitchMinimum;
            set
            {
                pitchMinimum = value;
                OnPropertyChanged("PitchMinimum");
            }
        }


        /// <summary>
        /// Written at byte 16, converted from signed to byte the same way as PitchMinimum.
        /// </summary>
        sbyte pitchMaximum = 0;
        public sbyte PitchMaximum
        {
            get => pitchMaximum;
            set
            {
                pitchMaximum = value;
                OnPropertyChanged("PitchMaximum");
            }
        }

        /// <summary>
        /// Bytes 13 and 14 of DecoderDataSlot hold PitchSpeedMinimum and PitchSpeedMaximum; the
        /// defaults 0 and 255 span the whole byte range.
        /// </summary>
        byte pitchSpeedMinimum = 0;
        public byte PitchSpeedMinimum
        {
            get => pitchSpeedMinimum;
            set
            {
                pitchSpeedMinimum = value;
                OnPropertyChanged("PitchSpeedMinimum");
            }
        }

        byte pitchSpeedMaximum = 255;
        public byte PitchSpeedMaximum
        {
            get => pitchSpeedMaximum;
            set
            {
                pitchSpeedMaximum = value;
                OnPropertyChanged("PitchSpeedMaximum");
            }
        }


        /// <summary>
        /// Bit 3 of the first flags byte; its range and tune bytes sit at bytes 5 to 8, right after
        /// the start position.
        /// </summary>
        bool setVolumeSpeed = false;
        public bool SetVolumeSpeed
        {
            get => setVolumeSpeed;
            set
            {
                setVolumeSpeed = value;
                OnPropertyChanged("SetVolumeSpeed");
            }
        }
        /// <summary>
        /// VolumeSpeedMinimum and VolumeSpeedMaximum are bytes 5 and 6 of DecoderDataSlot,
        /// defaulting to the full range 0 to 255.
        /// </summary>
        byte volumeSpeedMinimum = 0;
        public byte VolumeSpeedMinimum
        {
            get => volumeSpeedMinimum;
            set
            {
                volumeSpeedMinimum = value;
                OnPropertyChanged("VolumeSpeedMinimum");
            }
        }
        byte volumeSpeedMaximum = 255;
        public byte VolumeSpeedMaximum
        {
            get => volumeSpeedMaximum;
            set
            {
                volumeSpeedMaximum = value;
                OnPropertyChanged("VolumeSpeedMaximum");
            }
        }
        /// <summary>
        /// Signed tune bounds at bytes 7 and 8, written as two's-complement bytes like the pitch
        /// bounds.
        /// </summary>
        sbyte volumeSpeedTuneMinimum = 0;
        public sbyte VolumeSpeedTuneMinimum
        {
            get => volumeSpeedTuneMinimum;
            set
            {
                volumeSpeedTuneMinimum = value;
                OnPropertyChanged("VolumeSpeedTuneMinimum");
            }
        }
        sbyte volumeSpeedTuneMaximum = 0;
        public sbyte VolumeSpeedTuneMaximum
        {
            get => volumeSpeedTuneMaximum;
            set
            {
                volumeSpeedTuneMaximum = value;
                OnPropertyChanged("VolumeSpeedTuneMaximum");
            }
        }

        /// <summary>
        /// Bit 4 of the first flags byte; its signed tune bounds go to bytes 9 and 10.
        /// </summary>
        bool setVolumeAcceleration = false;
        public bool SetVolumeAcceleration
        {
            get => setVolumeAcceleration;
            set
            {
                setVolumeAcceleration = value;
                OnPropertyChanged("SetVolumeAcceleration");
            }
        }
        sbyte volumeAccelerationTuneMinimum = 0;
        public sbyte VolumeAccelerationTuneMinimum
        {
            get => volumeAccelerationTuneMinimum;
            set
            {
                volumeAccelerationTuneMinimum = value;
                OnPropertyChanged("VolumeAccelerationTuneMinimum");
            }
        }
        sbyte volumeAccelerationTuneMaximum = 0;
        public sbyte VolumeAccelerationTuneMaximum
        {
            get => volumeAccelerationTuneMaximum;
            set
            {
                volumeAccelerationTuneMaximum = value;
                OnPropertyChanged("VolumeAccelerationTuneMaximum");
            }
        }

        /// <summary>
        /// Bit 5 of the first flags byte; its signed tune bounds go to bytes 11 and 12.
        /// </summary>
        bool setVolumeLoad = false;
        public bool SetVolumeLoad
        {
            get => setVolumeLoad;
            set
            {
                setVolumeLoad = value;
                OnPropertyChanged("SetVolumeLoad");
            }
        }
        sbyte volumeLoadTuneMinimum = 0;
        public sbyte VolumeLoadTuneMinimum
        {
            get => volumeLoadTuneMinimum;
            set
            {
                volumeLoadTuneMinimum = value;
                OnPropertyChanged("VolumeLoadTuneMinimum");
            }
        }
        sbyte volumeLoadTuneMaximum = 0;
        public sbyte VolumeLoadTuneMaximum
        {
            get => volumeLoadTuneMaximum;
            set
            {
                volumeLoadTuneMaximum = value;
                OnPropertyChanged("VolumeLoadTuneMaximum");
            }
        }

        /// <summary>
        /// Defaults to true. DecoderDataSlot writes the inverse: bit 0 of the second flags byte is
        /// set only when this is false, so a default slot writes 0 there.
        /// </summary>
        bool isUnlimited = true;
        public bool IsUnlimited
        {
            get => isUnlimited;
            set
            {
                isUnlimited = value;
                OnPropertyChanged("IsUnlimited");
            }
        }

        /// <summary>
        /// Bit 1 of the second flags byte.
        /// </summary>
        bool isGlobalAbort = false;
        public bool IsGlobalAbort
        {
            get => isGlobalAbort;
            set
            {
                isGlobalAbort = value;
                OnPropertyChanged("IsGlobalAbort");
            }
        }

        /// <summary>
        /// IsDriveNoise and PlayIfDriveNoise are bits 2 and 3 of the second flags byte.
        /// </summary>
        bool isDriveNoise = false;
        public bool IsDriveNoise
        {
            get => isDriveNoise;
            set
            {
                isDriveNoise = value;
                OnPropertyChanged("IsDriveNoise");
            }
        }

        bool playIfDriveNoise = false;
        public bool PlayIfDriveNoise
        {
            get => playIfDriveNoise;
            set
            {
                playIfDriveNoise = value;
                OnPropertyChanged("PlayIfDriveNoise");
            }
        }

        /// <summary>
        /// Written unchanged at byte 17 of DecoderDataSlot.
        /// </summary>
        byte groups = 0;
        public byte Groups
        {
            get => groups;
            set
            {
                groups = value;
                OnPropertyChanged("Groups");
            }
        }

        /// <summary>
        /// IsRandomAtStand, IsRandomAtDrive and IsRandomAtDriveNoise are bits 0 to 2 of the third
        /// flags byte, which sits at byte 19.
        /// </summary>
        bool isRandomAtStand = false;
        public bool IsRandomAtStand
        {
            get => isRandomAtStand;
            set
            {
                isRandomAtStand = value;
                OnPropertyChanged("IsRandomAtStand");
            }
        }

        bool isRandomAtDrive = false;
        public bool IsRandomAtDrive
        {
            get => isRandomAtDrive;
            set
            {
                isRandomAtDrive = value;
                OnPropertyChanged("IsRandomAtDrive");
            }
        }

        bool isRandomAtDriveNoise = false;
        public bool IsRandomAtDriveNoise
        {
            get => isRandomAtDriveNoise;
            set
            {
                isRandomAtDriveNoise = value;
                OnPropertyChanged("IsRandomAtDriveNoise");
            }
        }

        /// <summary>
        /// The four random timing bytes end the fixed part of DecoderDataSlot at bytes 20 to 23, in
        /// the order on minimum, on maximum, off minimum, off maximum.
        /// </summary>
        byte randomOnMinimum = 0;
        public byte RandomOnMinimum
        {
            get => randomOnMinimum;
            set
            {
                randomOnMinimum = value;
                OnPropertyChanged("RandomOnMinimum");
            }
        }
        byte randomOnMaximum = 0;
        public byte RandomOnMaximum
        {
            get => randomOnMaximum;
            set
            {
                randomOnMaximum = value;
                OnPropertyChanged("RandomOnMaximum");
            }
        }

        byte randomOffMinimum = 0;
        public byte RandomOffMinimum
        {
            get => randomOffMinimum;
            set
            {
                randomOffMinimum = value;
                OnPropertyChanged("RandomOffMinimum");
            }
        }

        byte randomOffMaximum = 0;
        public byte RandomOffMaximum
        {
            get => randomOffMaximum;
            set
            {
                randomOffMaximum = value;
                OnPropertyChanged("RandomOffMaximum");
            }
        }


        /// <summary>
        /// The Id, not the list index, of the state the machine starts in. GetInitState looks it up
        /// by Id and creates a state with this Id if none has it. Defaults to 1.
        /// </summary>
        ushort startStateIndex = 1;
        public ushort StartStateIndex
        {
            get => startStateIndex;
            set
            {
                startStateIndex = value;
                OnPropertyChanged("StartStateIndex");
            }
        }

        /// <summary>
        /// Runs the state machine from the start state: a state with sound is played to its end,
        /// then its transitions are polled (by priority) every 50 ms; the first whose conditions
        /// hold moves to its target. An auto-repeat state without a firing transition plays again.
        /// </summary>
        public override CancellationTokenSource StartSimulation()
        {
            // Cancelling the previous source makes an older simulation thread leave its loops at
            // its next token check; this method does not wait for that thread.
            if (playCancellationToken != null)
                playCancellationToken.Cancel();
            playCancellationToken = new CancellationTokenSource();
            CancellationToken token = playCancellationToken.Token;

            // Every state is initialised on the calling thread before the simulation thread
            // starts.
            for (int i = 0; i < States.Count; i++)
                States[i].PlayerInitialize();

            Thread simulationThread = new Thread(new ThreadStart(() =>
            {
                // GetInitState never returns null and next is only ever given a non-null target,
                // so the outer loop ends only when the token is cancelled.
                IPlayAble current = GetInitState();
                while (!token.IsCancellationRequested && current != null)
                {
                    if (current.HasSound)
                        current.Play(token);
                    IPlayAble next = null;
                    while (!token.IsCancellationRequested && next == null)
                    {
                        // OrderBy is stable, so transitions with equal Priority are tried in list
                        // order. One with no conditions counts as true and fires at once; one
                        // whose target Id matches no state is skipped.
                        foreach (Transition transition in current.Transitions.OrderBy(t => t.Priority))
                        {
                            if (transition.IsConditionsTrue && transition.Target != null)
                            {
                                next = transition.Target;
                                break;
                            }
                        }
                        // A state with no firing transition is replayed only when it is
                        // auto-repeat; otherwise the loop waits and polls again.
                        if (next == null && current is State state && state.IsAutoRepeat)
                            next = current;
                        // The 50 ms pause applies only while nothing fires, so an auto-repeat
                        // state restarts with no delay.
                        if (next == null)
                            Thread.Sleep(50);
                    }
                    current = next;
                }
            }));
            // A background thread does not keep the process alive once the foreground threads end.
            simulationThread.IsBackground = true;
            simulationThread.Start();

            // The caller gets the same source that is stored in playCancellationToken and can
            // cancel the run through it.
            return playCancellationToken;
        }

        /// <summary>
        /// Cancels the current run and calls PlayerDispose on every state, without waiting for the
        /// simulation thread to finish.
        /// </summary>
        public override void StopSimulation()
        {
            if (playCancellationToken != null)
                playCancellationToken.Cancel();

            for (int i = 0; i < States.Count; i++)
                States[i].PlayerDispose();
        }
        /// <summary>
        /// Linear search by Id. With duplicate Ids the first state in list order wins; an unknown
        /// Id gives null.
        /// </summary>
        public State GetStateById(ushort id)
        {
            for (int i = 0; i < States.Count; i++)
                if (States[i].Id == id)
                    return States[i];

            return null;
        }

        /// <summary>
        /// Returns the state whose Id equals StartStateIndex. If there is none, it creates one
        /// named Start that is auto-repeat and has no sound or transitions, and appends it to
        /// States. Because of that append, callers that look read-only, such as DecoderDataSlot and
        /// DecoderDataPositionSet, can grow the list.
        /// </summary>
        public State GetInitState()
        {
            State state = GetStateById(StartStateIndex);
            if (state == null)
            {
                state = new State(this) { Id = StartStateIndex, Name = "Start", IsAbort = false, IsAutoRepeat = true, IsDriveLock = false, IsPitchable = false };
                States.Add(state);
            }

            return state;
        }


        /// <summary>
        /// States are positioned and encoded in this list order, and DecoderDataStates and
        /// DecoderDataPositionSet both walk it the same way, so the two agree.
        /// </summary>
        public List<State> States { get; set; } = new List<State>();

        /// <summary>
        /// Only the first two entries reach DecoderDataSlot; later entries are still saved to the
        /// file.
        /// </summary>
        public List<Action> AbortActions { get; set; } = new List<Action>();

        /// <summary>
        /// Variables that conditions and actions reach through ValueVariable; their ids form the
        /// "variable:&lt;id&gt;" text used in files.
        /// </summary>
        public List<Variable> Variables { get; set; } = new List<Variable>();

        /// <summary>
        /// Builds the fixed slot record: three flag bytes, the start state's 24-bit position, the
        /// tuning bytes and two abort-action slots. The length arithmetic in State.DecoderData
        /// counts ByteToArray as one byte and UInt24ToArray as three. On that basis the fixed part
        /// is 24 bytes and the abort area 6, for 30 in total when each action encodes to three
        /// bytes.
        /// </summary>
        public byte[] DecoderDataSlot
        {
            get
            {
                byte flags1 = 0;
                byte flags2 = 0;
                byte flags3 = 0;

                // First flags byte, bits 0 to 5; for example IsDucking together with UsePitch
                // gives 0b101 = 5.
                if (IsDucking) flags1 |= 0b00000001;
                if (IsDuckSource) flags1 |= 0b00000010;
                if (UsePitch) flags1 |= 0b00000100;
                if (SetVolumeSpeed) flags1 |= 0b00001000;
                if (SetVolumeAcceleration) flags1 |= 0b00010000;
                if (SetVolumeLoad) flags1 |= 0b00100000;

                // Second flags byte; the limit bit is the inverse of IsUnlimited.
                if (!IsUnlimited) flags2 |= 0b00000001;
                if (IsGlobalAbort) flags2 |= 0b00000010;
                if (IsDriveNoise) flags2 |= 0b00000100;
                if (PlayIfDriveNoise) flags2 |= 0b00001000;

                if (IsRandomAtStand) flags3 |= 0b00000001;
                if (IsRandomAtDrive) flags3 |= 0b00000010;
                if (IsRandomAtDriveNoise) flags3 |= 0b00000100;

                List<byte> result = new List<byte>();
                result.AddRange(ByteConverter.ByteToArray(flags1));
                result.AddRange(ByteConverter.ByteToArray(flags2));
                // GetInitState may append a default Start state, and that state has no position
                // until DecoderDataPositionSet runs again. The explicit cast of a null position
                // throws InvalidOperationException, so positions must be set before this getter is
                // read.
                State initState = GetInitState();
                result.AddRange(ByteConverter.UInt24ToArray((uint)initState.DecoderDataPosition));
                result.AddRange(ByteConverter.ByteToArray(VolumeSpeedMinimum));
                result.AddRange(ByteConverter.ByteToArray(VolumeSpeedMaximum));
                // Signed settings are cast to byte, so in the default unchecked context negative
                // values go out as two's complement, for example -3 as 253.
                result.AddRange(ByteConverter.ByteToArray((byte)VolumeSpeedTuneMinimum));
                result.AddRange(ByteConverter.ByteToArray((byte)VolumeSpeedTuneMaximum));
                result.AddRange(ByteConverter.ByteToArray((byte)VolumeAccelerationTuneMinimum));
                result.AddRange(ByteConverter.ByteToArray((byte)VolumeAccelerationTuneMaximum));
                result.AddRange(ByteConverter.ByteToArray((byte)VolumeLoadTuneMinimum));
                result.AddRange(ByteConverter.ByteToArray((byte)VolumeLoadTuneMaximum));
                result.AddRange(ByteConverter.ByteToArray(PitchSpeedMinimum));
                result.AddRange(ByteConverter.ByteToArray(PitchSpeedMaximum));
                result.AddRange(ByteConverter.ByteToArray((byte)PitchMinimum));
                result.AddRange(ByteConverter.ByteToArray((byte)PitchMaximum));
                result.AddRange(ByteConverter.ByteToArray(Groups));
                result.AddRange(ByteConverter.ByteToArray(DuckSourceOffset));
                result.AddRange(ByteConverter.ByteToArray(flags3));
                result.AddRange(ByteConverter.ByteToArray(RandomOnMinimum));
                result.AddRange(ByteConverter.ByteToArray(RandomOnMaximum));
                result.AddRange(ByteConverter.ByteToArray(RandomOffMinimum));
                result.AddRange(ByteConverter.ByteToArray(RandomOffMaximum));

                // AbortActions has a public setter, so a null list is replaced by an empty one
                // here; reading this getter can therefore change the property.
                if (AbortActions == null) AbortActions = new List<Action>();

                // The abort area always holds two action slots of three bytes each. An absent
                // second action is padded with three 0xFF bytes, and no actions at all with six. A
                // third or later action is not encoded.
                if (AbortActions.Count > 0)
                {
                    result.AddRange(AbortActions[0].DecoderData);
                    if (AbortActions.Count > 1)
                    {
                        result.AddRange(AbortActions[1].DecoderData);
                    }
                    else
                    {
                        result.AddRange(ByteConverter.ByteToArray(0xFF));
                        result.AddRange(ByteConverter.ByteToArray(0xFF));
                        result.AddRange(ByteConverter.ByteToArray(0xFF));
                    }
                }
                else
                {
                    result.AddRange(ByteConverter.ByteToArray(0xFF));
                    result.AddRange(ByteConverter.ByteToArray(0xFF));
                    result.AddRange(ByteConverter.ByteToArray(0xFF));
                    result.AddRange(ByteConverter.ByteToArray(0xFF));
                    result.AddRange(ByteConverter.ByteToArray(0xFF));
                    result.AddRange(ByteConverter.ByteToArray(0xFF));
                }

                return result.ToArray();
            }
        }

        /// <summary>
        /// Concatenates the state records in list order, the same order in which
        /// DecoderDataPositionSet hands out offsets. Each record therefore lands at its own
        /// position when the block is written from the first state's offset.
        /// </summary>
        public byte[] DecoderDataStates
        {
            get
            {
                List<byte> result = new List<byte>();
                for (int i = 0; i < States.Count; i++)
                    result.AddRange(States[i].DecoderData);

                return result.ToArray();
            }
        }

        /// <summary>
        /// Uses the state with Id 1 rather than the first list entry, and reports 0 when that state
        /// has not been positioned.
        /// </summary>
        public uint? DecoderDataStatesPosition
        {
            get
            {
                return GetStateById(1).DecoderDataPosition.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Rebuilds all state bytes on every read just to measure them.
        /// </summary>
        public uint? DecoderDataStatesLength
        {
            get
            {
                return (uint)DecoderDataStates.Length;
            }
        }

        /// <summary>
        /// Null until CanReplace is first read. Nothing in this class resets it, so later edits to
        /// states or samples do not change the cached answer.
        /// </summary>
        bool? canReplace = null;
        public bool CanReplace
        {
            get
            {
                if (canReplace == null)
                {
                    // True only when the decoder has at least one sample and every transition of
                    // every state touches only replaceable registers; the loop stops at the first
                    // state that fails.
                    canReplace = Decoder.Soundsamples.Count > 0;
                    if ((bool)canReplace)
                        foreach (State state in States)
                            if (!state.CheckSoundslotCanReplace())
                            {
                                canReplace = false;
                                break;
                            }
                }

                return (bool)canReplace;
            }
        }

        /// <summary>
        /// Puts every current state back to the unpositioned (null) condition.
        /// </summary>
        public void DecoderDataPositionClear()
        {
            for (int i = 0; i < States.Count; i++)
                States[i].DecoderDataPositionClear();
        }

        /// <summary>
        /// Assigns consecutive offsets to the states in list order and returns the next free
        /// offset, which is also left in newPosition. For example, starting at 1000 with states of
        /// 20 and 35 bytes gives positions 1000 and 1020 and returns 1055.
        /// </summary>
        public uint DecoderDataPositionSet(ref uint newPosition)
        {
            // Called only for its side effect: an absent start state is appended before the loop,
            // so it gets a position too.
            State initState = GetInitState();

            for (int i = 0; i < States.Count; i++)
                States[i].DecoderDataPositionSet(ref newPosition);

            return newPosition;
        }


        Random random = new Random();
        /// <summary>
        /// Reads a register for the simulation. Timer1, Timer2 and Function read as 0, and so does
        /// any register without a case here, such as Load or the AlternativeCV entries.
        /// </summary>
        public int GetRegisterValue(eRegister register)
        {
            switch (register)
            {
                case eRegister.Speed:
                    return Decoder.CurrentSpeed.Step;
                case eRegister.RequestedSpeed:
                    return Decoder.Speed.Step;
                case eRegister.Acceleration:
                    // Current step minus requested step; the ternary returns the same number
                    // either way, so running at 10 towards 14 reads -4.
                    return (Decoder.CurrentSpeed.Step - Decoder.Speed.Step) == 0 ? 0 : Decoder.CurrentSpeed.Step - Decoder.Speed.Step;
                case eRegister.Timer1:
                    return 0;
                case eRegister.Timer2:
                    return 0;
                case eRegister.Function:
                    return 0;
                case eRegister.Reverse:
                    // The direction is cast to byte, so this register reads 0 to 255.
                    return (byte)Decoder.CurrentSpeed.Direction;
                case eRegister.User1:
                    return User1;
                case eRegister.User2:
                    return User2;
                case eRegister.User3:
                    return User3;
                case eRegister.User4:
                    return User4;
                case eRegister.Share1:
                    // The as-cast yields null when the decoder does not implement that share
                    // interface, and the property access then throws NullReferenceException; the
                    // same holds for every Share register.
                    return (Decoder as IShare.Share1).Share1;
                case eRegister.Share2:
                    return (Decoder as IShare.Share2).Share2;
                case eRegister.Share3:
                    return (Decoder as IShare.Share3).Share3;
                case eRegister.Share4:
                    return (Decoder as IShare.Share4).Share4;
                case eRegister.Share5:
                    return (Decoder as IShare.Share5).Share5;
                case eRegister.Share6:
                    return (Decoder as IShare.Share6).Share6;
                case eRegister.Share7:
                    return (Decoder as IShare.Share7).Share7;
                case eRegister.Share8:
                    return (Decoder as IShare.Share8).Share8;
                case eRegister.True:
                    return 1;
                case eRegister.False:
                    return 0;
                case eRegister.Random:
                    // Random.Next excludes its upper bound, so this register reads 0 to 254.
                    return random.Next(0, 255);
                case eRegister.Trigger:
                    // Trigger reads 1 exactly when trigger is 0. TriggerCounter returns trigger
                    // itself, which starts at -1.
                    return trigger == 0 ? 1 : 0;
                case eRegister.TriggerCounter:
                    return trigger;
            }

            return 0;
        }

        /// <summary>
        /// Only the User and Share registers can be written; any other register is ignored without
        /// error. Share writes need the decoder to implement the matching share interface, as in
        /// GetRegisterValue.
        /// </summary>
        public void SetRegisterValue(eRegister register, byte value)
        {
            switch (register)
            {
                case eRegister.User1:
                    User1 = value;
                    break;
                case eRegister.User2:
                    User2 = value;
                    break;
                case eRegister.User3:
                    User3 = value;
                    break;
                case eRegister.User4:
                    User4 = value;
                    break;
                case eRegister.Share1:
                    (Decoder as IShare.Share1).Share1 = value;
                    break;
                case eRegister.Share2:
                    (Decoder as IShare.Share2).Share2 = value;
                    break;
                case eRegister.Share3:
                    (Decoder as IShare.Share3).Share3 = value;
                    break;
                case eRegister.Share4:
                    (Decoder as IShare.Share4).Share4 = value;
                    break;
                case eRegister.Share5:
                    (Decoder as IShare.Share5).Share5 = value;
                    break;
                case eRegister.Share6:
                    (Decoder as IShare.Share6).Share6 = value;
                    break;
                case eRegister.Share7:
                    (Decoder as IShare.Share7).Share7 = value;
                    break;
                case eRegister.Share8:
                    (Decoder as IShare.Share8).Share8 = value;
                    break;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region private classes
        /// <summary>
        /// Files store the member name as text and parse it back, so renaming a member breaks saved
        /// macro types; the loaders turn unknown names into auto_loop, the zero value.
        /// </summary>
        public enum eMacroType
        {
            auto_loop = 0, auto_sequence = 3, trigger_loop = 1, trigger_sequence = 2, random_loop = 4
        }
        /// <summary>
        /// One state of the slot's machine. Soundslot is fixed at construction, and the transition
        /// collection is watched so that adding or removing transitions raises PropertyChanged for
        /// Transitions.
        /// </summary>
        public class State : INotifyPropertyChanged, IPlayAble
        {
            public State(DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Soundslot = soundslot;
                transitions = new ObservableCollection<Transition>();
                transitions.CollectionChanged += (sender, e) => OnPropertyChanged(nameof(Transitions));
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Transitions created with the source-and-target constructor subscribe to this event
            /// on their target and delete themselves when it fires.
            /// </summary>
            public event EventHandler<System.EventArgs> Deleted;
            protected void OnDeleted()
            {
                Deleted?.Invoke(this, new System.EventArgs());
            }

            //Soundslot
            public DrateViaDecoderXP5_1Soundslot Soundslot
            {
                get;
                private set;
            }

            /// <summary>
            /// Transitions target this Id and StartStateIndex names it. Targets are looked up by Id
            /// on every access, so changing it detaches any transition whose TargetStateId still
            /// holds the old value.
            /// </summary>
            ushort id;
            public ushort Id
            {
                get => id;
                set => id = value;
            }

            string name;
            public string Name
            {
                get => name;
                set => name = value;
            }

            /// <summary>
            /// False both for a null and for an empty sample list; the simulation skips Play for
            /// such states.
            /// </summary>
            public bool HasSound
            {
                get
                {
                    if (soundsampleIds == null) return false;
                    return (soundsampleIds.Length > 0);
                }
            }

            /// <summary>
            /// Read by DecoderData only when the state has two or more samples.
            /// </summary>
            public eMacroType MacroType
            {
                get; set;
            }

            /// <summary>
            /// Used by the trigger macros: each entry n adds the condition bytes 0x60 0x00 n-1,
            /// that is TriggerCylinderIndex Equal n-1, so 3 encodes as 2. An empty list adds no
            /// such condition.
            /// </summary>
            public int[] MacroIndexes { get; set; } = new int[0];


            /// <summary>
            /// Connectors switched with this state; DecoderData turns them into an 11-bit mask, and
            /// null means none.
            /// </summary>
            public eConnectorName[] Auxiliaries
            {
                get;set;
            }


            /// <summary>
            /// The setter hooks the new collection and notifies, so listeners see a replaced
            /// collection.
            /// </summary>
            private ObservableCollection<Transition> transitions;
            public ObservableCollection<Transition> Transitions
            {
                get => transitions;
                set
                {
                    transitions = value;
                    transitions.CollectionChanged += (sender, e) => OnPropertyChanged(nameof(Transitions));
                    OnPropertyChanged(nameof(Transitions));
                }
            }

            /// <summary>
            /// Sample Ids of this state, resolved through the decoder on each Soundsamples read.
            /// The loaders write this field directly, which skips the UsedCounter bookkeeping in
            /// the Soundsamples setter.
            /// </summary>
            public int[] soundsampleIds = new int[0];

            /// <summary>
            /// Builds a new array on every read by looking each Id up on the decoder, so code that
            /// reads Soundsamples many times, as DecoderData does, repeats those lookups each time.
            /// </summary>
            public Soundsample[] Soundsamples
            {
                get
                {
                    if (soundsampleIds == null) return null;

                    List<Soundsample> result = new List<Soundsample>();

                    for (int i = 0; i < soundsampleIds.Length; i++)
                        result.Add(Soundslot.Decoder.GetSoundsampleById((uint)soundsampleIds[i]));

                    return result.ToArray();
                }
                set
                {
                    // Releases the previous samples first, decrementing each one's UsedCounter
                    // once. The discard reads the array inside the try, so a failing lookup throws
                    // before any counter changes. Exceptions are swallowed so that the new
                    // assignment still goes ahead.
                    if (soundsampleIds != null)
                        try
                        {
                            _ = Soundsamples;
                            for (int i = 0; i < Soundsamples.Length; i++)
                                Soundsamples[i].UsedCounter--;
                        }
                        catch (Exception) { }

                    // Null clears the list, after which HasSound is false and Soundsamples returns
                    // null. Otherwise each new sample's UsedCounter is incremented once per
                    // occurrence, so a sample listed twice counts twice.
                    if (value == null)
                    {
                        soundsampleIds = null;
                    }
                    else
                    {
                        List<int> tmpSoundsampleIds = new List<int>();

                        for (int i = 0; i < value.Length; i++)
                        {
                            tmpSoundsampleIds.Add((int)value[i].Id);
                            value[i].UsedCounter++;
                        }

                        soundsampleIds = tmpSoundsampleIds.ToArray();
                    }

                    OnPropertyChanged("Soundsample");
                }
            }

            /// <summary>
            /// Bit 1 of the state's first flags byte.
            /// </summary>
            bool isPitchable;
            public bool IsPitchable
            {
                get => isPitchable;
                set
                {
                    isPitchable = value;
                    OnPropertyChanged("IsPitchable");
                }
            }

            /// <summary>
            /// IsDriveLock, IsDriveHold and IsDriveStop are bits 0, 2 and 1 of the second flags
            /// byte, in that order. Their setters raise PropertyChanged with an empty name, which
            /// by convention tells listeners that every property may have changed.
            /// </summary>
            bool isDriveLock;
            public bool IsDriveLock
            {
                get => isDriveLock;
                set
                {
                    isDriveLock = value;
                    OnPropertyChanged("");
                }
            }

            bool isDriveHold;
            public bool IsDriveHold
            {
                get => isDriveHold;
                set
                {
                    isDriveHold = value;
                    OnPropertyChanged("");
                }
            }

            bool isDriveStop;
            public bool IsDriveStop
            {
                get => isDriveStop;
                set
                {
                    isDriveStop = value;
                    OnPropertyChanged("");
                }
            }

            /// <summary>
            /// Written as bit 2 only when the state has fewer than two samples. With two or more,
            /// the bit stays clear and looping is carried by the sub-record jumps of the macro
            /// type.
            /// </summary>
            bool isAutoRepeat;
            public bool IsAutoRepeat
            {
                get => isAutoRepeat;
                set
                {
                    isAutoRepeat = value;
                    OnPropertyChanged("IsAutoRepeat");
                }
            }

            /// <summary>
            /// Bit 3 of the first flags byte.
            /// </summary>
            bool isAbort;
            public bool IsAbort
            {
                get => isAbort;
                set
                {
                    isAbort = value;
                    OnPropertyChanged("IsAbort");
                }
            }

            /// <summary>
            /// Bit 4 of the first flags byte.
            /// </summary>
            bool isNoGate;
            public bool IsNoGate
            {
                get => isNoGate;
                set
                {
                    isNoGate = value;
                    OnPropertyChanged("IsNoGate");
                }
            }

            /// <summary>
            /// Only the low two bits are encoded, at bits 3 and 4 of the second flags byte, so 2
            /// gives 16 and 5 is encoded like 1, as 8.
            /// </summary>
            byte auxiliaryDimStep;
            public byte AuxiliaryDimStep //0-3
            {
                get => auxiliaryDimStep;
                set
                {
                    auxiliaryDimStep = value;
                    OnPropertyChanged("");
                }
            }

            /// <summary>
            /// Bit 5 of the second flags byte.
            /// </summary>
            bool isAuxiliaryDimRandom = false;
            public bool IsAuxiliaryDimRandom
            {
                get => isAuxiliaryDimRandom;
                set
                {
                    isAuxiliaryDimRandom = value;
                    OnPropertyChanged("");
                }
            }

            public bool IsStartState //Check if this state is the start state of the soundslot
            {
                get => Id == Soundslot.StartStateIndex;
            }

            /// <summary>
            /// With fewer than two samples the state is one record: the two flag bytes, the 24-bit
            /// connector mask, the sample's position and length (zeros without a sample), a byte
            /// count and the transitions in priority order. With two or more samples it becomes a
            /// chain of sub-records, one per sample, laid out by MacroType, and random_loop adds
            /// two records in front. Positions that are not yet set are written as 0.
            /// </summary>
            public byte[] DecoderData
            {
                get
                {
                    List<byte> result = new List<byte>();

                    byte flags1 = 0;
                    byte flags2 = 0;
                    uint auxiliaryEnableFlags = 0;

                    // Bit 0 marks an attached sample; random_loop clears it again in its two extra
                    // records, which carry no sample.
                    if (Soundsamples.Length > 0) flags1 |= 0b00000001;
                    if (IsPitchable) flags1 |= 0b00000010;
                    if ((IsAutoRepeat) && (Soundsamples.Length < 2)) flags1 |= 0b00000100;
                    if (IsAbort) flags1 |= 0b00001000;
                    if (IsNoGate) flags1 |= 0b00010000;

                    if (IsDriveLock) flags2 |= 0b00000001;
                    if (IsDriveHold) flags2 |= 0b00000100;
                    if (IsDriveStop) flags2 |= 0b00000010;
                    flags2 |= (byte)((AuxiliaryDimStep & 0b00000011) << 3);
                    if (IsAuxiliaryDimRandom) flags2 |= 0b00100000;

                    // Connectors map to bits 0 to 10, from AUX0_FRONT at bit 0 through AUX9 at bit
                    // 10. AUX0_REAR plus AUX2 gives 2 + 8 = 10. Contains compares each eConnectorPhysical
                    // value as an eConnectorName, so both need the same numbers for these
                    // connectors. A connector listed twice still counts once.
                    if (Auxiliaries != null)
                    {
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX0_FRONT)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 0));
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX0_REAR)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 1));
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX1)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 2));
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX2)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 3));
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX3)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 4));
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX4)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 5));
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX5)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 6));
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX6)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 7));
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX7)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 8));
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX8)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 9));
                        if (Auxiliaries.Contains(eConnectorPhysical.AUX9)) auxiliaryEnableFlags += (uint)(Math.Pow(2, 10));
                    }

                    // Single-record case. For example, no sample and one transition with a target
                    // but no conditions or actions gives 11 header bytes, 1 count byte and 5
                    // transition bytes, 17 in all.
                    if (Soundsamples.Length < 2)
                    {
                        result.AddRange(ByteConverter.ByteToArray(flags1));
                        result.AddRange(ByteConverter.ByteToArray(flags2));
                        result.AddRange(ByteConverter.UInt24ToArray(auxiliaryEnableFlags));

                        if (Soundsamples.Length > 0)
                        {
                            // Position and length come from the sample itself; GetValueOrDefault
                            // writes 0 for a sample that has not been positioned.
                            result.AddRange(ByteConverter.UInt24ToArray(Soundsamples[0].DecoderDataPosition.GetValueOrDefault()));
                            result.AddRange(ByteConverter.UInt24ToArray(Soundsamples[0].DecoderDataXP5_1Length.GetValueOrDefault()));
                        }
                        else
                        {
                            result.AddRange(ByteConverter.UInt24ToArray(0));
                            result.AddRange(ByteConverter.UInt24ToArray(0));
                        }


                        List<byte> transitionsData = new List<byte>();
                        var pTransitions = Transitions.OrderBy(t => t.Priority).ToArray();
                        for (int i = 0; i < pTransitions.Length; i++)
                            transitionsData.AddRange(pTransitions[i].DecoderData);

                        // The count is cast to byte, so transition data longer than 255 bytes
                        // wraps.
                        result.AddRange(ByteConverter.ByteToArray((byte)transitionsData.Count));
                        result.AddRange(transitionsData);

                    }
                    else
                    {
                        // subStateLength is the length of every non-final sub-record, so
                        // sub-record i starts at DecoderDataPosition + i * subStateLength. It
                        // begins with the fixed 11-byte header: two flag bytes, three for the
                        // connector mask and six for sample position and length. Each macro type
                        // then adds its count byte and data size.
                        uint subStateLength = 0;
                        uint nextStatePosition = 0;
                        uint nextStateLength = 0;

                        subStateLength += 1;
                        subStateLength += 1;
                        subStateLength += 3;
                        subStateLength += 6;

                        var pTransitions = Transitions.OrderBy(t => t.Priority).ToArray();

                        switch (MacroType)
                        {
                            // auto_loop: the count byte, all transitions, and 5 bytes for the jump
                            // to the next sub-record.
                            case eMacroType.auto_loop:
                                subStateLength += 1;

                                for (int i = 0; i < pTransitions.Length; i++)
                                    subStateLength += (uint)pTransitions[i].DecoderData.Length;


                                subStateLength += 5;
                                break;
                            // auto_sequence: non-final sub-records carry only the immediate
                            // transitions plus the 5-byte jump. The last one has a different
                            // length, which does no harm because nothing is addressed after it.
                            case eMacroType.auto_sequence:
                                subStateLength += 1;
                                for (int i = 0; i < pTransitions.Length; i++)
                                    if (pTransitions[i].IsImmediate)
                                        subStateLength += (uint)pTransitions[i].DecoderData.Length;
                                subStateLength += 5;
                                break;
                            // random_loop places a selector record at DecoderDataPosition, a
                            // return record right after it, and then the sample sub-records.
                            case eMacroType.random_loop:
                                // The selector is 11 header bytes, 1 count byte and 9 bytes per
                                // sample minus 4, because its last entry has no condition, so this
                                // lands exactly after it: with 3 samples, position + 35. The
                                // lifted arithmetic is cast to uint, which throws on a null
                                // position, so this case needs a position even while it is being
                                // measured.
                                nextStatePosition = (uint)(DecoderDataPosition + 1 + 1 + 3 + 3 + 3 + 1 + (Soundsamples.Length * 9) - 4);
                                // The return record is 12 bytes of header and count, plus its
                                // non-immediate transitions and a 5-byte jump back to the
                                // selector.
                                nextStateLength = 1 + 1 + 3 + 3 + 3 + 1;

                                subStateLength += 1;
                                // Immediate transitions go into every sample sub-record; the
                                // others go only into the return record.
                                for (int i = 0; i < pTransitions.Length; i++)
                                    if (pTransitions[i].IsImmediate)
                                        subStateLength += (uint)pTransitions[i].DecoderData.Length;
                                    else
                                        nextStateLength += (uint)(pTransitions[i].DecoderData.Length);

                                nextStateLength += 5;
                                subStateLength += 5;

                                // Selector record: it has no sample, so bit 0 of flags1 is cleared
                                // and position and length are zero.
                                result.AddRange(ByteConverter.ByteToArray((byte)(flags1 & 0b11111110)));
                                result.AddRange(ByteConverter.ByteToArray(flags2));
                                result.AddRange(ByteConverter.UInt24ToArray(auxiliaryEnableFlags));
                                result.AddRange(ByteConverter.UInt24ToArray(0));
                                result.AddRange(ByteConverter.UInt24ToArray(0));
                                List<byte> data = new List<byte>();

                                // One entry per sample, shaped like a Transition record with flags
                                // 0, whose 24-bit target is the start of sample sub-record i.
                                // Every entry but the last also carries the condition bytes FC 0A
                                // 02 t, which by the enums here read Random LowerThen t. With 3
                                // samples t is 85 and then 170; with 2 samples t is 127, since
                                // 127.5 truncates.
                                for (int i = 0; i < Soundsamples.Length; i++)
                                {
                                    data.Add(0);
                                    data.AddRange(ByteConverter.UInt24ToArray((uint)(nextStatePosition + nextStateLength + (i * subStateLength))));
                                    if (i < (Soundsamples.Length - 1))
                                        data.AddRange(new byte[] { 0xFC, 0x0A, 0x02, (byte)((255.0 / Soundsamples.Length) * (i + 1)) });
                                    data.Add(255);
                                }

                                result.AddRange(ByteConverter.ByteToArray((byte)data.Count));
                                result.AddRange(data);

                                // Return record: the non-immediate transitions, then an
                                // unconditional jump back to DecoderDataPosition, the selector.
                                result.AddRange(ByteConverter.ByteToArray((byte)(flags1 & 0b11111110)));
                                result.AddRange(ByteConverter.ByteToArray(flags2));
                                result.AddRange(ByteConverter.UInt24ToArray(auxiliaryEnableFlags));
                                result.AddRange(ByteConverter.UInt24ToArray(0));
                                result.AddRange(ByteConverter.UInt24ToArray(0));

                                data = new List<byte>();

                                for (int i = 0; i < pTransitions.Length; i++)
                                    if (!pTransitions[i].IsImmediate)
                                        data.AddRange(pTransitions[i].DecoderData);

                                data.Add(0);
                                data.AddRange(ByteConverter.UInt24ToArray(DecoderDataPosition.GetValueOrDefault()));
                                data.Add(255);

                                result.AddRange(ByteConverter.ByteToArray((byte)data.Count));
                                result.AddRange(data);
                                break;
                            // Trigger macros: a non-final sub-record holds a 13-byte entry, or one
                            // 16-byte entry per MacroIndexes entry, plus the count byte. That
                            // gives the 14 or 1 + 16k added here.
                            case eMacroType.trigger_sequence:
                            case eMacroType.trigger_loop:
                                // Null is turned into an empty array here, before the second
                                // switch below reads MacroIndexes.Length.
                                if (MacroIndexes == null) MacroIndexes = new int[0];
                                if (MacroIndexes.Length == 0)
                                {
                                    subStateLength += 14;
                                }
                                else
                                {
                                    subStateLength += (uint)(1 + (MacroIndexes.Length * 16));
                                }

                                break;
                            // All five defined macro types have a case, so only a value cast from
                            // an undefined number reaches this.
                            default:
                                throw new NotImplementedException("MacroType " + MacroType.ToString() + " is not implemented");
                        }

                        // Each sample gets its own sub-record carrying the full flags, the
                        // connector mask and that sample's position and length.
                        for (int i = 0; i < Soundsamples.Length; i++)
                        {
                            result.AddRange(ByteConverter.ByteToArray(flags1));
                            result.AddRange(ByteConverter.ByteToArray(flags2));
                            result.AddRange(ByteConverter.UInt24ToArray(auxiliaryEnableFlags));
                            result.AddRange(ByteConverter.UInt24ToArray(Soundsamples[i].DecoderDataPosition.GetValueOrDefault()));
                            result.AddRange(ByteConverter.UInt24ToArray(Soundsamples[i].DecoderDataXP5_1Length.GetValueOrDefault()));

                            List<byte> data = new List<byte>();

                            switch (MacroType)
                            {
                                // The final entry is a flags-0 transition with no conditions or
                                // actions, an unconditional jump to the next sub-record, or from
                                // the last sub-record back to the first. At position 2000 with
                                // subStateLength 30 and three samples, the jumps go to 2030, 2060
                                // and 2000.
                                case eMacroType.auto_loop:
                                    for (int j = 0; j < pTransitions.Length; j++)
                                        data.AddRange(pTransitions[j].DecoderData);

                                    data.Add(0);
                                    if (i == (Soundsamples.Length - 1))
                                        data.AddRange(ByteConverter.UInt24ToArray(DecoderDataPosition.GetValueOrDefault()));
                                    else
                                        data.AddRange(ByteConverter.UInt24ToArray((uint)(DecoderDataPosition.GetValueOrDefault() + ((i + 1) * subStateLength))));

                                    data.Add(0xFF);
                                    break;
                                // Every sample sub-record ends with a jump to the return record at
                                // nextStatePosition.
                                case eMacroType.random_loop:

                                    for (int j = 0; j < pTransitions.Length; j++)
                                        if (pTransitions[j].IsImmediate)
                                            data.AddRange(pTransitions[j].DecoderData);

                                    data.Add(0);
                                    data.AddRange(ByteConverter.UInt24ToArray(nextStatePosition));

                                    data.Add(0xFF);
                                    break;
                                // Only the last sub-record carries all transitions and has no
                                // jump; earlier ones carry only the immediate transitions and jump
                                // to the next sub-record.
                                case eMacroType.auto_sequence:
                                    if (i == (Soundsamples.Length - 1))
                                    {
                                        for (int j = 0; j < pTransitions.Length; j++)
                                            data.AddRange(pTransitions[j].DecoderData);
                                    }
                                    else
                                    {
                                        for (int j = 0; j < pTransitions.Length; j++)
                                            if (pTransitions[j].IsImmediate)
                                                data.AddRange(pTransitions[j].DecoderData);

                                        data.Add(0);
                                        data.AddRange(ByteConverter.UInt24ToArray((uint)(DecoderDataPosition.GetValueOrDefault() + ((i + 1) * subStateLength))));

                                        data.Add(0xFF);
                                    }
                                    break;
                                case eMacroType.trigger_loop:
                                case eMacroType.trigger_sequence:
                                    // In the last sub-record every transition becomes one entry.
                                    // The entry holds the immediate flag forced on, the target
                                    // position when there is a target, and the condition Trigger
                                    // BitIsSet 1. Then come the transition's own conditions
                                    // without glue bytes, the action Trigger And 0xFE, which keeps
                                    // every bit but bit 0, the transition's own actions, and 0xFF.
                                    // The register, comparer and operation bytes map through
                                    // eRegister, eComparer and eOperation.
                                    if (i == (Soundsamples.Length - 1))
                                    {
                                        for (int j = 0; j < pTransitions.Length; j++)
                                        {
                                            data.Add(1);
                                            if (pTransitions[j].Target != null)
                                                data.AddRange(ByteConverter.UInt24ToArray(pTransitions[j].TargetState.DecoderDataPosition.GetValueOrDefault()));
                                            data.AddRange(new byte[] { 0xFC, 0x0B, 0x06, 0x01 });
                                            if (pTransitions[j].Conditions.Count > 0)
                                                for (int k = 0; k < pTransitions[j].Conditions.Count; k++)
                                                    data.AddRange(pTransitions[j].Conditions[k].DecoderData);
                                            data.AddRange(new byte[] { 0xFA, 0x0B, 0x04, 0xFE });

                                            if (pTransitions[j].Actions.Count > 0)
                                                for (int k = 0; k < pTransitions[j].Actions.Count; k++)
                                                    data.AddRange(pTransitions[j].Actions[k].DecoderData);

                                            data.Add(255);
                                        }
                                        // trigger_loop adds entries back to the first sub-record
                                        // with the same trigger condition and action;
                                        // trigger_sequence adds none and ends on the state's own
                                        // transitions.
                                        if (MacroType == eMacroType.trigger_loop)
                                        {

                                            if (MacroIndexes.Length == 0)
                                            { //trigger_loop to state0
                                                data.Add(1);
                                                data.AddRange(ByteConverter.UInt24ToArray(DecoderDataPosition.GetValueOrDefault()));
                                                data.AddRange(new byte[] { 0xFC, 0x0B, 0x06, 0x01, 0xFA, 0x0B, 0x04, 0xFE, 0xFF });
                                            }
                                            else //custom trigger_loop with TriggerCounter
                                            {
                                                foreach (int i2 in MacroIndexes)
                                                {
                                                    data.Add(1);
                                                    data.AddRange(ByteConverter.UInt24ToArray(DecoderDataPosition.GetValueOrDefault()));
                                                    // The bytes 0x60 0x00 n-1 add the condition
                                                    // TriggerCylinderIndex Equal n-1 with no 0xFD before
                                                    // it; Transition.DecoderData writes 0xFD only for Or
                                                    // glue.
                                                    data.AddRange(new byte[] { 0xFC, 0x0B, 0x06, 0x01, 0x60, 0x00, (byte)(i2 - 1), 0xFA, 0x0B, 0x04, 0xFE, 0xFF });
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Non-final sub-records jump to the next sub-record under
                                        // the same trigger condition and action, once, or once per
                                        // MacroIndexes entry.
                                        if (MacroIndexes.Length == 0)
                                        {
                                            data.Add(1);
                                            data.AddRange(ByteConverter.UInt24ToArray((uint)(DecoderDataPosition.GetValueOrDefault() + ((i + 1) * subStateLength))));
                                            data.AddRange(new byte[] { 0xFC, 0x0B, 0x06, 0x01, 0xFA, 0x0B, 0x04, 0xFE, 0xFF });
                                        }
                                        else
                                        {
                                            foreach (int i2 in MacroIndexes)
                                            {
                                                data.Add(1);
                                                data.AddRange(ByteConverter.UInt24ToArray((uint)(DecoderDataPosition.GetValueOrDefault() + ((i + 1) * subStateLength))));
                                                data.AddRange(new byte[] { 0xFC, 0x0B, 0x06, 0x01, 0x60, 0x00, (byte)(i2 - 1), 0xFA, 0x0B, 0x04, 0xFE, 0xFF });
                                            }
                                        }
                                    }

                                    break;
                            }


                            // Count byte, cast to byte as in the single-record case.
                            result.AddRange(ByteConverter.ByteToArray((byte)data.Count));
                            result.AddRange(data);
                        }
                    }
                    return result.ToArray();
                }
            }


            /// <summary>
            /// Null until DecoderDataPositionSet runs, and null again after
            /// DecoderDataPositionClear.
            /// </summary>
            public uint? DecoderDataPosition { get => decoderDataPosition; }

            /// <summary>
            /// Recomputes the whole encoding to measure it; the length does not depend on any
            /// position value.
            /// </summary>
            public uint? DecoderDataLength { get => (uint)DecoderData.Length; }

            private uint? decoderDataPosition = null;
            public void DecoderDataPositionClear()
            {
                decoderDataPosition = null;
            }

            /// <summary>
            /// The position is stored before the length is measured, because the random_loop
            /// encoding casts arithmetic on DecoderDataPosition to uint and would throw on a null
            /// position. Returns the advanced offset, which is also written back through
            /// newPosition.
            /// </summary>
            public uint DecoderDataPositionSet(ref uint newPosition)
            {
                decoderDataPosition = newPosition;
                newPosition = newPosition + (uint)DecoderDataLength;
                return newPosition;
            }

            public void Play(CancellationToken cancellationToken)
            {

            }

            public void PlayerInitialize()
            {

            }

            public void PlayerDispose()
            {

            }

            /// <summary>
            /// True when every transition passes; a state with no transitions passes.
            /// </summary>
            public bool CheckSoundslotCanReplace()
            {
                for (int i = 0; i < Transitions.Count; i++)
                    if (!Transitions[i].CheckSoundslotCanReplace()) return false;

                return true;
            }

            /// <summary>
            /// MacroType is saved by name, and a null Auxiliaries array is saved as an empty list.
            /// </summary>
            public LocomotiveProgrammingFile.SoundslotStage ToLocomotiveProgrammingFileSoundslotState(LocomotiveProgrammingFile.Soundslot soundslot)
            {
                LocomotiveProgrammingFile.SoundslotStage result = new LocomotiveProgrammingFile.SoundslotStage();
                result.Id = Id;
                result.Name = Name;
                result.IsAbort = IsAbort;
                result.IsAutoRepeat = IsAutoRepeat;
                result.IsDriveLock = IsDriveLock;
                result.IsDriveHold = IsDriveHold;
                result.IsDriveStop = IsDriveStop;
                result.IsPitchable = IsPitchable;
                result.IsNoGate = IsNoGate;
                result.MacroType = MacroType.ToString();
                result.MacroIndexes = MacroIndexes;
                result.AuxiliaryDimStep = AuxiliaryDimStep;
                result.IsAuxiliaryDimRandom = IsAuxiliaryDimRandom;
                result.Auxiliaries = new List<eConnectorName>();
                if (Auxiliaries != null)
                    result.Auxiliaries.AddRange(Auxiliaries);
                result.SoundsampleIds = soundsampleIds;

                foreach (Transition t in Transitions)
                    result.Transitions.Add(t.ToLocomotiveProgrammingFileSoundslotTransition(soundslot));

                return result;
            }

            /// <summary>
            /// Sample ids are written straight into the field, so loading a state leaves sample
            /// UsedCounters untouched.
            /// </summary>
            public static State FromLocomotiveProgrammingFileSoundslotState(LocomotiveProgrammingFile.SoundslotStage soundslotState, DrateViaDecoderXP5_1Soundslot soundslot)
            {
                State result = new State(soundslot);
                result.Id = soundslotState.Id;
                result.Name = soundslotState.Name;
                result.IsAbort = soundslotState.IsAbort;
                result.IsAutoRepeat = soundslotState.IsAutoRepeat;
                result.IsDriveLock = soundslotState.IsDriveLock;
                result.IsDriveHold = soundslotState.IsDriveHold;
                result.IsDriveStop = soundslotState.IsDriveStop;
                result.IsPitchable = soundslotState.IsPitchable;
                result.IsNoGate = soundslotState.IsNoGate;
                result.AuxiliaryDimStep = soundslotState.AuxiliaryDimStep;
                result.IsAuxiliaryDimRandom = soundslotState.IsAuxiliaryDimRandom;
                result.Auxiliaries = soundslotState.Auxiliaries.ToArray();
                // Names are matched case-insensitively; an unknown name leaves the enum default,
                // auto_loop.
                switch (soundslotState.MacroType.ToLower())
                {
                    case "auto_loop":
                        result.MacroType = eMacroType.auto_loop;
                        break;
                    case "auto_sequence":
                        result.MacroType = eMacroType.auto_sequence;
                        break;
                    case "random_loop":
                        result.MacroType = eMacroType.random_loop;
                        break;
                    case "trigger_loop":
                        result.MacroType = eMacroType.trigger_loop;
                        break;
                    case "trigger_sequence":
                        result.MacroType = eMacroType.trigger_sequence;
                        break;
                }
                result.MacroIndexes = soundslotState.MacroIndexes;
                // A single SoundsampleId takes precedence over the SoundsampleIds array; with
                // neither, the state has no samples.
                if (!soundslotState.SoundsampleId.HasValue && soundslotState.SoundsampleIds == null)
                {
                    result.soundsampleIds = new int[0];
                }
                else
                if (soundslotState.SoundsampleId.HasValue)
                {
                    result.soundsampleIds = new int[] { (int)soundslotState.SoundsampleId };
                }
                else
                {
                    result.soundsampleIds = soundslotState.SoundsampleIds;
                }
                foreach (LocomotiveProgrammingFile.SoundslotTransition st in soundslotState.Transitions)
                    result.Transitions.Add(Transition.FromLocomotiveProgrammingFileSoundslotTransition(st, soundslot));

                return result;
            }

            /// <summary>
            /// Builds a state from a template entry. When sampleIdTranslation is given, every
            /// template sample id is mapped through it, and an id that is not in it throws
            /// KeyNotFoundException. UsedCounters are not touched.
            /// </summary>
            public static State FromSolderaProductDatabaseState(Soundtemplate.SoundslotStage state, DrateViaDecoderXP5_1Soundslot soundslot, Dictionary<int, uint> sampleIdTranslation = null)
            {
                State result = new State(soundslot);

                result.Id = (ushort)state.Id;
                result.Name = state.Name;
                result.IsPitchable = state.IsPitchable;
                result.IsDriveLock = state.IsDriveLock;
                result.IsDriveHold = state.IsDriveHold;
                result.IsDriveStop = state.IsDriveStop;
                result.IsAutoRepeat = state.IsAutoRepeat;
                result.IsAbort = state.IsAbort;
                result.IsNoGate = state.IsNoGate;
                result.AuxiliaryDimStep = state.AuxiliaryDimStep;
                result.IsAuxiliaryDimRandom = state.IsAuxiliaryDimRandom;
                result.Auxiliaries = state.Auxiliaries;

                // A null, empty or unknown macro type keeps auto_loop.
                if (!string.IsNullOrEmpty(state.MacroType))
                    switch (state.MacroType.ToLower())
                    {
                        case "auto_loop":
                            result.MacroType = eMacroType.auto_loop;
                            break;
                        case "auto_sequence":
                            result.MacroType = eMacroType.auto_sequence;
                            break;
                        case "random_loop":
                            result.MacroType = eMacroType.random_loop;
                            break;
                        case "trigger_loop":
                            result.MacroType = eMacroType.trigger_loop;
                            break;
                        case "trigger_sequence":
                            result.MacroType = eMacroType.trigger_sequence;
                            break;
                    }

                if (state.SoundsampleId != null)
                {
                    if (sampleIdTranslation == null)
                        result.soundsampleIds = new int[] { state.SoundsampleId.Value };
                    else
                        result.soundsampleIds = new int[] { (int)sampleIdTranslation[(int)state.SoundsampleId] };
                }

                // Applied after the single id, so when a template has both, SoundsampleIds wins,
                // the reverse of the file loader. With neither, the initial empty array stays.
                if (state.SoundsampleIds != null)
                {
                    if (sampleIdTranslation == null)
                        result.soundsampleIds = state.SoundsampleIds;
                    else
                    {
                        List<int> sampleIds = new List<int>();
                        for (int i = 0; i < state.SoundsampleIds.Length; i++)
                            sampleIds.Add((int)sampleIdTranslation[state.SoundsampleIds[i]]);
                        result.soundsampleIds = sampleIds.ToArray();
                    }
                }

                foreach (Soundtemplate.SoundslotTransition st in state.Transitions)
                    result.Transitions.Add(Transition.FromSolderaProductDatabaseTransition(st, soundslot));

                return result;
            }
        }
        /// <summary>
        /// The members that the simulation loop in StartSimulation needs from whatever it walks.
        /// </summary>
        public interface IPlayAble
        {
            ObservableCollection<Transition> Transitions
            { get; }

            bool HasSound { get; }
            void Play(CancellationToken cancellationToken);
            void PlayerInitialize();
            void PlayerDispose();
        }

        /// <summary>
        /// A prioritised edge between states: a lower Priority is tried and encoded first, all of
        /// its conditions must hold, and its actions are encoded after them.
        /// </summary>
        public class Transition : INotifyPropertyChanged, IComparable
        {
            private ObservableCollection<Action> actions;
            private ObservableCollection<Condition> conditions;

            /// <summary>
            /// The loaders use this constructor, so SourceState stays null. For such transitions
            /// PriorityUp and PriorityDown cannot swap with a sibling, and Delete only raises
            /// Deleted.
            /// </summary>
            public Transition(DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Soundslot = soundslot;
                actions = new ObservableCollection<Action>();
                actions.CollectionChanged += (sender, e) => OnPropertyChanged(nameof(Actions));
                conditions = new ObservableCollection<Condition>();
                conditions.CollectionChanged += (sender, e) => OnPropertyChanged(nameof(Conditions));
            }

            /// <summary>
            /// Priority is set one past the source's current count, which places the transition
            /// last, but the transition is not added to sourceState.Transitions here. TargetState
            /// is looked up by Id, so targetState must already be in the soundslot's States or the
            /// Deleted subscription throws NullReferenceException.
            /// </summary>
            public Transition(ref State sourceState, ref State targetState) : this(targetState.Soundslot)
            {
                SourceState = sourceState;
                TargetStateId = targetState.Id;
                Priority = ((ushort)(sourceState.Transitions.Count + 1));
                TargetState.Deleted += (sender, e) => Delete();
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            public event EventHandler<System.EventArgs> Deleted;
            protected void OnDeleted()
            {
                Deleted?.Invoke(this, new System.EventArgs());
            }

            public DrateViaDecoderXP5_1Soundslot Soundslot
            {
                get;
                private set;
            }

            public State SourceState { get; private set; }

            /// <summary>
            /// Cannot be read from outside. A value of 0 means no target and leaves the target
            /// position out of DecoderData.
            /// </summary>
            public ushort TargetStateId { private get; set; }
            /// <summary>
            /// Resolved by Id on every access, so it follows whichever state currently has that Id,
            /// and it is null when no state has it.
            /// </summary>
            public State TargetState
            {
                get => Soundslot.GetStateById(TargetStateId);
            }

            /// <summary>
            /// Starts at 1 in practice: new transitions get count + 1, and PriorityUp stops at 1.
            /// </summary>
            public ushort Priority { get; set; }

            /// <summary>
            /// Swaps with the sibling one step earlier; with priorities 1, 2 and 3, moving up the
            /// third gives it 2 and the old second 3. At 1, or when no sibling has Priority - 1,
            /// nothing changes. Only this transition raises PropertyChanged, because the sibling's
            /// Priority is an auto-property.
            /// </summary>
            public ushort PriorityUp()
            {
                if (Priority > 1)
                {
                    if (SourceState != null)
                        foreach (Transition t in SourceState.Transitions)
                            if (t.Priority == Priority - 1)
                            {
                                t.Priority++;
                                Priority--;
                                break;
                            }

                    OnPropertyChanged(nameof(Priority));
                }

                return Priority;
            }

            /// <summary>
            /// Swaps with the sibling at Priority + 1 if there is one; the last transition finds
            /// none and stays where it is. PropertyChanged is raised either way.
            /// </summary>
            public ushort PriorityDown()
            {
                if (SourceState != null)
                {

                    foreach (Transition t in SourceState.Transitions)
                        if (t.Priority == Priority + 1)
                        {
                            t.Priority--;
                            Priority++;
                            break;
                        }
                }

                OnPropertyChanged(nameof(Priority));

                return Priority;
            }

            /// <summary>
            /// Orders by Priority. Any object that is not a Transition, including null, sorts
            /// before this one because 1 is returned.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (obj is Transition other)
                    return Priority.CompareTo(other.Priority);

                return 1;
            }

            public ObservableCollection<Action> Actions
            {
                get => actions;
                set
                {
                    actions = value;
                    actions.CollectionChanged += (sender, e) => OnPropertyChanged(nameof(Actions));
                    OnPropertyChanged(nameof(Actions));
                }
            }

            public ObservableCollection<Condition> Conditions
            {
                get => conditions;
                set
                {
                    conditions = value;
                    conditions.CollectionChanged += (sender, e) => OnPropertyChanged(nameof(Conditions));
                    OnPropertyChanged(nameof(Conditions));
                }
            }

            /// <summary>
            /// Glue is not read here, so every condition must hold. An empty list counts as true,
            /// which makes a transition without conditions fire at once in the simulation.
            /// </summary>
            public bool IsConditionsTrue
            {
                get
                {
                    for (int i = 0; i < Conditions.Count; i++)
                        if (!Conditions[i].IsTrue) return false;

                    return true;
                }
            }

            public IPlayAble Target
            {
                get
                {
                    if (TargetState != null) return TargetState;

                    return null;
                }
            }

            /// <summary>
            /// Bit 0 of a transition's flags byte; the multi-sample macros also use it to decide
            /// which transitions go into each sample sub-record.
            /// </summary>
            bool isImmediate = false;
            public bool IsImmediate
            {
                get => isImmediate;
                set
                {
                    isImmediate = value;
                    OnPropertyChanged("IsImmediate");
                }
            }

            /// <summary>
            /// Layout: flags, then the target's 24-bit position when TargetStateId is not 0, then
            /// 0xFC and the conditions, then 0xFA and the actions, then 0xFF. An immediate
            /// transition to a state at 500 with the single condition Speed Equal 0 and no actions
            /// gives 01, three position bytes, FC, 02 00 00 and FF: 9 bytes.
            /// </summary>
            public byte[] DecoderData
            {
                get
                {
                    List<byte> result = new List<byte>();
                    byte flags = 0;

                    if (IsImmediate) flags |= 0b00000001;

                    result.Add(flags);
                    if (TargetStateId > 0)
                        result.AddRange(ByteConverter.UInt24ToArray(TargetState.DecoderDataPosition.GetValueOrDefault()));

                    if (Conditions.Count > 0)
                    {
                        result.Add(0xFC);

                        for (int i = 0; i < Conditions.Count; i++)
                        {
                            // The first condition's glue is never written; later conditions get
                            // 0xFD before them only for Or, so And is the unmarked join.
                            if ((i > 0) && (Conditions[i].Glue == eConditionGlue.Or)) result.Add(0xFD);

                            result.AddRange(Conditions[i].DecoderData);
                        }
                    }

                    if (Actions.Count > 0)
                    {
                        result.Add(0xFA);
                        foreach (Action a in Actions)
                            result.AddRange(a.DecoderData);
                    }

                    result.Add(0xFF);

                    return result.ToArray();
                }
            }

            /// <summary>
            /// Closes the priority gap before removing itself: deleting 2 of 1, 2, 3, 4 moves 3 and
            /// 4 to 2 and 3. Deleting the last one needs no renumbering. Deleted fires in every
            /// case, even when there is no SourceState to remove from.
            /// </summary>
            public void Delete()
            {
                if (SourceState != null)
                {
                    if (Priority < SourceState.Transitions.Count)
                    {
                        foreach (Transition t in SourceState.Transitions)
                            if ((t != this) && (t.Priority > 0) && (t.Priority >= Priority))
                            {
                                t.Priority--;
                            }
                    }

                    SourceState.Transitions.Remove(this);
                }

                OnDeleted();
            }

            /// <summary>
            /// Fails on the first action or condition that uses a register outside the replaceable
            /// set.
            /// </summary>
            public bool CheckSoundslotCanReplace()
            {
                for (int i = 0; i < Actions.Count; i++)
                    if (!Actions[i].CheckSoundslotCanReplace()) return false;

                for (int i = 0; i < Conditions.Count; i++)
                    if (!Conditions[i].CheckSoundslotCanReplace()) return false;

                return true;
            }

            /// <summary>
            /// Priority and target id are stored as numbers; conditions and actions use their text
            /// forms.
            /// </summary>
            public LocomotiveProgrammingFile.SoundslotTransition ToLocomotiveProgrammingFileSoundslotTransition(LocomotiveProgrammingFile.Soundslot soundslot)
            {
                LocomotiveProgrammingFile.SoundslotTransition result = new LocomotiveProgrammingFile.SoundslotTransition();
                result.IsImmediate = IsImmediate;
                result.TargetStageId = TargetStateId;
                result.Priority = Priority;

                foreach (Condition c in Conditions)
                    result.Conditions.Add(c.ToLocomotiveProgrammingFileSoundslotCondition(soundslot));
                foreach (Action a in Actions)
                    result.Actions.Add(a.ToLocomotiveProgrammingFileSoundslotAction(soundslot));

                return result;
            }

            public static Transition FromLocomotiveProgrammingFileSoundslotTransition(LocomotiveProgrammingFile.SoundslotTransition soundslotTransition, DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Transition result = new Transition(soundslot);
                result.IsImmediate = soundslotTransition.IsImmediate;
                result.TargetStateId = soundslotTransition.TargetStageId;
                result.Priority = soundslotTransition.Priority;

                foreach (LocomotiveProgrammingFile.SoundslotCondition c in soundslotTransition.Conditions)
                    result.Conditions.Add(Condition.FromLocomotiveProgrammingFileSoundslotCondition(c, soundslot));
                foreach (LocomotiveProgrammingFile.SoundslotAction a in soundslotTransition.Actions)
                    result.Actions.Add(Action.FromLocomotiveProgrammingFileSoundslotAction(a, soundslot));

                return result;
            }

            public static Transition FromSolderaProductDatabaseTransition(Soundtemplate.SoundslotTransition soundslotTransition, DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Transition result = new Transition(soundslot);
                result.IsImmediate = soundslotTransition.IsImmediate;
                // Substring(6) skips "state" and one separator character, so only the text after
                // them is parsed; text that is not a number throws FormatException. Any other
                // destination leaves TargetStateId at 0, which means no target.
                if (soundslotTransition.Destination.StartsWith("state"))
                    result.TargetStateId = ushort.Parse(soundslotTransition.Destination.Substring(6));
                result.Priority = soundslotTransition.Priority;

                // Templates may leave out conditions or actions, so null lists are skipped.
                if (soundslotTransition.Conditions != null)
                {
                    foreach (Soundtemplate.SoundslotCondition c in soundslotTransition.Conditions)
                        result.Conditions.Add(Condition.FromSolderaProductDatabaseCondition(c, soundslot));
                }

                if (soundslotTransition.Actions != null)
                {
                    foreach (Soundtemplate.SoundslotAction a in soundslotTransition.Actions)
                        result.Actions.Add(Action.FromSolderaProductDatabaseAction(a, soundslot));
                }

                return result;
            }
        }


        /// <summary>
        /// Only Or affects the encoding, as the 0xFD separator in Transition.DecoderData; these
        /// numeric values are not written.
        /// </summary>
        public enum eConditionGlue : byte
        {
            And = 0x00, Or = 0x01
        }

        /// <summary>
        /// Sorts by ascending Priority, the same order the simulation and the encoders get through
        /// OrderBy.
        /// </summary>
        public class TransitionPriorityComparer : IComparer<Transition>
        {
            public int Compare(Transition x, Transition y)
            {
                return x.Priority.CompareTo(y.Priority);
            }
        }

        /// <summary>
        /// One comparison: Register on the left, and on the right a register, a constant or a
        /// variable, chosen by ValueType.
        /// </summary>
        public class Condition
        {
            public DrateViaDecoderXP5_1Soundslot Soundslot
            {
                get;
                private set;
            }

            public Condition(DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Soundslot = soundslot;
            }


            public eConditionGlue Glue
            {
                get; set;
            }

            public eRegister Register
            {
                get; set;
            }

            public eComparer Comparer
            {
                get; set;
            }

            public eComparerValueType ValueType
            {
                get; set;
            }

            public eRegister ValueRegister
            {
                get; set;
            }

            public byte ValueConst
            {
                get; set;
            }

            public Variable ValueVariable
            {
                get; set;
            }
            /// <summary>
            /// Evaluates with live register values. The right side is cast to byte while the left
            /// side stays int, so with Acceleration at -4 the left side compares as -4 but the same
            /// register on the right becomes 252. An undefined comparer gives false.
            /// </summary>
            public bool IsTrue
            {
                get
                {
                    byte value = 0;
                    switch (ValueType)
                    {
                        case eComparerValueType.Register:
                            value = (byte)Soundslot.GetRegisterValue(ValueRegister);
                            break;
                        case eComparerValueType.Constant:
                            value = ValueConst;
                            break;
                        case eComparerValueType.Variable:
                            value = ValueVariable.Value;
                            break;
                    }

                    switch (Comparer)
                    {
                        case eComparer.Equal:
                            return Soundslot.GetRegisterValue(Register) == value;
                        case eComparer.NotEqual:
                            return Soundslot.GetRegisterValue(Register) != value;
                        case eComparer.LowerThen:
                            return Soundslot.GetRegisterValue(Register) < value;
                        case eComparer.LowerThenOrEqual:
                            return Soundslot.GetRegisterValue(Register) <= value;
                        case eComparer.GreaterThen:
                            return Soundslot.GetRegisterValue(Register) > value;
                        case eComparer.GreaterThenOrEqual:
                            return Soundslot.GetRegisterValue(Register) >= value;
                        case eComparer.BitIsSet:
                            return (Soundslot.GetRegisterValue(Register) & value) > 0;
                        case eComparer.BitIsNotSet:
                            return (Soundslot.GetRegisterValue(Register) & value) == 0;
                        default:
                            return false;
                    }
                }
            }

            /// <summary>
            /// Three bytes: register, comparer, value. A register on the right sets the comparer's
            /// high bit, so Speed GreaterThen RequestedSpeed becomes 02 84 03. A variable is
            /// written as its current Value without the flag, a snapshot taken when the bytes are
            /// built.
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
                            result.Add((byte)((byte)Comparer | 0x80));
                            result.Add((byte)(ValueRegister));
                            break;
                        case eComparerValueType.Constant:
                            result.Add((byte)Comparer);
                            result.Add(ValueConst);
                            break;
                        case eComparerValueType.Variable:
                            result.Add((byte)Comparer);
                            result.Add(ValueVariable.Value);
                            break;
                    }

                    return result.ToArray();
                }
            }

            /// <summary>
            /// The replaceable registers are Function, User1 to User4, Timer1 and Timer2; Action
            /// accepts the same list except Function.
            /// </summary>
            public bool CheckSoundslotCanReplace()
            {
                return
                    Register == eRegister.Function ||
                    Register == eRegister.User1 ||
                    Register == eRegister.User2 ||
                    Register == eRegister.User3 ||
                    Register == eRegister.User4 ||
                    Register == eRegister.Timer1 ||
                    Register == eRegister.Timer2;
            }

            /// <summary>
            /// The right side becomes "variable:&lt;id&gt;" or "constant:&lt;value&gt;", the
            /// prefixes the loaders parse back.
            /// </summary>
            public LocomotiveProgrammingFile.SoundslotCondition ToLocomotiveProgrammingFileSoundslotCondition(LocomotiveProgrammingFile.Soundslot soundslot)
            {
                LocomotiveProgrammingFile.SoundslotCondition result = new LocomotiveProgrammingFile.SoundslotCondition();
                result.Glue = Soundtemplate.ConditionGlueXP5_12String(Glue);
                result.LeftSide = Soundtemplate.RegisterXP5_12String(Register);
                result.Comparer = Soundtemplate.ComparerXP5_12String(Comparer);
                switch (ValueType)
                {
                    case eComparerValueType.Register:
                        result.RightSide = Soundtemplate.RegisterXP5_12String(ValueRegister);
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
            /// Parses the right side by prefix. Substring(9) skips "constant" and one separator, as
            /// in "constant:5", and byte.Parse throws for text that is not a number or for values
            /// above 255. A register right side is passed whole to String2RegisterXP5_1. A variable
            /// reference must match an already loaded variable exactly, or ValueVariable stays
            /// null. Any other prefix leaves ValueType at Register with register 0.
            /// </summary>
            public static Condition FromLocomotiveProgrammingFileSoundslotCondition(LocomotiveProgrammingFile.SoundslotCondition soundslotCondition, DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Condition result = new Condition(soundslot);
                result.Glue = Soundtemplate.String2ConditionGlueXP5_1(soundslotCondition.Glue);
                result.Register = Soundtemplate.String2RegisterXP5_1(soundslotCondition.LeftSide);
                result.Comparer = Soundtemplate.String2ComparerXP5_1(soundslotCondition.Comparer);

                if (soundslotCondition.RightSide.StartsWith("constant"))
                {
                    result.ValueType = eComparerValueType.Constant;
                    result.ValueConst = byte.Parse(soundslotCondition.RightSide.Substring(9));
                }
                else
                if ((soundslotCondition.RightSide.StartsWith("register")))
                {
                    result.ValueType = eComparerValueType.Register;
                    result.ValueRegister = Soundtemplate.String2RegisterXP5_1(soundslotCondition.RightSide);
                }
                else
                if ((soundslotCondition.RightSide.StartsWith("variable")))
                {
                    result.ValueType = eComparerValueType.Variable;

                    foreach (Variable v in soundslot.Variables)
                        if (soundslotCondition.RightSide.Equals(string.Format("{0}:{1}", "variable", v.Id)))
                        {
                            result.ValueVariable = v;
                            break;
                        }
                }

                return result;
            }

            /// <summary>
            /// Same parsing rules as the file loader, applied to template conditions.
            /// </summary>
            internal static Condition FromSolderaProductDatabaseCondition(Soundtemplate.SoundslotCondition condition, DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Condition result = new Condition(soundslot);
                result.Glue = Soundtemplate.String2ConditionGlueXP5_1(condition.Glue);
                result.Register = Soundtemplate.String2RegisterXP5_1(condition.LeftSide);
                result.Comparer = Soundtemplate.String2ComparerXP5_1(condition.Comparer);

                if (condition.RightSide.StartsWith("constant"))
                {
                    result.ValueType = eComparerValueType.Constant;
                    result.ValueConst = byte.Parse(condition.RightSide.Substring(9));
                }
                else
                if ((condition.RightSide.StartsWith("register")))
                {
                    result.ValueType = eComparerValueType.Register;
                    result.ValueRegister = Soundtemplate.String2RegisterXP5_1(condition.RightSide);
                }
                else
                if ((condition.RightSide.StartsWith("variable")))
                {
                    result.ValueType = eComparerValueType.Variable;

                    foreach (Variable v in soundslot.Variables)
                        if (condition.RightSide.Equals(string.Format("{0}:{1}", "variable", v.Id)))
                        {
                            result.ValueVariable = v;
                            break;
                        }
                }
                return result;
            }
        }

        /// <summary>
        /// One register update, which Execute applies in simulation and DecoderData encodes like a
        /// condition, with an operation in place of the comparer.
        /// </summary>
        public class Action
        {
            public DrateViaDecoderXP5_1Soundslot Soundslot
            {
                get;
                private set;
            }

            public Action(DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Soundslot = soundslot;
            }

            public eRegister Register
            {
                get; set;
            }

            public eOperation Operation
            {
                get; set;
            }

            public eComparerValueType ValueType
            {
                get; set;
            }

            public eRegister ValueRegister
            {
                get; set;
            }

            public byte ValueConst
            {
                get; set;
            }

            public Variable ValueVariable
            {
                get; set;
            }

            /// <summary>
            /// Set, Add and Sub go through SetRegisterValue, so only User and Share registers
            /// actually change. The byte cast wraps, so 250 + 10 stores 4 and 3 - 5 stores 254. Or,
            /// And and the function operations do nothing here.
            /// </summary>
            public void Execute()
            {
                int result = 0;
                switch (ValueType)
                {
                    case eComparerValueType.Register:
                        result = Soundslot.GetRegisterValue(ValueRegister);
                        break;
                    case eComparerValueType.Constant:
                        result = ValueConst;
                        break;
                    case eComparerValueType.Variable:
                        result = ValueVariable.Value;
                        break;
                }

                switch (Operation)
                {
                    case eOperation.Set:
                        Soundslot.SetRegisterValue(Register, (byte)result);
                        break;
                    case eOperation.Add:
                        Soundslot.SetRegisterValue(Register, (byte)(Soundslot.GetRegisterValue(Register) + result));
                        break;
                    case eOperation.Sub:
                        Soundslot.SetRegisterValue(Register, (byte)(Soundslot.GetRegisterValue(Register) - result));
                        break;
                }
            }

            /// <summary>
            /// Register, operation, value; a register on the right sets the operation's high bit,
            /// as in Condition.DecoderData. The three bytes match the size of the 0xFF padding in
            /// DecoderDataSlot.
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
                            result.Add((byte)((byte)Operation | 0x80));
                            result.Add((byte)(ValueRegister));
                            break;
                        case eComparerValueType.Constant:
                            result.Add((byte)Operation);
                            result.Add(ValueConst);
                            break;
                        case eComparerValueType.Variable:
                            result.Add((byte)Operation);
                            result.Add(ValueVariable.Value);
                            break;
                    }

                    return result.ToArray();
                }
            }

            public bool CheckSoundslotCanReplace()
            {
                return
                    Register == eRegister.User1 ||
                    Register == eRegister.User2 ||
                    Register == eRegister.User3 ||
                    Register == eRegister.User4 ||
                    Register == eRegister.Timer1 ||
                    Register == eRegister.Timer2;
            }

            public LocomotiveProgrammingFile.SoundslotAction ToLocomotiveProgrammingFileSoundslotAction(LocomotiveProgrammingFile.Soundslot soundslot)
            {
                LocomotiveProgrammingFile.SoundslotAction result = new LocomotiveProgrammingFile.SoundslotAction();
                result.LeftSide = Soundtemplate.RegisterXP5_12String(Register);
                result.Operator = Soundtemplate.OperationXP5_12String(Operation);
                switch (ValueType)
                {
                    case eComparerValueType.Register:
                        result.RightSide = Soundtemplate.RegisterXP5_12String(ValueRegister);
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
            /// Same prefix parsing as the condition loader; the variables must already be loaded
            /// for "variable:&lt;id&gt;" references to resolve.
            /// </summary>
            public static Action FromLocomotiveProgrammingFileSoundslotAction(LocomotiveProgrammingFile.SoundslotAction soundslotAction, DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Action result = new Action(soundslot);
                result.Register = Soundtemplate.String2RegisterXP5_1(soundslotAction.LeftSide);
                result.Operation = Soundtemplate.String2OperationXP5_1(soundslotAction.Operator);
                if (soundslotAction.RightSide.StartsWith("constant"))
                {
                    result.ValueType = eComparerValueType.Constant;
                    result.ValueConst = byte.Parse(soundslotAction.RightSide.Substring(9));
                }
                else
                if ((soundslotAction.RightSide.StartsWith("register")))
                {
                    result.ValueType = eComparerValueType.Register;
                    result.ValueRegister = Soundtemplate.String2RegisterXP5_1(soundslotAction.RightSide);
                }
                else
                if ((soundslotAction.RightSide.StartsWith("variable")))
                {
                    result.ValueType = eComparerValueType.Variable;

                    foreach (Variable v in soundslot.Variables)
                        if (soundslotAction.RightSide.Equals(string.Format("{0}:{1}", "variable", v.Id)))
                        {
                            result.ValueVariable = v;
                            break;
                        }
                }

                return result;
            }

            /// <summary>
            /// Template counterpart of the file loader, with the same parsing rules.
            /// </summary>
            public static Action FromSolderaProductDatabaseAction(Soundtemplate.SoundslotAction action, DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Action result = new Action(soundslot);
                result.Register = Soundtemplate.String2RegisterXP5_1(action.LeftSide);
                result.Operation = Soundtemplate.String2OperationXP5_1(action.Operator);
                if (action.RightSide.StartsWith("constant"))
                {
                    result.ValueType = eComparerValueType.Constant;
                    result.ValueConst = byte.Parse(action.RightSide.Substring(9));
                }
                else if ((action.RightSide.StartsWith("register")))
                {
                    result.ValueType = eComparerValueType.Register;
                    result.ValueRegister = Soundtemplate.String2RegisterXP5_1(action.RightSide);
                }
                else if ((action.RightSide.StartsWith("variable")))
                {
                    result.ValueType = eComparerValueType.Variable;

                    foreach (Variable v in soundslot.Variables)
                        if (action.RightSide.Equals(string.Format("{0}:{1}", "variable", v.Id)))
                        {
                            result.ValueVariable = v;
                            break;
                        }
                }

                return result;
            }
        }

        /// <summary>
        /// A named byte value that conditions and actions read through ValueVariable; Id and Name
        /// are fixed after construction.
        /// </summary>
        public class Variable : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            public Variable(byte id, string name, byte value = 0)
            {
                Id = id;
                Name = name;
                this.value = value;
            }

            public byte Id
            {
                get; private set;
            }

            public string Name
            {
                get; private set;
            }

            /// <summary>
            /// Public field: writing it directly skips the PropertyChanged raised by the Value
            /// setter.
            /// </summary>
            public byte value;
            public byte Value
            {
                get => value;
                set
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }

            /// <summary>
            /// Returns Name, so lists and pickers show variables by name.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }

            public LocomotiveProgrammingFile.SoundslotVariable ToLocomotiveProgrammingFileSoundslotVariable(LocomotiveProgrammingFile.Soundslot result)
            {
                return new LocomotiveProgrammingFile.SoundslotVariable()
                {
                    Id = Id,
                    Name = Name,
                    Value = Value,
                };
            }

            /// <summary>
            /// The soundslot argument is not used; the variable carries only its id, name and
            /// value.
            /// </summary>
            public static Variable FromLocomotiveProgrammingFileSoundslotVariable(LocomotiveProgrammingFile.SoundslotVariable soundslotVariable, DrateViaDecoderXP5_1Soundslot soundslot)
            {
                return new Variable(soundslotVariable.Id, soundslotVariable.Name, soundslotVariable.Value);
            }

            public static Variable FromSolderaProductDatabaseVariable(Soundtemplate.SoundslotVariable soundslotVariable, DrateViaDecoderXP5_1Soundslot soundslot)
            {
                // The template id is cast to byte.
                return new Variable((byte)soundslotVariable.Id, soundslotVariable.Name, soundslotVariable.Value);
            }
        }


        /// <summary>
        /// These numbers are the register bytes written into condition and action records and into
        /// the fixed macro entries of State.DecoderData, such as 0x0A for Random and 0x60 for
        /// TriggerCylinderIndex, so changing one changes the encoding.
        /// </summary>
        public enum eRegister : byte
        {
            Function = 1,
            Speed = 0x02, RequestedSpeed = 0x03,
            SusiFunction = 0x50,
            Load = 0x04,
            Acceleration = 0x05,
            Reverse = 0x06,
            RandomFunction = 7,
            Random = 0x0A,
            Trigger = 0x0B,
            TriggerCounter = 0x0C,
            SwitchGearTrigger = 0x0D,
            TriggerCylinderIndex = 0x60,
            MappingSoundFlag = 0x70,
            False = 0x0E,
            True = 0x0F,
            Timer1 = 0x10,
            Timer2 = 0x11,
            User1 = 0x20,
            User2 = 0x21,
            User3 = 0x22,
            User4 = 0x23,
            Share1 = 0x30,
            Share2 = 0x31,
            Share3 = 0x32,
            Share4 = 0x33,
            Share5 = 0x34,
            Share6 = 0x35,
            Share7 = 0x36,
            Share8 = 0x37,
            CurveNoiseSpeed = 64,
            BrakeNoiseSpeed = 65,
            AlternativeCV1 = 72,
            AlternativeCV2 = 73,
            AlternativeCV3 = 74,
            AlternativeCV4 = 75,
            AlternativeCV5 = 76,
            AlternativeCV6 = 77,
            AlternativeCV7 = 78,
            AlternativeCV8 = 79,
        }

        /// <summary>
        /// Numbers written as the operation byte of Action.DecoderData, with 0x80 added when the
        /// right side is a register.
        /// </summary>
        public enum eOperation : byte
        {
            Set = 0x00, Add = 0x01, Sub = 0x02, Or = 0x03, And = 0x04, FunctionSet = 0x05, FunctionClear = 0x06, FunctionTrigger = 0x07
        }

        /// <summary>
        /// Numbers written as the comparer byte of Condition.DecoderData, with 0x80 added when the
        /// right side is a register.
        /// </summary>
        public enum eComparer : byte
        {
            Equal = 0x00, NotEqual = 0x01, LowerThen = 0x02, LowerThenOrEqual = 0x03, GreaterThen = 0x04, GreaterThenOrEqual = 0x05, BitIsSet = 0x06, BitIsNotSet = 0x07
        }

        /// <summary>
        /// Chooses how the right side is encoded; the number itself is never written. Register is
        /// the default value, and the loaders leave it for right sides they do not recognise.
        /// </summary>
        public enum eComparerValueType : int
        {
            Register, Constant, Variable
        }


        /// <summary>
        /// Backs the Trigger and TriggerCounter registers in GetRegisterValue; it starts at -1.
        /// </summary>
        int trigger = -1;

        #endregion private classes
    }
}
