/*
 * Exposes a project's watchdog, consumption, function-key event trigger, CV, sound and soundfile
 * settings, using the project file as the store and the current decoder for capabilities. Values
 * read come from File.Behavior with a fixed default when nothing is stored. Setters write the file
 * first and then forward to DecoderInternal if it implements the matching interface. Capability
 * flags, maxima, scaling factors and CV lists come from the decoder alone, with a fallback when
 * the interface is missing. Soundfiles and soundslots are kept in id-keyed dictionaries of the
 * file and handed out as new wrapper objects.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrilaTor.Files;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent, IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings, IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic, IConnectors, IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit, IWatchdog, ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint, IConfigurationVariables, IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {
        #region Watchdog
        /// <summary>
        /// Without an IWatchdog decoder the multiplier falls back to 1 and the offset to 0, the
        /// values that leave a number unchanged under scaling and shifting.
        /// </summary>
        public virtual double WatchdogAuxiliaryCurrentMultiplier => DecoderInternal is IWatchdog decoder ? decoder.WatchdogAuxiliaryCurrentMultiplier : 1;
        public virtual double WatchdogAuxiliaryCurrentOffset => DecoderInternal is IWatchdog decoder ? decoder.WatchdogAuxiliaryCurrentOffset : 0;
        public virtual ConfigurationVariable[]? WatchdogAuxiliaryCurrentCv => DecoderInternal is IWatchdog decoder ? decoder.WatchdogAuxiliaryCurrentCv : null;
        /// <summary>
        /// Resets by assigning 15 to the WatchdogAuxiliaryCurrent property rather than to the
        /// stored field, so the property's own setter logic runs.
        /// </summary>
        public virtual void WatchdogAuxiliaryCurrentFactoryReset() => this.WatchdogAuxiliaryCurrent = 15;
        public virtual bool HasWatchdogEngineCurrent => DecoderInternal is IWatchdog decoder ? decoder.HasWatchdogEngineCurrent : false;
        /// <summary>
        /// The getter's default of 180 equals the value WatchdogEngineCurrentFactoryReset assigns,
        /// so an unset file and a reset file read the same. The setter stores the value even
        /// without an IWatchdog decoder, and unlike the event trigger Enabled setters it raises no
        /// PropertyChanged.
        /// </summary>
        public virtual byte WatchdogEngineCurrent
        {
            get => this.File.Behavior.WatchdogEngine ?? 180;
            set
            {
                this.File.Behavior.WatchdogEngine = value;
                if (DecoderInternal is IWatchdog decoder) decoder.WatchdogEngineCurrent = value;
            }
        }
        /// <summary>
        /// Falls back to 1 when the decoder does not implement IWatchdog.
        /// </summary>
        public virtual uint WatchdogEngineCurrentMaximum => DecoderInternal is IWatchdog decoder ? decoder.WatchdogEngineCurrentMaximum : 1;
        public virtual double WatchdogEngineCurrentMultiplier => DecoderInternal is IWatchdog decoder ? decoder.WatchdogEngineCurrentMultiplier : 1;
        public virtual double WatchdogEngineCurrentOffset => DecoderInternal is IWatchdog decoder ? decoder.WatchdogEngineCurrentOffset : 0;
        public virtual ConfigurationVariable[]? WatchdogEngineCurrentCv => DecoderInternal is IWatchdog decoder ? decoder.WatchdogEngineCurrentCv : null;
        public virtual void WatchdogEngineCurrentFactoryReset() => this.WatchdogEngineCurrent = 180;
        public bool HasConsumption1 => DecoderInternal is PriteDor.Interfaces.Project.Effects.IConsumption1 decoder ? decoder.HasConsumption1 : false;
        public bool HasConsumption1Time => DecoderInternal is PriteDor.Interfaces.Project.Effects.IConsumption1 decoder ? decoder.HasConsumption1Time : false;
        /// <summary>
        /// Stored in File.Behavior with a default of 0; the setter keeps the file and the decoder
        /// in step in that order.
        /// </summary>
        public byte Consumption1Time
        {
            get => this.File.Behavior.Consumption1Time ?? 0;
            set
            {
                this.File.Behavior.Consumption1Time = value;
                if (DecoderInternal is PriteDor.Interfaces.Project.Effects.IConsumption1 decoder) decoder.Consumption1Time = value;
            }
        }
        public ConfigurationVariable[]? Consumption1TimeCv => DecoderInternal is PriteDor.Interfaces.Project.Effects.IConsumption1 decoder ? decoder.Consumption1TimeCv : null;
        /// <summary>
        /// Without an IConsumption1 decoder the maximum falls back to 255, the full byte range of
        /// Consumption1Time.
        /// </summary>
        public uint Consumption1TimeMaximum => DecoderInternal is PriteDor.Interfaces.Project.Effects.IConsumption1 decoder ? decoder.Consumption1TimeMaximum : 255;
        public bool HasConsumption1EmptySpeed => DecoderInternal is PriteDor.Interfaces.Project.Effects.IConsumption1 decoder ? decoder.HasConsumption1EmptySpeed : false;
        /// <summary>
        /// The default of 255 when nothing is stored equals the fallback maximum of
        /// Consumption1EmptySpeedMaximum.
        /// </summary>
        public byte Consumption1EmptySpeed
        {
            get => this.File.Behavior.Consumption1EmptySpeed ?? 255;
            set
            {
                this.File.Behavior.Consumption1EmptySpeed = value;
                if (DecoderInternal is PriteDor.Interfaces.Project.Effects.IConsumption1 decoder) decoder.Consumption1EmptySpeed = value;
            }
        }
        public ConfigurationVariable[]? Consumption1EmptySpeedCv => DecoderInternal is PriteDor.Interfaces.Project.Effects.IConsumption1 decoder ? decoder.Consumption1EmptySpeedCv : null;
        public uint Consumption1EmptySpeedMaximum => DecoderInternal is PriteDor.Interfaces.Project.Effects.IConsumption1 decoder ? decoder.Consumption1EmptySpeedMaximum : 255;
        public bool HasFunctionKeyEventTrigger1 => DecoderInternal is IFunctionKeyEventTrigger1 decoder ? decoder.HasFunctionKeyEventTrigger1 : false;
        public bool CanFunctionKeyEventTrigger1Enabled => DecoderInternal is IFunctionKeyEventTrigger1 decoder ? decoder.CanFunctionKeyEventTrigger1Enabled : false;
        /// <summary>
        /// With nothing stored the getter returns the negation of
        /// CanFunctionKeyEventTrigger1Enabled: a decoder that cannot toggle the trigger reads as
        /// enabled, one that can reads as disabled until a value is set. The setter ignores the
        /// value when toggling is not possible but still raises PropertyChanged, so a bound view
        /// re-reads the getter and shows the unchanged state.
        /// </summary>
        public bool IsFunctionKeyEventTrigger1Enabled
        {
            get => this.File.Behavior.IsFunctionKeyEventTrigger1Enabled ?? !CanFunctionKeyEventTrigger1Enabled;
            set
            {
                if (CanFunctionKeyEventTrigger1Enabled)
                {
                    this.File.Behavior.IsFunctionKeyEventTrigger1Enabled = value;
                    if (DecoderInternal is IFunctionKeyEventTrigger1 decoder) decoder.IsFunctionKeyEventTrigger1Enabled = value;
                }
                OnPropertyChanged("IsFunctionKeyEventTrigger1Enabled");
            }
        }
        public ConfigurationVariable[]? IsFunctionKeyEventTrigger1EnabledCv => DecoderInternal is IFunctionKeyEventTrigger1 decoder ? decoder.IsFunctionKeyEventTrigger1EnabledCv : null;
        /// <summary>
        /// Returns null both when the decoder lacks IFunctionKeyEventTrigger1 and when it
        /// implements it but reports HasFunctionKeyEventTrigger1 as false, so the decoder is never
        /// asked for keys it does not offer.
        /// </summary>
        public IFunctionKey[]? GetFunctionKeyEventTrigger1PossibleFunctionKeys() => DecoderInternal is IFunctionKeyEventTrigger1 decoder && decoder.HasFunctionKeyEventTrigger1 ? decoder.GetFunctionKeyEventTrigger1PossibleFunctionKeys() : null;
        public IFunctionKey? FunctionKeyEventTrigger1FunctionKey
        {
            // Only the key number is stored, so it is resolved back to an IFunctionKey by scanning
            // the keys the decoder currently offers. Example: stored 3 and offered keys 0 to 5
            // give the key with Number 3; after a switch to a decoder offering keys 0 to 2, null
            // is returned although 3 stays stored.
            get
            {
                if (this.File.Behavior.FunctionKeyEventTrigger1FunctionKey is not null)
                {
                    foreach (IFunctionKey functionKey in GetFunctionKeyEventTrigger1PossibleFunctionKeys() ?? System.Array.Empty<IFunctionKey>())
                    {
                        if (functionKey.Number == (this.File.Behavior.FunctionKeyEventTrigger1FunctionKey ?? 255)) return functionKey;
                    }
                }
                return null;
            }
            set
            {
                // Null clears the stored number; otherwise only Number is kept, while the decoder
                // receives the key object itself.
                this.File.Behavior.FunctionKeyEventTrigger1FunctionKey = value is null ? null : value.Number;
                if (DecoderInternal is IFunctionKeyEventTrigger1 decoder) decoder.FunctionKeyEventTrigger1FunctionKey = value;
            }
        }
        public ConfigurationVariable[]? FunctionKeyEventTrigger1FunctionKeyCv => DecoderInternal is IFunctionKeyEventTrigger1 decoder ? decoder.FunctionKeyEventTrigger1FunctionKeyCv : null;
        /// <summary>
        /// Trigger 2 repeats the trigger 1 pattern against its own interface and its own stored
        /// fields.
        /// </summary>
        public bool HasFunctionKeyEventTrigger2 => DecoderInternal is IFunctionKeyEventTrigger2 decoder ? decoder.HasFunctionKeyEventTrigger2 : false;
        public bool CanFunctionKeyEventTrigger2Enabled => DecoderInternal is IFunctionKeyEventTrigger2 decoder ? decoder.CanFunctionKeyEventTrigger2Enabled : false;
        public bool IsFunctionKeyEventTrigger2Enabled
        {
            // Same default rule as trigger 1: with nothing stored, enabled exactly when the
            // decoder cannot toggle it.
            get => this.File.Behavior.IsFunctionKeyEventTrigger2Enabled ?? !CanFunctionKeyEventTrigger2Enabled;
            set
            {
                if (CanFunctionKeyEventTrigger2Enabled)
                {
                    this.File.Behavior.IsFunctionKeyEventTrigger2Enabled = value;
                    if (DecoderInternal is IFunctionKeyEventTrigger2 decoder) decoder.IsFunctionKeyEventTrigger2Enabled = value;
                }
                OnPropertyChanged("IsFunctionKeyEventTrigger2Enabled");
            }
        }
        public ConfigurationVariable[]? IsFunctionKeyEventTrigger2EnabledCv => DecoderInternal is IFunctionKeyEventTrigger2 decoder ? decoder.IsFunctionKeyEventTrigger2EnabledCv : null;
        public IFunctionKey[]? GetFunctionKeyEventTrigger2PossibleFunctionKeys() => DecoderInternal is IFunctionKeyEventTrigger2 decoder && decoder.HasFunctionKeyEventTrigger2 ? decoder.GetFunctionKeyEventTrigger2PossibleFunctionKeys() : null;
        public IFunctionKey? FunctionKeyEventTrigger2FunctionKey
        {
            // Resolves the stored number against the decoder's current trigger 2 keys and returns
            // null when nothing is stored or no offered key matches.
            get
            {
                if (this.File.Behavior.FunctionKeyEventTrigger2FunctionKey is not null)
                {
                    foreach (IFunctionKey functionKey in GetFunctionKeyEventTrigger2PossibleFunctionKeys() ?? System.Array.Empty<IFunctionKey>())
                    {
                        if (functionKey.Number == (this.File.Behavior.FunctionKeyEventTrigger2FunctionKey ?? 255)) return functionKey;
                    }
                }
                return null;
            }
            set
            {
                this.File.Behavior.FunctionKeyEventTrigger2FunctionKey = value is null ? null : value.Number;
                if (DecoderInternal is IFunctionKeyEventTrigger2 decoder) decoder.FunctionKeyEventTrigger2FunctionKey = value;
            }
        }
        public ConfigurationVariable[]? FunctionKeyEventTrigger2FunctionKeyCv => DecoderInternal is IFunctionKeyEventTrigger2 decoder ? decoder.FunctionKeyEventTrigger2FunctionKeyCv : null;
        #endregion

        #region CV
        /// <summary>
        /// Each CV member checks the decoder's matching Has flag before calling it, so a decoder
        /// method runs only when the decoder claims support and callers otherwise get false or
        /// null.
        /// </summary>
        public bool HasConfigurationVariables => DecoderInternal is IConfigurationVariables decoder ? decoder.HasConfigurationVariables : false;
        public BrilaTor.Models.Decoders.ConfigurationVariable? GetConfigurationVariable(byte? page = null, byte? bank = null, ushort? index = null) => DecoderInternal is IConfigurationVariables decoder && decoder.HasConfigurationVariables ? decoder.GetConfigurationVariable(page, bank, index) : null;
        public bool HasSusiConfigurationVariables => DecoderInternal is IConfigurationVariables decoder ? decoder.HasSusiConfigurationVariables : false;
        public ConfigurationVariableSusi? GetSusiConfigurationVariable(byte? bank = null, ushort? index = null) => DecoderInternal is IConfigurationVariables decoder && decoder.HasSusiConfigurationVariables ? decoder.GetSusiConfigurationVariable(bank, index) : null;
        public bool HasExportConfigurationVariables => DecoderInternal is IConfigurationVariables decoder ? decoder.HasExportConfigurationVariables : false;
        public CsvFile? ExportConfigurationVariable() => DecoderInternal is IConfigurationVariables decoder && decoder.HasExportConfigurationVariables ? decoder.ExportConfigurationVariable() : null;
        public bool HasChangedConfigurationVariables => DecoderInternal is IConfigurationVariables decoder ? decoder.HasChangedConfigurationVariables : false;
        /// <summary>
        /// Does nothing unless the decoder reports changed CVs, so calling it without pending
        /// changes is harmless.
        /// </summary>
        public void ResetChangedConfigurationVariablesState()
        {
            if (DecoderInternal is IConfigurationVariables decoder && decoder.HasChangedConfigurationVariables) decoder.ResetChangedConfigurationVariablesState();
        }
        /// <summary>
        /// Null, not an empty array, when the decoder lacks IConfigurationVariables or reports no
        /// changes.
        /// </summary>
        public ConfigurationVariable[]? ChangedConfigurationVariables => DecoderInternal is IConfigurationVariables decoder && decoder.HasChangedConfigurationVariables ? decoder.ChangedConfigurationVariables : null;
        #endregion

        #region Sound
        /// <summary>
        /// Combines the type check and the flag with &amp;&amp;, which gives the same false result
        /// as the ternary form used by the other Has members.
        /// </summary>
        public bool HasSound => DecoderInternal is ISounds decoder && decoder.HasSound;
        public bool HasVolumeDefault => DecoderInternal is ISounds decoder ? decoder.HasVolumeDefault : false;
        public bool HasSoundVolume => DecoderInternal is ISoundVolume decoder ? decoder.HasSoundVolume : false;
        #endregion

        #region Sound setting

        public bool HasVolumeMute => DecoderInternal is ISounds decoder ? decoder.HasVolumeMute : false;
        public byte VolumeMute
        {
            // Stored under Behavior.Sound rather than directly under Behavior, with a default of
            // 0; the maximum falls back to 1 without an ISounds decoder.
            get => this.File.Behavior.Sound.VolumeMute ?? 0;
            set
            {
                this.File.Behavior.Sound.VolumeMute = value;
                if (DecoderInternal is ISounds decoder) decoder.VolumeMute = value;
            }
        }
        public ConfigurationVariable[]? VolumeMuteCv => DecoderInternal is ISounds decoder ? decoder.VolumeMuteCv : null;
        public uint VolumeMuteMaximum => DecoderInternal is ISounds decoder ? decoder.VolumeMuteMaximum : 1u;
        #endregion

        #region Soundfile
        /// <summary>
        /// True whatever the decoder is, since soundfiles are kept in the project file itself.
        /// </summary>
        public bool HasSoundfiles => true;
        /// <summary>
        /// Builds a new Soundfile wrapper for every stored sample in the dictionary's enumeration
        /// order; an empty dictionary gives an empty array.
        /// </summary>
        public PriteDor.Interfaces.Project.Sound.ISoundfile[] GetSoundfiles()
        {
            List<PriteDor.Models.Implementions.ProjectFile.Soundfile> soundfiles = new List<PriteDor.Models.Implementions.ProjectFile.Soundfile>();
            foreach (uint key in this.File.Soundsamples.Keys)
            {
                soundfiles.Add(new ProjectFile.Soundfile(this.File.Soundsamples[key]));
            }
            return soundfiles.ToArray();
        }
        public PriteDor.Interfaces.Project.Sound.ISoundfile? AddSoundfile(uint? id)
        {
            // With an explicit id an existing sample is not replaced: it is wrapped again, so a
            // duplicate id returns the stored entry instead of throwing.
            if (id is not null)
            {
                if (!this.File.Soundsamples.ContainsKey((uint)id))
                {
                    LocomotiveProgrammingFile.Soundsample soundsample = new LocomotiveProgrammingFile.Soundsample();
                    soundsample.Id = (uint)id;
                    this.File.Soundsamples.Add((uint)id, soundsample);
                }
                return new ProjectFile.Soundfile(this.File.Soundsamples[(uint)id]);
            }
            else
            {
                // Takes the lowest free id from 0 upward. Count + 1 candidates against Count
                // existing keys leave at least one free. Example: keys {0, 1, 3} give Count 3, the
                // scan covers 0 to 3 and picks 2; keys {0, 1, 2} give 3.
                for (uint index = 0; index < this.File.Soundsamples.Count + 1; index++)
                {
                    if (!this.File.Soundsamples.ContainsKey(index))
                    {
                        LocomotiveProgrammingFile.Soundsample soundsample = new LocomotiveProgrammingFile.Soundsample();
                        soundsample.Id = index;
                        this.File.Soundsamples.Add(index, soundsample);
                        return new ProjectFile.Soundfile(this.File.Soundsamples[index]);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Removes by the wrapper's Id; an id not in the dictionary leaves it unchanged, as
        /// Dictionary.Remove does not throw for a missing key.
        /// </summary>
        public void RemoveSoundfile(PriteDor.Interfaces.Project.Sound.ISoundfile soundfile)
        {
            this.File.Soundsamples.Remove(soundfile.Id);
        }

        public PriteDor.Interfaces.Project.Sound.ISoundslot AddSoundslot(byte? id)
        {
            // Like AddSoundfile: an existing slot is wrapped again, a null id takes the lowest free
            // slot number from 1 on.
            byte slotId = id ?? 1;
            // Example: slots {1, 2, 4} with a null id give 3. An explicit id skips the search and
            // is used even if already taken.
            if (id is null)
                while (this.File.Soundslots.ContainsKey(slotId)) slotId++;
            // An existing slot is kept as it is, so an explicit id that is already present is
            // wrapped rather than overwritten.
            if (!this.File.Soundslots.ContainsKey(slotId))
                this.File.Soundslots.Add(slotId, new LocomotiveProgrammingFile.Soundslot() { Id = slotId });
            // Unlike Soundfile, the Soundslot wrapper also receives this project along with the
            // stored slot.
            return new Soundslot(this, this.File.Soundslots[slotId]);
        }

        public void RemoveSoundslot(PriteDor.Interfaces.Project.Sound.ISoundslot soundslot)
        {
            // Removes by the slot's Id; a missing id leaves the dictionary unchanged.
            this.File.Soundslots.Remove(soundslot.Id);
        }

        #endregion
    }
}
