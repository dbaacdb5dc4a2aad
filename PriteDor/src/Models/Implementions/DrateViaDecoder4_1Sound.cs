using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.EventArgs;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Sound variant of DrateViaDecoder4_1: it adds the sound interfaces on top of the base project
    /// model and keeps its own typed reference to the decoder, which the base also receives through
    /// the constructor.
    /// </summary>
    public class DrateViaDecoder4_1Sound : DrateViaDecoder4_1, ISounds, ISoundStageAlternativeProcessing, ISoundVolumeControl, ISoundFader, ISoundSpeedStep, ISoundTrigger, ISoundRandomizer
    {
        /// <summary>
        /// Typed decoder shared with the base class; the SUSI CVs, samples and slots below are
        /// reached through it. Only the constructor sets it.
        /// </summary>
        public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound Decoder { get; private set; }

        public DrateViaDecoder4_1Sound(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound decoder) : base(decoder)
        {
            Decoder = decoder;
        }

        #region  ISusiConfigurationVariables

        public override bool HasSusiConfigurationVariables => true;

        /// <summary>
        /// Missing arguments are filled in before the call: a null bank becomes 0 and a null index
        /// becomes 897, so GetSusiConfigurationVariable() asks the decoder for bank 0, index 897.
        /// Label and description are passed as null, unlike in the cached getters below.
        /// </summary>
        public override ConfigurationVariableSusi GetSusiConfigurationVariable(byte? bank = null, ushort? index = null)
        {
            return Decoder.GetSusiConfigurationVariable(bank.GetValueOrDefault(), index.GetValueOrDefault(897), null, null);
        }

        #endregion

        #region ISounds

        public virtual bool HasSound => true;

        /// <summary>
        /// IsSound follows HasSound, so a subclass that overrides HasSound to false also turns off
        /// the sound branch of GetFunctionMappings and the SUSI writes in the RailComLocomotiveName
        /// setter.
        /// </summary>
        public override bool IsSound => HasSound;

        public bool HasSoundfiles => false;

        public bool HasVolumeDefault => true;

        /// <summary>
        /// Backing field for the lazily fetched bank 2, index 900 variable; it stays null until the
        /// first use.
        /// </summary>
        private ConfigurationVariableSusi volumeDefaultConfigurationVariable;

        private ConfigurationVariableSusi VolumeDefaultConfigurationVariable
        {
            get
            {
                // The decoder is asked once and the same object is reused afterwards, so a Value
                // written through the setter is what later reads and VolumeDefaultCv see. The
                // fallback default is 128.
                if (volumeDefaultConfigurationVariable is null)
                    volumeDefaultConfigurationVariable =
                            Decoder.GetSusiConfigurationVariable(2, 900, "Gesamtlautstärke", "", 128);
                return volumeDefaultConfigurationVariable;
            }
        }

        public byte VolumeDefault
        {
            // A set Value wins. An unset one reads as the default of 128 given above, so a CV that
            // was never read or written shows as 128.
            get => VolumeDefaultConfigurationVariable.Value ?? VolumeDefaultConfigurationVariable.DefaultValue;
            set => VolumeDefaultConfigurationVariable.Value = value;
        }

        /// <summary>
        /// A new ConfigurationVariable wrapper is built on each access around the one cached SUSI
        /// variable.
        /// </summary>
        public ConfigurationVariable[] VolumeDefaultCv => new[] { new ConfigurationVariable(VolumeDefaultConfigurationVariable) };

        /// <summary>
        /// Scale for the volume slider: the maximum volume CV when it is above zero, else 255.
        /// Example: MaxVolumeDefault 200 gives 200, and MaxVolumeDefault 0 gives 255.
        /// </summary>
        public uint VolumeDefaultMaximum => (MaxVolumeDefault > 0 ? MaxVolumeDefault : 255u);

        /// <summary>
        /// Converts a raw value into percent of the maximum. With a maximum of 200 the multiplier
        /// is 0.5, so a raw 100 shows as 50. With 255 it is about 0.392, so 128 shows as about
        /// 50.2.
        /// </summary>
        public double VolumeDefaultMultiplier => 100.0d / VolumeDefaultMaximum;

        public bool HasMaxVolumeDefault => true;

        /// <summary>
        /// Uses the same index 900 as the default volume but bank 15, with a default of 255. It is
        /// cached in the field declared just below on first access.
        /// </summary>
        private ConfigurationVariableSusi MaxVolumeDefaultConfigurationVariable
        {
            get
            {
                if (maxVolumeDefaultConfigurationVariable is null)
                    maxVolumeDefaultConfigurationVariable =
                            Decoder.GetSusiConfigurationVariable(15, 900, "Gesamtlautstärke Maximum", "", 255);
                return maxVolumeDefaultConfigurationVariable;
            }
        }

        /// <summary>
        /// Backing field for MaxVolumeDefaultConfigurationVariable; it stays null until the first
        /// read.
        /// </summary>
        private ConfigurationVariableSusi maxVolumeDefaultConfigurationVariable;

        public byte MaxVolumeDefault
        {
            // An unset CV reads as 255, so VolumeDefaultMaximum falls back to its own 255 only
            // when the CV actually holds 0.
            get => MaxVolumeDefaultConfigurationVariable.Value ?? MaxVolumeDefaultConfigurationVariable.DefaultValue;
            set => MaxVolumeDefaultConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] MaxVolumeDefaultCv => new[] { new ConfigurationVariable(MaxVolumeDefaultConfigurationVariable) };

        public virtual bool HasVolumeMute => false;
        /// <summary>
        /// Mute is not supported here: HasVolumeMute is false, reads return 0 and writes only raise
        /// PropertyChanged. Subclasses may override all four members.
        /// </summary>
        public virtual byte VolumeMute { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] VolumeMuteCv => null;
        public virtual uint VolumeMuteMaximum { get; } = 1;

        public virtual bool HasVolumeControlByPotentiometer => false;

        public virtual bool IsVolumeControlByPotentiometer
        {
            // Potentiometer control is bit 0 of the bank 2, index 901 CV, and a null value counts
            // as 0, i.e. off. Example: 0x05 reads as true and 0x04 as false.
            get => (AdditionalConfigurationVariable.Value.GetValueOrDefault() & 0x01) > 0;
            set
            {
                // Only bit 0 changes and the other bits of the shared CV are kept: turning on 0x06
                // gives 0x07, and turning off 0x07 gives 0x06. A null value is treated as 0, so
                // turning on an unset CV writes 0x01.
                if (value)
                    AdditionalConfigurationVariable.Value = (byte)(AdditionalConfigurationVariable.Value.GetValueOrDefault() | 0x01);
                else
                    AdditionalConfigurationVariable.Value =
                            (byte)(AdditionalConfigurationVariable.Value.GetValueOrDefault() & 0xFE);
            }
        }

        /// <summary>
        /// Exposes the whole bank 2, index 901 CV, because the flag is one bit inside it.
        /// </summary>
        public virtual ConfigurationVariable[] VolumeControlByPotentiometerCv => new[] { new ConfigurationVariable(AdditionalConfigurationVariable) };

        public bool HasFunctionKeyForVolumeControl { get; } = true;

        /// <summary>
        /// Unlike the other settings, this variable is not cached: the getter and the setter each
        /// ask the decoder for bank 2, index 911 with default 0xff. The getter returns the first
        /// function key whose Number equals the stored value, or null when none matches.
        /// </summary>
        public IFunctionKey FunctionKeyForSoundFader
        {
            get
            {
                var cv = Decoder.GetSusiConfigurationVariable(2, 911, "Funktionstaste für Soundfader", "", 0xff);
                foreach (var fn in GetFunctionKeys())
                    if (fn.Number == cv.Value.GetValueOrDefault())
                        return fn;
                return null;
            }
            set
            {
                var cv = Decoder.GetSusiConfigurationVariable(2, 911, "Funktionstaste für Soundfader", "", 0xff);
                // Null is stored as 0xff. The getter then finds no key unless one is numbered
                // 0xff, and GetFunctionMappings drops 255 from its key list.
                if (value is null)
                    cv.Value = 0xff;
                else
                    cv.Value = value.Number;
            }
        }

        /// <summary>
        /// Cache for the bank 2, index 910 volume-control key CV with default 0xff; it is public so
        /// callers can read the variable directly.
        /// </summary>
        private ConfigurationVariableSusi functionKeyForVolumeControlConfigurationVariable;

        public ConfigurationVariableSusi FunctionKeyForVolumeControlConfigurationVariable
        {
            get
            {
                if (functionKeyForVolumeControlConfigurationVariable is null)
                    functionKeyForVolumeControlConfigurationVariable =
                        Decoder.GetSusiConfigurationVariable(2, 910, "Funktionstaste für Lautstärkeregelung", "", 0xff);
                return functionKeyForVolumeControlConfigurationVariable;
            }
        }

        /// <summary>
        /// Volume control steps are not offered in this model: the Has flags have no initializer
        /// and stay false, values read 0, setters only notify, Cv arrays are null and the reset
        /// does nothing. Subclasses can override these members.
        /// </summary>
        public virtual bool HasVolumeControlSteps { get; }

        public virtual void VolumeControlStepsFactoryReset() { }

        public virtual bool HasVolumeControlStep1 { get; }
        public virtual byte VolumeControlStep1 { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] VolumeControlStep1Cv { get; }
        public virtual uint VolumeControlStepsMaximum { get; } = 1;

        public virtual bool HasVolumeControlStep2 { get; }
        public virtual byte VolumeControlStep2 { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] VolumeControlStep2Cv { get; }

        public virtual bool HasVolumeControlStep3 { get; }
        public virtual byte VolumeControlStep3 { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] VolumeControlStep3Cv { get; }

        public virtual double VolumeControlStepsMultiplier { get; } = 1.0d;

        /// <summary>
        /// Resolves the stored key number, or the default 0xff when it is unset, against
        /// GetFunctionKeys. It returns null when no key carries that number.
        /// </summary>
        public IFunctionKey FunctionKeyForVolumeControl
        {
            get
            {
                var id = FunctionKeyForVolumeControlConfigurationVariable.Value ?? FunctionKeyForVolumeControlConfigurationVariable.DefaultValue;
                foreach (var fn in GetFunctionKeys())
                    if (fn.Number == id)
                        return fn;
                return null;
            }
            set
            {
                // Null writes 0xff, the same value as the default, so a cleared key and a key that
                // was never set read back the same way.
                if (value is null)
                    FunctionKeyForVolumeControlConfigurationVariable.Value = 0xff;
                else
                    FunctionKeyForVolumeControlConfigurationVariable.Value = value.Number;
            }
        }

        private ConfigurationVariableSusi additionalConfigurationVariable;

        /// <summary>
        /// Bank 2, index 901 variable shared by IsVolumeControlByPotentiometer and
        /// VolumeControlByPotentiometerCv. It is fetched once and cached, with no default passed.
        /// </summary>
        public ConfigurationVariableSusi AdditionalConfigurationVariable
        {
            get
            {
                if (additionalConfigurationVariable is null)
                    additionalConfigurationVariable =
                        Decoder.GetSusiConfigurationVariable(2, 901, "Soundmodul Konfiguration");
                return additionalConfigurationVariable;
            }
        }

        /// <summary>
        /// Only the first alternative processing stage is real. It is backed by bank 2, index 912,
        /// and the other seven stages are fixed stubs further down.
        /// </summary>
        public bool HasSoundStageAlternativeProcessing => true;

        public bool HasSoundStageAlternativeProcessing1 => true;

        private ConfigurationVariableSusi soundStageAlternativeProcessing1ConfigurationVariable;

        public ConfigurationVariableSusi SoundStageAlternativeProcessing1ConfigurationVariable
        {
            get
            {
                if (soundStageAlternativeProcessing1ConfigurationVariable is null)
                    soundStageAlternativeProcessing1ConfigurationVariable =
                            Decoder.GetSusiConfigurationVariable(2, 912, "Alternative CV");
                return soundStageAlternativeProcessing1ConfigurationVariable;
            }
        }

        public byte SoundStageAlternativeProcessing1
        {
            // Reads Value, or the variable's DefaultValue when unset; no default was passed when
            // the variable was fetched.
            get => SoundStageAlternativeProcessing1ConfigurationVariable.Value ?? SoundStageAlternativeProcessing1ConfigurationVariable.DefaultValue;
            set => SoundStageAlternativeProcessing1ConfigurationVariable.Value = value;
        }

        /// <summary>
        /// The raw range of the stage 1 CV is the full byte.
        /// </summary>
        public uint SoundStageAlternativeProcessing1Maximum => 255;

        private string soundStageAlternativeProcessing1Information;

        /// <summary>
        /// Text shown with stage 1, taken from the product's auxiliary entry named SoundCv1.
        /// </summary>
        public string SoundStageAlternativeProcessing1Information
        {
            get
            {
                // Computed once. The field is set to an empty string before the search, so a
                // product without a matching auxiliary entry is not searched again on later reads.
                // A SolderaProduct that becomes available later is not picked up either.
                if (soundStageAlternativeProcessing1Information is null)
                {
                    soundStageAlternativeProcessing1Information = string.Empty;
                    if (SolderaProduct != null && SolderaProduct.Auxiliaries != null)
                    {
                        for (var i = 0; i < SolderaProduct.Auxiliaries.Length; i++)
                        {
                            // The first auxiliary named SoundCv1 supplies the translated
                            // description; later entries with the same name are ignored.
                            if (SolderaProduct.Auxiliaries[i].Name == BrilaTor.Enums.eConnectorSoundCv.SoundCv1)
                            {
                                soundStageAlternativeProcessing1Information = SolderaProduct.Auxiliaries[i].Description.Translation;
                                break;
                            }
                        }
                    }
                }
                return soundStageAlternativeProcessing1Information;
            }
        }

        public ConfigurationVariable[] SoundStageAlternativeProcessing1Cv => new[] { new ConfigurationVariable(SoundStageAlternativeProcessing1ConfigurationVariable) };

        /// <summary>
        /// Stages 2 to 8 report not available, read 0, have empty information, a Maximum of 0 and
        /// null Cv arrays; their setters only raise PropertyChanged.
        /// </summary>
        public bool HasSoundStageAlternativeProcessing2 { get; } = false;
        public byte SoundStageAlternativeProcessing2 { get => 0; set => OnPropertyChanged(); }
        public uint SoundStageAlternativeProcessing2Maximum { get; }
        public string SoundStageAlternativeProcessing2Information { get; } = String.Empty;
        public ConfigurationVariable[] SoundStageAlternativeProcessing2Cv { get; }

        public bool HasSoundStageAlternativeProcessing3 { get; } = false;
        public byte SoundStageAlternativeProcessing3 { get => 0; set => OnPropertyChanged(); }
        public uint SoundStageAlternativeProcessing3Maximum { get; }
        public string SoundStageAlternativeProcessing3Information { get; } = String.Empty;
        public ConfigurationVariable[] SoundStageAlternativeProcessing3Cv { get; }

        public bool HasSoundStageAlternativeProcessing4 { get; } = false;
        public byte SoundStageAlternativeProcessing4 { get => 0; set => OnPropertyChanged(); }
        public uint SoundStageAlternativeProcessing4Maximum { get; }
        public string SoundStageAlternativeProcessing4Information { get; } = String.Empty;
        public ConfigurationVariable[] SoundStageAlternativeProcessing4Cv { get; }

        public bool HasSoundStageAlternativeProcessing5 { get; } = false;
        public byte SoundStageAlternativeProcessing5 { get => 0; set => OnPropertyChanged(); }
        public uint SoundStageAlternativeProcessing5Maximum { get; }
        public string SoundStageAlternativeProcessing5Information { get; } = String.Empty;
        public ConfigurationVariable[] SoundStageAlternativeProcessing5Cv { get; }

        public bool HasSoundStageAlternativeProcessing6 { get; } = false;
        public byte SoundStageAlternativeProcessing6 { get => 0; set => OnPropertyChanged(); }
        public uint SoundStageAlternativeProcessing6Maximum { get; }
        public string SoundStageAlternativeProcessing6Information { get; } = String.Empty;
        public ConfigurationVariable[] SoundStageAlternativeProcessing6Cv { get; }

        public bool HasSoundStageAlternativeProcessing7 { get; } = false;
        public byte SoundStageAlternativeProcessing7 { get => 0; set => OnPropertyChanged(); }
        public uint SoundStageAlternativeProcessing7Maximum { get; }
        public string SoundStageAlternativeProcessing7Information { get; } = String.Empty;
        public ConfigurationVariable[] SoundStageAlternativeProcessing7Cv { get; }

        public bool HasSoundStageAlternativeProcessing8 { get; } = false;
        public byte SoundStageAlternativeProcessing8 { get => 0; set => OnPropertyChanged(); }
        public uint SoundStageAlternativeProcessing8Maximum { get; }
        public string SoundStageAlternativeProcessing8Information { get; } = String.Empty;
        public ConfigurationVariable[] SoundStageAlternativeProcessing8Cv { get; }

        /// <summary>
        /// Adds sound mappings to the base function mappings. It collects the key numbers used by
        /// volume control, the sound fader and the sound slots. For each one, it either gives an
        /// existing plain mapping on that key a sound mapping or creates a new complex mapping for
        /// it. The result is sorted before it is returned.
        /// </summary>
        public override IFunctionMapping[] GetFunctionMappings()
        {
            var list = new List<IFunctionMapping>();
            list.AddRange(base.GetFunctionMappings());
            if (HasSound)
            {
                // Distinct key numbers: each Contains check keeps a number in once, so if volume
                // control and a slot both use key 5, key 5 is handled once.
                var remainingFunctionKeys = new List<byte>();
                if (FunctionKeyForVolumeControl != null && !remainingFunctionKeys.Contains(FunctionKeyForVolumeControl.Number))
                    remainingFunctionKeys.Add(FunctionKeyForVolumeControl.Number);
                if (FunctionKeyForSoundFader != null && !remainingFunctionKeys.Contains(FunctionKeyForSoundFader.Number))
                    remainingFunctionKeys.Add(FunctionKeyForSoundFader.Number);
                // GetSoundslots may block on its first call until the product web data has loaded.
                var soundslots = GetSoundslots();
                // Entries that are not this class's Soundslot, and slots whose Function is null,
                // add nothing.
                for (byte i = 0; i < soundslots.Length; i++)
                    if (soundslots[i] is Soundslot)
                        if ((soundslots[i] as Soundslot).Function != null && !remainingFunctionKeys.Contains((soundslots[i] as Soundslot).Function ?? 255))
                            remainingFunctionKeys.Add((soundslots[i] as Soundslot).Function ?? 255);
                // 254 and 255 are the values that Soundslot.Function and the key setters treat as
                // no key, so they are taken out before mappings are built.
                remainingFunctionKeys.Remove(254);
                remainingFunctionKeys.Remove(255);
                // For each collected key, a mapping counts as already present only when exactly
                // that one key switches it, with no off key and no driving or direction condition.
                for (var i = 0; i < remainingFunctionKeys.Count; i++)
                {
                    var unused = true;
                    for (var x = 0; x < list.Count; x++)
                    {
                        if (list[x].Ons.Count == 1 && list[x].Offs.Count == 0)
                        {
                            if (!list[x].Driving.HasValue)
                            {
                                if (!list[x].Direction.HasValue)
                                {
                                    if (list[x].Ons[0].Number.Equals(remainingFunctionKeys[i]))
                                    {
                                        // Only a ZendalixIntelliDriveFunctionComplexMapping gets
                                        // the sound mapping attached. Any other matching mapping
                                        // still marks the key as used, so no second mapping is
                                        // added for that key.
                                        if (list[x] is ZendalixIntelliDriveFunctionComplexMapping)
                                            (list[x] as ZendalixIntelliDriveFunctionComplexMapping).InitFromSoundMapping(new ZendalixIntelliDrive.DrateViaDecoder4_1SoundFunctionMapping(this, list[x].Ons[0]));
                                        unused = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // No plain mapping on this key exists yet, so a new complex mapping is added
                    // whose only given part is the sound mapping for the key; GetFunctionKey
                    // resolves the number to the key object.
                    if (unused)
                        list.Add(new ZendalixIntelliDrive.ZendalixIntelliDriveFunctionComplexMapping(
                            this,
                            null,
                            new ZendalixIntelliDrive.DrateViaDecoder4_1SoundFunctionMapping(this, GetFunctionKey(remainingFunctionKeys[i])),
                            null)
                        );
                }
                // Sorting uses the comparison that the mapping objects implement. Without sound,
                // the base list is returned in its base order.
                list.Sort();
            }
            return list.ToArray();
        }

        /// <summary>
        /// With an id, returns the sample stored under it, first creating an empty one named after
        /// the id if none exists. Without an id, the lowest free key from 0 upward is used.
        /// </summary>
        public ISoundfile AddSoundfile(uint? id)
        {
            if (id != null)
            {
                if (!Decoder.Soundsamples.ContainsKey(id.GetValueOrDefault()))
                {
                    var soundsample = new BrilaTor.Models.Decoders.Soundsample(
                            id.GetValueOrDefault(),
                            id.ToString(),
                            null
                    );
                    Decoder.Soundsamples.Add(id.GetValueOrDefault(), soundsample);
                }
                return new Soundfile(Decoder.Soundsamples[id.GetValueOrDefault()]);
            }
            // Count + 1 candidates are tested, and Count keys can fill at most Count of them, so a
            // free id is found. Example: keys {0, 1, 3} give Count 3 and candidates 0 to 3, and
            // the new sample gets id 2.
            for (uint i = 0; i < (uint)Decoder.Soundsamples.Count + 1; i++)
            {
                if (!Decoder.Soundsamples.ContainsKey(i))
                {
                    var soundsample = new BrilaTor.Models.Decoders.Soundsample(
                            i,
                            i.ToString(),
                            null
                    );
                    Decoder.Soundsamples.Add(i, soundsample);
                    return new Soundfile(Decoder.Soundsamples[i]);
                }
            }
            return null;
        }

        /// <summary>
        /// With an id, returns a wrapper for that slot, first creating it on the decoder when
        /// GetSoundslot gives nothing of the DrateViaDecoder4_1Soundslot type. Without an id, the
        /// lowest free number from 1 to 32 is used, and null is returned when all 32 are taken. New
        /// slots are named after their number.
        /// </summary>
        public ISoundslot AddSoundslot(byte? id)
        {
            if (id != null)
            {
                var soundslot = Decoder.GetSoundslot(id.GetValueOrDefault()) as BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot;
                if (soundslot is null)
                {
                    soundslot =
                            new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot(id.GetValueOrDefault(), new TranslationDictionary(id.ToString()), Decoder);
                    Decoder.AddSoundslot(soundslot);
                }
                // The new wrapper is not added to the cached soundslots array, which GetSoundslots
                // builds only once.
                return new Soundslot(this, soundslot);
            }
            for (byte i = 1; i < 33; i++)
            {
                if (Decoder.GetSoundslot(i) is null)
                {
                    var soundslot =
                            new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot(i, new TranslationDictionary(i.ToString()), Decoder);
                    Decoder.AddSoundslot(soundslot);
                    return new Soundslot(this, soundslot);
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new wrapper per call around each stored sample. Edits through a wrapper change
        /// the shared Soundsample.
        /// </summary>
        public ISoundfile[] GetSoundfiles()
        {
            var list = new List<ISoundfile>();
            foreach (var s in Decoder.Soundsamples.Keys)
                list.Add(new Soundfile(Decoder.Soundsamples[s]));
            return list.ToArray();
        }

        /// <summary>
        /// Cached wrappers, built once by GetSoundslots. OnStoreChangesCommand indexes this array
        /// directly. SoundDataReplaced is kept on the wrapper objects, so the store only sees flags
        /// set on the instances in this array.
        /// </summary>
        private Soundslot[] soundslots;
        // Set once the user has seen the "sound data could not be loaded" warning, so it shows once a session.
        private static bool HasShownSounddataCouldNotLoadedWarning;

        public ISoundslot[] GetSoundslots()
        {
            // Only the first call loads. Later calls return the same array, or load again if the
            // earlier attempt left it null.
            if (soundslots is null)
            {
                var cts = new CancellationTokenSource();
                Task.Run(async () =>
                {
                    try
                    {
                        await LoadSoundslotWebData();
                        var list = new List<Soundslot>();
                        // Each decoder slot is cast to DrateViaDecoder4_1Soundslot, and an element
                        // of another type throws an InvalidCastException inside the task.
                        foreach (BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot soundslot in Decoder.Soundslots)
                            list.Add(new Soundslot(this, soundslot));
                        soundslots = list.ToArray();
                    }
                    finally
                    {
                        cts.Cancel();
                    }
                });
                System.Threading.Tasks.Task.Delay(250);
                // The background task cancels cts when it finishes, and that releases this wait.
                // If the task throws, the wait is still released and no slots are cached.
                WaitHandle.WaitAll(new[] { cts.Token.WaitHandle });
            }
            return soundslots;
        }

        public void RemoveSoundfile(ISoundfile soundfile)
        {
        }

        public void RemoveSoundslot(ISoundslot soundslot)
        {
        }

        /// <summary>
        /// Uses the same test as LoadSoundslotWebData. It is false while the first slot has no
        /// stages or the sample dictionary is empty, meaning web data is still needed. It is true
        /// otherwise, including when Soundslots is null.
        /// </summary>
        public bool HasSoundStorageUsage
        {
            get
            {
                if (Decoder.Soundslots != null && Decoder.Soundslots.Length > 0 && ((BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot)Decoder.Soundslots[0]).Stages.Count == 0)
                    return false;
                if (Decoder.Soundsamples != null && Decoder.Soundsamples.Count == 0)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Collects the decoder slots behind the given wrappers, ignoring entries of other types
        /// and treating a null array as none. It passes them to GetSoundData and returns the byte
        /// length of the resulting sample data.
        /// </summary>
        public double GetSoundStorageUsed(ISoundslot[] skipedSoundslots = null)
        {
            var list = new List<BrilaTor.Models.Abstracts.iSoundSlot>();
            if (skipedSoundslots != null)
                for (var i = 0; i < skipedSoundslots.Length; i++)
                    if (skipedSoundslots[i] is Soundslot)
                        list.Add((skipedSoundslots[i] as Soundslot).DecoderSoundSlot);
            return Decoder.GetSoundData(list.ToArray()).DataSoundsamples.Length;
        }

        /// <summary>
        /// Capacity for sample data as reported by the decoder.
        /// </summary>
        public double SoundStorageSize => Decoder.DataSpaceSoundsamples;

        /// <summary>
        /// Drive-lock and the other sound settings below are not supported by this model. The Has
        /// flags default to false, the flags read true (the wheel sensor reads false), setters only
        /// notify and Cv arrays are null, leaving overrides to subclasses.
        /// </summary>
        public virtual bool HasSoundSettingDriveLockEnabled { get; }
        public virtual bool IsSoundSettingDriveLockEnabled { get => true; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] IsSoundSettingDriveLockEnabledCv { get; }

        public virtual bool HasSoundSettingDriveLockAnalogEnabled { get; }
        public virtual bool IsSoundSettingDriveLockAnalogEnabled { get => true; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] IsSoundSettingDriveLockAnalogEnabledCv { get; }

        public virtual bool HasSoundSettingDriveStopEnabled { get; }
        public virtual bool IsSoundSettingDriveStopEnabled { get => true; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] IsSoundSettingDriveStopEnabledCv { get; }

        public virtual bool HasSoundSettingDriveHoldEnabled { get; }
        public virtual bool IsSoundSettingDriveHoldEnabled { get => true; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] IsSoundSettingDriveHoldEnabledCv { get; }

        public virtual bool HasSoundSettingDriveSlowEnabled { get; }
        public virtual bool IsSoundSettingDriveSlowEnabled { get => true; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] IsSoundSettingDriveSlowEnabledCv { get; }

        public virtual bool HasSoundSettingCouplingEnabled { get; }
        public virtual bool IsSoundSettingCouplingEnabled { get => true; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] IsSoundSettingCouplingEnabledCv { get; }

        public virtual bool HasSoundSettingUseWheelSensor { get; }
        public virtual bool IsSoundSettingUseWheelSensor { get => false; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] IsSoundSettingUseWheelSensorCv { get; }

        public virtual bool HasSoundSettingsCountGears { get; }
        public virtual byte SoundSettingsCountGears { get => 0; set => OnPropertyChanged(); }
        public virtual uint SoundSettingsCountGearsMaximum { get; }
        public virtual ConfigurationVariable[] SoundSettingsCountGearsCv { get; }

        public virtual bool HasSoundSettingsCountCylinders { get; }
        public virtual byte SoundSettingsCountCylinders { get => 0; set => OnPropertyChanged(); }
        public virtual uint SoundSettingsCountCylindersMaximum { get; }
        public virtual ConfigurationVariable[] SoundSettingsCountCylindersCv { get; }

        #endregion

        #region ISoundTrigger

        public bool HasSoundTrigger => true;

        private ConfigurationVariableSusi soundTriggerOffsetConfigurationVariable;

        public ConfigurationVariableSusi SoundTriggerOffsetConfigurationVariable
        {
            get
            {
                // Trigger offset: bank 2, index 907, default 128, fetched once. It is shown with a
                // multiplier of 0.1, so 128 displays as 12.8.
                if (soundTriggerOffsetConfigurationVariable is null)
                    soundTriggerOffsetConfigurationVariable =
                            Decoder.GetSusiConfigurationVariable(2, 907, "Trigger Offset", "", 128);
                return soundTriggerOffsetConfigurationVariable;
            }
        }

        public byte SoundTriggerOffset
        {
            get => SoundTriggerOffsetConfigurationVariable.Value ?? SoundTriggerOffsetConfigurationVariable.DefaultValue;
            set => SoundTriggerOffsetConfigurationVariable.Value = value;
        }

        /// <summary>
        /// Offset and gain both use the full byte range.
        /// </summary>
        public uint SoundTriggerOffsetMaximum => 255;

        public double SoundTriggerOffsetMultiplier => 0.1;

        public ConfigurationVariable[] SoundTriggerOffsetCv => new[] { new ConfigurationVariable(SoundTriggerOffsetConfigurationVariable) };

        private ConfigurationVariableSusi soundTriggerGainConfigurationVariable;

        /// <summary>
        /// Trigger gain: bank 2, index 908, default 128, cached like the offset. The 0.1 multiplier
        /// makes 200 display as 20.
        /// </summary>
        private ConfigurationVariableSusi SoundTriggerGainConfigurationVariable
        {
            get
            {
                if (soundTriggerGainConfigurationVariable is null)
                    soundTriggerGainConfigurationVariable =
                            Decoder.GetSusiConfigurationVariable(2, 908, "Trigger Gain", "", 128);
                return soundTriggerGainConfigurationVariable;
            }
        }

        public byte SoundTriggerGain
        {
            get => SoundTriggerGainConfigurationVariable.Value ?? SoundTriggerGainConfigurationVariable.DefaultValue;
            set => SoundTriggerGainConfigurationVariable.Value = value;
        }

        public uint SoundTriggerGainMaximum => 255;

        public double SoundTriggerGainMultiplier => 0.1;

        public ConfigurationVariable[] SoundTriggerGainCv => new[] { new ConfigurationVariable(SoundTriggerGainConfigurationVariable) };

        #endregion

        #region ISoundRandomizer

        public bool HasSoundRandomizer => true;

        /// <summary>
        /// Randomizer values are shown unscaled. The CV descriptions give their unit as 100 ms
        /// steps, so the default minimum of 40 stands for 4 seconds and the default maximum of 80
        /// for 8 seconds.
        /// </summary>
        public double SoundRandomizerMultiplier => 1.0d;

        private ConfigurationVariableSusi randomMinimumConfigurationVariable;

        /// <summary>
        /// Minimum: bank 2, index 905, default 40, fetched once.
        /// </summary>
        private ConfigurationVariableSusi RandomMinimumConfigurationVariable
        {
            get
            {
                if (randomMinimumConfigurationVariable is null)
                    randomMinimumConfigurationVariable =
                            Decoder.GetSusiConfigurationVariable(2, 905, "Minimale Zufallszeit", "In 100 ms Schritten", 40);
                return randomMinimumConfigurationVariable;
            }
        }

        public ushort SoundRandomizerMinimum
        {
            get => RandomMinimumConfigurationVariable.Value ?? RandomMinimumConfigurationVariable.DefaultValue;
            // The ushort is cut to a byte. The maximum of 255 keeps values in range; a larger
            // value would keep only its low byte, e.g. 300 becomes 44.
            set => RandomMinimumConfigurationVariable.Value = (byte)value;
        }

        public uint SoundRandomizerMinimumMaximum => 255;

        public ConfigurationVariable[] SoundRandomizerMinimumCv => new[] { new ConfigurationVariable(RandomMinimumConfigurationVariable) };

        private ConfigurationVariableSusi randomMaximumConfigurationVariable;

        /// <summary>
        /// Maximum: bank 2, index 906, default 80. No check ties it to the minimum, so a minimum
        /// above the maximum is stored as given.
        /// </summary>
        private ConfigurationVariableSusi RandomMaximumConfigurationVariable
        {
            get
            {
                if (randomMaximumConfigurationVariable is null)
                    randomMaximumConfigurationVariable =
                            Decoder.GetSusiConfigurationVariable(2, 906, "Maximale Zufallszeit", "In 100 ms Schritten", 80);
                return randomMaximumConfigurationVariable;
            }
        }

        public ushort SoundRandomizerMaximum
        {
            get => RandomMaximumConfigurationVariable.Value ?? RandomMaximumConfigurationVariable.DefaultValue;
            set => RandomMaximumConfigurationVariable.Value = (byte)value;
        }

        public uint SoundRandomizerMaximumMaximum => 255;

        public ConfigurationVariable[] SoundRandomizerMaximumCv => new[] { new ConfigurationVariable(RandomMaximumConfigurationVariable) };

        #endregion

        #region ISoundSpeedStep

        public bool HasSoundSpeedSteps { get; } = true;

        /// <summary>
        /// Callers are told there are 29 steps, while the properties below cover steps 1 to 40.
        /// </summary>
        public byte SoundSpeedStepsCount => 29;

        /// <summary>
        /// Step n lives in bank 3, index 899 + n. Each access asks the decoder for the variable
        /// again instead of caching it, and the same default is passed both to the lookup and as
        /// the fallback. The defaults climb by 6 or 7 from 7 to 249, and each setter raises
        /// PropertyChanged for its step.
        /// </summary>
        public byte SoundSpeedStep1 { get => Decoder.GetSusiConfigurationVariable(3, 900, "1. Fahrstufe (für Schaltgeräusche)", "", 7).Value ?? 7; set { Decoder.GetSusiConfigurationVariable(3, 900, "1. Fahrstufe (für Schaltgeräusche)", "", 7).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep2 { get => Decoder.GetSusiConfigurationVariable(3, 901, "2. Fahrstufe (für Schaltgeräusche)", "", 13).Value ?? 13; set { Decoder.GetSusiConfigurationVariable(3, 901, "2. Fahrstufe (für Schaltgeräusche)", "", 13).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep3 { get => Decoder.GetSusiConfigurationVariable(3, 902, "3. Fahrstufe (für Schaltgeräusche)", "", 19).Value ?? 19; set { Decoder.GetSusiConfigurationVariable(3, 902, "3. Fahrstufe (für Schaltgeräusche)", "", 19).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep4 { get => Decoder.GetSusiConfigurationVariable(3, 903, "4. Fahrstufe (für Schaltgeräusche)", "", 25).Value ?? 25; set { Decoder.GetSusiConfigurationVariable(3, 903, "4. Fahrstufe (für Schaltgeräusche)", "", 25).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep5 { get => Decoder.GetSusiConfigurationVariable(3, 904, "5. Fahrstufe (für Schaltgeräusche)", "", 32).Value ?? 32; set { Decoder.GetSusiConfigurationVariable(3, 904, "5. Fahrstufe (für Schaltgeräusche)", "", 32).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep6 { get => Decoder.GetSusiConfigurationVariable(3, 905, "6. Fahrstufe (für Schaltgeräusche)", "", 38).Value ?? 38; set { Decoder.GetSusiConfigurationVariable(3, 905, "6. Fahrstufe (für Schaltgeräusche)", "", 38).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep7 { get => Decoder.GetSusiConfigurationVariable(3, 906, "7. Fahrstufe (für Schaltgeräusche)", "", 44).Value ?? 44; set { Decoder.GetSusiConfigurationVariable(3, 906, "7. Fahrstufe (für Schaltgeräusche)", "", 44).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep8 { get => Decoder.GetSusiConfigurationVariable(3, 907, "8. Fahrstufe (für Schaltgeräusche)", "", 50).Value ?? 50; set { Decoder.GetSusiConfigurationVariable(3, 907, "8. Fahrstufe (für Schaltgeräusche)", "", 50).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep9 { get => Decoder.GetSusiConfigurationVariable(3, 908, "9. Fahrstufe (für Schaltgeräusche)", "", 56).Value ?? 56; set { Decoder.GetSusiConfigurationVariable(3, 908, "9. Fahrstufe (für Schaltgeräusche)", "", 56).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep10 { get => Decoder.GetSusiConfigurationVariable(3, 909, "10. Fahrstufe (für Schaltgeräusche)", "", 63).Value ?? 63; set { Decoder.GetSusiConfigurationVariable(3, 909, "10. Fahrstufe (für Schaltgeräusche)", "", 63).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep11 { get => Decoder.GetSusiConfigurationVariable(3, 910, "11. Fahrstufe (für Schaltgeräusche)", "", 69).Value ?? 69; set { Decoder.GetSusiConfigurationVariable(3, 910, "11. Fahrstufe (für Schaltgeräusche)", "", 69).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep12 { get => Decoder.GetSusiConfigurationVariable(3, 911, "12. Fahrstufe (für Schaltgeräusche)", "", 75).Value ?? 75; set { Decoder.GetSusiConfigurationVariable(3, 911, "12. Fahrstufe (für Schaltgeräusche)", "", 75).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep13 { get => Decoder.GetSusiConfigurationVariable(3, 912, "13. Fahrstufe (für Schaltgeräusche)", "", 81).Value ?? 81; set { Decoder.GetSusiConfigurationVariable(3, 912, "13. Fahrstufe (für Schaltgeräusche)", "", 81).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep14 { get => Decoder.GetSusiConfigurationVariable(3, 913, "14. Fahrstufe (für Schaltgeräusche)", "", 88).Value ?? 88; set { Decoder.GetSusiConfigurationVariable(3, 913, "14. Fahrstufe (für Schaltgeräusche)", "", 88).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep15 { get => Decoder.GetSusiConfigurationVariable(3, 914, "15. Fahrstufe (für Schaltgeräusche)", "", 94).Value ?? 94; set { Decoder.GetSusiConfigurationVariable(3, 914, "15. Fahrstufe (für Schaltgeräusche)", "", 94).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep16 { get => Decoder.GetSusiConfigurationVariable(3, 915, "16. Fahrstufe (für Schaltgeräusche)", "", 100).Value ?? 100; set { Decoder.GetSusiConfigurationVariable(3, 915, "16. Fahrstufe (für Schaltgeräusche)", "", 100).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep17 { get => Decoder.GetSusiConfigurationVariable(3, 916, "17. Fahrstufe (für Schaltgeräusche)", "", 106).Value ?? 106; set { Decoder.GetSusiConfigurationVariable(3, 916, "17. Fahrstufe (für Schaltgeräusche)", "", 106).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep18 { get => Decoder.GetSusiConfigurationVariable(3, 917, "18. Fahrstufe (für Schaltgeräusche)", "", 112).Value ?? 112; set { Decoder.GetSusiConfigurationVariable(3, 917, "18. Fahrstufe (für Schaltgeräusche)", "", 112).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep19 { get => Decoder.GetSusiConfigurationVariable(3, 918, "19. Fahrstufe (für Schaltgeräusche)", "", 119).Value ?? 119; set { Decoder.GetSusiConfigurationVariable(3, 918, "19. Fahrstufe (für Schaltgeräusche)", "", 119).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep20 { get => Decoder.GetSusiConfigurationVariable(3, 919, "20. Fahrstufe (für Schaltgeräusche)", "", 125).Value ?? 125; set { Decoder.GetSusiConfigurationVariable(3, 919, "20. Fahrstufe (für Schaltgeräusche)", "", 125).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep21 { get => Decoder.GetSusiConfigurationVariable(3, 920, "21. Fahrstufe (für Schaltgeräusche)", "", 131).Value ?? 131; set { Decoder.GetSusiConfigurationVariable(3, 920, "21. Fahrstufe (für Schaltgeräusche)", "", 131).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep22 { get => Decoder.GetSusiConfigurationVariable(3, 921, "22. Fahrstufe (für Schaltgeräusche)", "", 137).Value ?? 137; set { Decoder.GetSusiConfigurationVariable(3, 921, "22. Fahrstufe (für Schaltgeräusche)", "", 137).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep23 { get => Decoder.GetSusiConfigurationVariable(3, 922, "23. Fahrstufe (für Schaltgeräusche)", "", 144).Value ?? 144; set { Decoder.GetSusiConfigurationVariable(3, 922, "23. Fahrstufe (für Schaltgeräusche)", "", 144).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep24 { get => Decoder.GetSusiConfigurationVariable(3, 923, "24. Fahrstufe (für Schaltgeräusche)", "", 150).Value ?? 150; set { Decoder.GetSusiConfigurationVariable(3, 923, "24. Fahrstufe (für Schaltgeräusche)", "", 150).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep25 { get => Decoder.GetSusiConfigurationVariable(3, 924, "25. Fahrstufe (für Schaltgeräusche)", "", 156).Value ?? 156; set { Decoder.GetSusiConfigurationVariable(3, 924, "25. Fahrstufe (für Schaltgeräusche)", "", 156).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep26 { get => Decoder.GetSusiConfigurationVariable(3, 925, "26. Fahrstufe (für Schaltgeräusche)", "", 162).Value ?? 162; set { Decoder.GetSusiConfigurationVariable(3, 925, "26. Fahrstufe (für Schaltgeräusche)", "", 162).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep27 { get => Decoder.GetSusiConfigurationVariable(3, 926, "27. Fahrstufe (für Schaltgeräusche)", "", 168).Value ?? 168; set { Decoder.GetSusiConfigurationVariable(3, 926, "27. Fahrstufe (für Schaltgeräusche)", "", 168).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep28 { get => Decoder.GetSusiConfigurationVariable(3, 927, "28. Fahrstufe (für Schaltgeräusche)", "", 175).Value ?? 175; set { Decoder.GetSusiConfigurationVariable(3, 927, "28. Fahrstufe (für Schaltgeräusche)", "", 175).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep29 { get => Decoder.GetSusiConfigurationVariable(3, 928, "29. Fahrstufe (für Schaltgeräusche)", "", 181).Value ?? 181; set { Decoder.GetSusiConfigurationVariable(3, 928, "29. Fahrstufe (für Schaltgeräusche)", "", 181).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep30 { get => Decoder.GetSusiConfigurationVariable(3, 929, "30. Fahrstufe (für Schaltgeräusche)", "", 187).Value ?? 187; set { Decoder.GetSusiConfigurationVariable(3, 929, "30. Fahrstufe (für Schaltgeräusche)", "", 187).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep31 { get => Decoder.GetSusiConfigurationVariable(3, 930, "31. Fahrstufe (für Schaltgeräusche)", "", 193).Value ?? 193; set { Decoder.GetSusiConfigurationVariable(3, 930, "31. Fahrstufe (für Schaltgeräusche)", "", 193).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep32 { get => Decoder.GetSusiConfigurationVariable(3, 931, "32. Fahrstufe (für Schaltgeräusche)", "", 200).Value ?? 200; set { Decoder.GetSusiConfigurationVariable(3, 931, "32. Fahrstufe (für Schaltgeräusche)", "", 200).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep33 { get => Decoder.GetSusiConfigurationVariable(3, 932, "33. Fahrstufe (für Schaltgeräusche)", "", 206).Value ?? 206; set { Decoder.GetSusiConfigurationVariable(3, 932, "33. Fahrstufe (für Schaltgeräusche)", "", 206).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep34 { get => Decoder.GetSusiConfigurationVariable(3, 933, "34. Fahrstufe (für Schaltgeräusche)", "", 212).Value ?? 212; set { Decoder.GetSusiConfigurationVariable(3, 933, "34. Fahrstufe (für Schaltgeräusche)", "", 212).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep35 { get => Decoder.GetSusiConfigurationVariable(3, 934, "35. Fahrstufe (für Schaltgeräusche)", "", 218).Value ?? 218; set { Decoder.GetSusiConfigurationVariable(3, 934, "35. Fahrstufe (für Schaltgeräusche)", "", 218).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep36 { get => Decoder.GetSusiConfigurationVariable(3, 935, "36. Fahrstufe (für Schaltgeräusche)", "", 224).Value ?? 224; set { Decoder.GetSusiConfigurationVariable(3, 935, "36. Fahrstufe (für Schaltgeräusche)", "", 224).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep37 { get => Decoder.GetSusiConfigurationVariable(3, 936, "37. Fahrstufe (für Schaltgeräusche)", "", 231).Value ?? 231; set { Decoder.GetSusiConfigurationVariable(3, 936, "37. Fahrstufe (für Schaltgeräusche)", "", 231).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep38 { get => Decoder.GetSusiConfigurationVariable(3, 937, "38. Fahrstufe (für Schaltgeräusche)", "", 237).Value ?? 237; set { Decoder.GetSusiConfigurationVariable(3, 937, "38. Fahrstufe (für Schaltgeräusche)", "", 237).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep39 { get => Decoder.GetSusiConfigurationVariable(3, 938, "39. Fahrstufe (für Schaltgeräusche)", "", 243).Value ?? 243; set { Decoder.GetSusiConfigurationVariable(3, 938, "39. Fahrstufe (für Schaltgeräusche)", "", 243).Value = value; OnPropertyChanged(); } }
        public byte SoundSpeedStep40 { get => Decoder.GetSusiConfigurationVariable(3, 939, "40. Fahrstufe (für Schaltgeräusche)", "", 249).Value ?? 249; set { Decoder.GetSusiConfigurationVariable(3, 939, "40. Fahrstufe (für Schaltgeräusche)", "", 249).Value = value; OnPropertyChanged(); } }

        /// <summary>
        /// Writes the getters' defaults back through each setter, so each of the 40 steps gets an
        /// explicit Value and raises its own PropertyChanged.
        /// </summary>
        public void SoundSpeedStepsFactoryReset()
        {
            SoundSpeedStep1 = 7;
            SoundSpeedStep2 = 13;
            SoundSpeedStep3 = 19;
            SoundSpeedStep4 = 25;
            SoundSpeedStep5 = 32;
            SoundSpeedStep6 = 38;
            SoundSpeedStep7 = 44;
            SoundSpeedStep8 = 50;
            SoundSpeedStep9 = 56;
            SoundSpeedStep10 = 63;
            SoundSpeedStep11 = 69;
            SoundSpeedStep12 = 75;
            SoundSpeedStep13 = 81;
            SoundSpeedStep14 = 88;
            SoundSpeedStep15 = 94;
            SoundSpeedStep16 = 100;
            SoundSpeedStep17 = 106;
            SoundSpeedStep18 = 112;
            SoundSpeedStep19 = 119;
            SoundSpeedStep20 = 125;
            SoundSpeedStep21 = 131;
            SoundSpeedStep22 = 137;
            SoundSpeedStep23 = 144;
            SoundSpeedStep24 = 150;
            SoundSpeedStep25 = 156;
            SoundSpeedStep26 = 162;
            SoundSpeedStep27 = 168;
            SoundSpeedStep28 = 175;
            SoundSpeedStep29 = 181;
            SoundSpeedStep30 = 187;
            SoundSpeedStep31 = 193;
            SoundSpeedStep32 = 200;
            SoundSpeedStep33 = 206;
            SoundSpeedStep34 = 212;
            SoundSpeedStep35 = 218;
            SoundSpeedStep36 = 224;
            SoundSpeedStep37 = 231;
            SoundSpeedStep38 = 237;
            SoundSpeedStep39 = 243;
            SoundSpeedStep40 = 249;
        }

        /// <summary>
        /// Curve squeal and brake noise are not supported: the Has flags are false, values read 0
        /// and the resets do nothing.
        /// </summary>
        public bool HasSoundSpeedCurveSqueal { get; }
        public ushort SoundSpeedCurveSqueal { get => 0; set => OnPropertyChanged(); }
        public ConfigurationVariable[] SoundSpeedCurveSquealCv { get; }
        public ushort SoundSpeedCurveSquealMaximum { get; } = 1;
        public double SoundSpeedCurveSquealMultiplier { get; } = 1;
        public void SoundSpeedCurveSquealFactoryReset() { }

        public bool HasSoundSpeedBrakeNoise { get; }
        public ushort SoundSpeedBrakeNoise { get => 0; set => OnPropertyChanged(); }
        public ConfigurationVariable[] SoundSpeedBrakeNoiseCv { get; }
        public ushort SoundSpeedBrakeNoiseMaximum { get; } = 1;
        public double SoundSpeedBrakeNoiseMultiplier { get; } = 1;
        public void SoundSpeedBrakeNoiseFactoryReset() { }

        #endregion

        #region IStore

        /// <summary>
        /// Writes the changed CVs to the decoder and, if any sound slot is not stored, also uploads
        /// the sound firmware and sound data. The returned task completes only after the worker
        /// thread signals completion.
        /// </summary>
        public override async Task<bool> OnStoreChangesCommand()
        {
            // Only a DrateViaProgrammer can store. With any other command station the method
            // returns false before any HUD is shown.
            if (!(DecoderInternal.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer commandStation))
                return false;
            // This one HUD argument object is shared with the worker thread, which later changes
            // its Message and HudType and shows it again.
            var hudEventArgs = new ShowHudEventArgs()
            {
                HudType = ShowHudEventArgs.eHudType.Activity,
                Message = BrilaTor.Translation.Translation.GetTranslation("process.writingCV", false)
            };
            Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnShowHud(this, hudEventArgs); });
            // Gives the main thread time to show the HUD before the wait below.
            await Task.Delay(100);
            // Used as a finished signal, not to cancel work: the worker cancels it in its finally
            // block and the caller waits for that. The worker sets error, which is read after the
            // wait.
            var cancellationTokenSource = new CancellationTokenSource();
            var error = false;
            // A Thread running an async lambda gives up the thread at its first await and
            // continues on the pool. The finally block, and with it the signal, therefore runs
            // only when the whole body has finished.
            new Thread(async () =>
            {
                try
                {
                await Task.Delay(100);
                var anySoundslotNotStored = false;
                // GetSoundslots fills the soundslots field, which is then indexed directly. Any
                // slot that is not stored, for example one whose sound data was replaced, turns
                // this store into a full sound upload.
                for (var i = 0; i < GetSoundslots().Length; i++)
                {
                    if (!soundslots[i].IsStored)
                    {
                        anySoundslotNotStored = true;
                        break;
                    }
                }
                // Each key packs the CV address: the index in bits 0 to 15, a CV 1021 page in bits
                // 23 to 30, the page register in bits 39 to 46 and the bank in bits 47 to 54.
                // Example: (2 << 47) | (5 << 39) | 900 decodes to index 900, page 5, bank 2.
                var configurationVariablesWithChange = new List<KeyValuePair<ulong, byte>>();
                configurationVariablesWithChange.AddRange(DecoderInternal.GetConfigurationVariablesWithChange());

                // Writing on the main track starts as allowed only when the decoder supports
                // RailCom. A change to CV 1, 17, 18 or 29, the DCC address and configuration CVs,
                // switches the whole batch to programming mode. So does any change at index 897 or
                // above, unless a sound upload follows.
                var sendOperationsMode = DecoderInternal.IsSupportingRailcom;
                byte bank = 0;
                byte pageRegister = 0;
                byte pageRegisterBank31 = 0;

                foreach (var cv in configurationVariablesWithChange)
                {
                    var index = (ushort)(cv.Key & 0xffff);
                    switch (index)
                    {
                        case 1:
                        case 17:
                        case 18:
                        case 29:
                            sendOperationsMode = false;
                            break;
                    }
                    if (index >= 897 && !anySoundslotNotStored)
                        sendOperationsMode = false;
                }
                // Main-track path: before a CV whose bank or page differs from the last one sent,
                // CV 31 and CV 32 are written with the new bank and page. Both trackers start at
                // 0, so CVs in bank 0, page 0 need no selector write.
                if (sendOperationsMode)
                {
                    foreach (var cv in configurationVariablesWithChange)
                    {
                        byte tryCounter = 0;
                        var written = false;
                        // Each CV gets up to four attempts, with a 300 ms pause after each
                        // failure.
                        while (tryCounter < 4)
                        {
                            tryCounter++;
                            try
                            {
                                var index = (ushort)(cv.Key & 0xffff);
                                var cvBank = (byte)((cv.Key >> 47) & 0xff);
                                var cvPageRegister = (byte)((cv.Key >> 39) & 0xff);
                                if (bank != cvBank || pageRegister != cvPageRegister)
                                {
                                    bank = cvBank;
                                    pageRegister = cvPageRegister;
                                    await commandStation.DccConfigurationVariablePomModeWrite(DecoderInternal.Address, 31, bank);
                                    await commandStation.DccConfigurationVariablePomModeWrite(DecoderInternal.Address, 32, pageRegister);
                                }
                                await commandStation.DccConfigurationVariablePomModeWrite(DecoderInternal.Address, index, cv.Value);
                                written = true;
                                break;
                            }
                            catch (Exception)
                            {
                                await Task.Delay(300);
                            }
                        }
                        // When all four attempts fail, the store stops and reports an error.
                        if (!written)
                        {
                            error = true;
                            return;
                        }
                    }
                }
                else
                {
                    // Programming-track path. Below index 897 the CV 31 and 32 selectors work as
                    // on the main track. At 897 and above, CV 1021 selects the page from bits 23
                    // to 30 instead.
                    foreach (var cv in configurationVariablesWithChange)
                    {
                        byte tryCounter = 0;
                        var written = false;
                        while (tryCounter < 4)
                        {
                            tryCounter++;
                            try
                            {
                                var index = (ushort)(cv.Key & 0xffff);
                                var cvBank = (byte)((cv.Key >> 47) & 0xff);
                                var cvPageRegister = (byte)((cv.Key >> 39) & 0xff);
                                var cvPageRegisterBank31 = (byte)((cv.Key >> 23) & 0xff);
                                if (index < 897)
                                {
                                    if (bank != cvBank || pageRegister != cvPageRegister)
                                    {
                                        bank = cvBank;
                                        pageRegister = cvPageRegister;
                                        await commandStation.DccConfigurationVariableProgModeWrite(31, bank);
                                        await commandStation.DccConfigurationVariableProgModeWrite(32, pageRegister);
                                    }
                                    await commandStation.DccConfigurationVariableProgModeWrite(index, cv.Value);
                                }
                                else
                                {
                                    // When a sound upload follows, CVs from index 897 upward are
                                    // counted as written without being sent.
                                    if (anySoundslotNotStored)
                                    {
                                        written = true;
                                        break;
                                    }
                                    // pageRegisterBank31 starts at 0, so CV 1021 is only sent when
                                    // a CV needs a non-zero page or a different page from the last
                                    // one sent.
                                    if (pageRegisterBank31 != cvPageRegisterBank31)
                                    {
                                        pageRegisterBank31 = cvPageRegisterBank31;
                                        await commandStation.DccConfigurationVariableProgModeWrite(1021, pageRegisterBank31);
                                    }
                                    await commandStation.DccConfigurationVariableProgModeWrite(index, cv.Value);
                                }
                                written = true;
                                break;
                            }
                            catch (Exception)
                            {
                                await Task.Delay(300);
                            }
                        }
                        if (!written)
                        {
                            error = true;
                            return;
                        }
                    }
                }
                // Full sound upload. The sound data is built first, then power is cycled to find
                // which SUSI device answers. The user is asked before a slow transfer, and then
                // firmware and data are written.
                if (anySoundslotNotStored)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        hudEventArgs.Message = BrilaTor.Translation.Translation.GetTranslation("process.preparing", false);
                    });
                    // Built once here, so its length drives the slow-transfer estimate and the
                    // same bytes go to CopySoundData.
                    var soundData = Decoder.GetSoundData().DataFull;
                    // Power is switched off and given 10 s before the programmer is put into
                    // update-over-SUSI mode.
                    commandStation.PowerMode = 0;
                    await Task.Delay(10000);
                    eDrateViaProgrammerSusiPowerDevice? susiDevice = null;
                    await Task.Delay(500);
                    commandStation.Mode = eDrateViaProgrammerPowerMode.UpdateOverSusi;
                    await Task.Delay(300);
                    // When the mSD extension is present, it is tried first. After selecting it and
                    // waiting 2 s, SUSI CV 124 is written with 0 and SUSI CV 3 is read, up to
                    // three times. A read of 162 marks the SD device as found. Any read that
                    // completes ends the loop, and only exceptions lead to another try.
                    if (Array.IndexOf(commandStation.AvailableExtensions, eDrateViaProgrammerExtensions.mSD) >= 0)
                    {
                        commandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.SD;
                        await Task.Delay(2000);
                        for (var trycounter = 3; trycounter > 0; trycounter--)
                        {
                            try
                            {
                                await Task.Delay(100);
                                await commandStation.SusiConfigurationVariableWrite(124, 0);
                                await Task.Delay(100);
                                var val = await commandStation.SusiConfigurationVariableRead(3);
                                if (val.Value == 162)
                                    susiDevice = eDrateViaProgrammerSusiPowerDevice.SD;
                                break;
                            }
                            catch (Exception) { }
                        }
                    }
                    commandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                    // Without a confirmed SD device, the programmer's own SUSI output is tried the
                    // same way, except that a failed CV 124 write does not stop the read in the
                    // same attempt.
                    if (!susiDevice.HasValue)
                    {
                        commandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer;
                        await Task.Delay(300);
                        commandStation.Mode = eDrateViaProgrammerPowerMode.UpdateOverSusi;
                        await Task.Delay(2000);
                        for (var trycounter = 3; trycounter > 0; trycounter--)
                        {
                            try
                            {
                                await Task.Delay(100);
                                await commandStation.SusiConfigurationVariableWrite(124, 0);
                            }
                            catch (Exception) { }
                            try
                            {
                                await Task.Delay(100);
                                var val = await commandStation.SusiConfigurationVariableRead(3);
                                if (val.Value == 162)
                                    susiDevice = eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer;
                                break;
                            }
                            catch (Exception) { }
                        }
                    }
                    commandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                    // Neither device answered, so susiDevice stays null. The estimate divides the
                    // byte count by 2800 and then by 60 in integer steps: 2,000,000 bytes give 714
                    // and then 11, which is above 10, so the user is asked. At 10 or below, the
                    // transfer starts without asking.
                    if (!susiDevice.HasValue)
                    {
                        var time = soundData.Length / 2800 / 60;
                        if (time > 10)
                        {
                            // The worker blocks on cts until the dialog on the main thread is
                            // answered. The HUD is removed so the dialog is visible, and it is
                            // shown again only if the user agrees.
                            var cts = new CancellationTokenSource();
                            var globalCancel = false;
                            commandStation.PowerMode = 0;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                await Task.Delay(300);
                                var r = await Application.Current.MainPage.DisplayAlert(
                                        BrilaTor.Translation.Translation.GetTranslation("dialog.startLowSpeedDataTransferTitle", false),
                                        string.Format(BrilaTor.Translation.Translation.GetTranslation("dialog.startLowSpeedDataTransferMessage", false), time),
                                        BrilaTor.Translation.Translation.GetTranslation("dialog.startLowSpeedDataTransfer", false),
                                        BrilaTor.Translation.Translation.GetTranslation("dialog.cancel", false)
                                );
                                globalCancel = !r;
                                if (!globalCancel)
                                    BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
                                cts.Cancel();
                            });
                            await Task.Delay(300);
                            WaitHandle.WaitAll(new[] { cts.Token.WaitHandle });
                            // Declining signals the caller and returns with error still false, so
                            // nothing is uploaded and no error dialog appears. The outer finally
                            // cancels the same source again, which has no further effect.
                            if (globalCancel)
                            {
                                cancellationTokenSource.Cancel();
                                return;
                            }
                        }
                    }
                    // The HUD switches to a progress display for the firmware and data transfer.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        hudEventArgs.HudType = ShowHudEventArgs.eHudType.Progress;
                        BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
                    });
                    await Task.Delay(300);
                    // Sound firmware is written first, and the data copy runs only when that
                    // succeeds. susiDevice is null here when neither device answered.
                    error = !(await PriteDor.ViewModels.CommandStation.WriteProjectToDecoderViewModel.UpdateSoundFirmware(commandStation, hudEventArgs, susiDevice));
                    if (!error)
                        error = !(await PriteDor.ViewModels.CommandStation.WriteProjectToDecoderViewModel.CopySoundData(commandStation, soundData, hudEventArgs, susiDevice));
                    await Task.Delay(2500);
                    commandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                    // After a successful upload, the replaced flags on the cached wrappers are
                    // cleared, so IsStored again depends only on each slot's stage data position.
                    if (!error)
                    {
                        for (var i = 0; i < GetSoundslots().Length; i++)
                        {
                            soundslots[i].SoundDataReplaced = false;
                        }
                    }
                }
                // A final 3 s pause runs before the finally block signals the caller.
                await Task.Delay(3000);
                }
                catch (Exception)
                {
                    error = true;
                }
                finally
                {
                    cancellationTokenSource.Cancel();
                }
            }).Start();
            // Waits until the worker calls Cancel: at the end, on a cancelled transfer, or after
            // repeated CV failures.
            try
            {
                // Waits without a timeout for the worker's signal. The resulting
                // TaskCanceledException is the normal end and is swallowed.
                await Task.Delay(Timeout.Infinite, cancellationTokenSource.Token);
            }
            catch (TaskCanceledException) { }

            // Decoder details are stored once the worker has finished, whether it failed, was
            // declined or succeeded. The method then returns true in all of these cases; a failure
            // is reported only through the error dialog.
            AsyncHelpers.RunSync(() => DecoderInternal.StoreDecoderDetails());
            Device.BeginInvokeOnMainThread(async () =>
            {
                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                if (error)
                {
                    await Task.Delay(300);
                    await Application.Current.MainPage.DisplayAlert(
                            BrilaTor.Translation.Translation.GetTranslation("dialog.error", false),
                            BrilaTor.Translation.Translation.GetTranslation("dialog.errorProjectMessage", false),
                            BrilaTor.Translation.Translation.GetTranslation("dialog.ok", false)
                    );
                }
            });
            await Task.Delay(300);
            return true;
        }

        #endregion

        #region IFirmwareUpdate

        public override bool HasFirmwareUpdate => true;

        private ConfigurationVariableSusi firmwareSoundConfigurationVariable;

        /// <summary>
        /// Sound firmware version: bank 0, index 901, cached. IsFirmwareSoundUpdateAvailable
        /// combines it with the sub-version below as major.minor.
        /// </summary>
        protected ConfigurationVariableSusi FirmwareSoundConfigurationVariable
        {
            get
            {
                if (firmwareSoundConfigurationVariable is null)
                    firmwareSoundConfigurationVariable =
                            Decoder.GetSusiConfigurationVariable(0, 901, "Versionsnummer");
                return firmwareSoundConfigurationVariable;
            }
        }

        private ConfigurationVariableSusi firmwareSoundSubConfigurationVariable;

        /// <summary>
        /// Sound firmware sub-version: bank 1, index 901, cached.
        /// </summary>
        protected ConfigurationVariableSusi FirmwareSoundSubConfigurationVariable
        {
            get
            {
                if (firmwareSoundSubConfigurationVariable is null)
                    firmwareSoundSubConfigurationVariable =
                            Decoder.GetSusiConfigurationVariable(1, 901, "Unterversionsnummer");
                return firmwareSoundSubConfigurationVariable;
            }
        }

        /// <summary>
        /// Lists only the main processor version, labelled from base.IsFirmwareUpdateAvailable. An
        /// available sound update alone does not change this label, although the
        /// IsFirmwareUpdateAvailable override below does report it.
        /// </summary>
        public override KeyValuePair<string, string>[] FirmwareVersionCurrent => new[] {
            new KeyValuePair<string, string>(
                BrilaTor.Translation.Translation.GetTranslation("label.updateMainProcessor", false),
                string.Format(
                    "{0} - {1}",
                    (FirmwareConfigurationVariable.Value ?? FirmwareConfigurationVariable.DefaultValue).ToString(),
                    BrilaTor.Translation.Translation.GetTranslation((base.IsFirmwareUpdateAvailable) ? "label.updateAvailable" : "label.updateCurrentVersion", false)
                )
            ),
        };

        /// <summary>
        /// Starts LoadFirmware in the background without awaiting it; the catch only covers
        /// starting the task.
        /// </summary>
        public override void CheckFirmwareUpdateAvailable()
        {
            try
            {
                Task.Run(() => { return LoadFirmware(); });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Cached result of the main firmware lookup, shared by LoadFirmware and
        /// InstallFirmwareUpdate.
        /// </summary>
        private SoftwareVersion availableFirmware;

        /// <summary>
        /// Cached sound firmware lookup. IsFirmwareSoundUpdateAvailable and
        /// InstallSoundFirmwareUpdate load it on demand.
        /// </summary>
        private SoftwareVersion availableFirmwareSound;

        /// <summary>
        /// Each version is fetched once through ??=, and a null result is fetched again on the next
        /// call. The main firmware uses the decoder model's FirmwareId and the sound firmware a
        /// fixed id. When at least one is known, FirmwareUpdateAvailable becomes [main, sound] with
        /// an empty string for a missing one; otherwise it is left as it is. It returns true
        /// whenever it finishes.
        /// </summary>
        private async Task<bool> LoadFirmware()
        {
            availableFirmware ??= await SoftwareVersion.GetSoftwareVersion(Decoder.Model.FirmwareId);
            availableFirmwareSound ??= await SoftwareVersion.GetSoftwareVersion("cb4a0545-3261-c82d-a60d-000000032510");
            if (availableFirmware != null || availableFirmwareSound != null)
                FirmwareUpdateAvailable = new[] {
                    availableFirmware is null ? string.Empty : availableFirmware.Version,
                    availableFirmwareSound is null ? string.Empty : availableFirmwareSound.Version
                };
            return true;
        }

        /// <summary>
        /// Completes through a TaskCompletionSource. Without data, the downloaded main firmware is
        /// used, loading it first if needed; with data, that image is written. The continuation
        /// turns an exception into false, and TrySetResult does nothing when a result was already
        /// set.
        /// </summary>
        public override Task<bool> InstallFirmwareUpdate(IProgressState progressState, byte[] data = null)
        {
            var response = new TaskCompletionSource<bool>();
            Task.Run(async () =>
            {
                if (data is null)
                {
                    if (availableFirmware is null)
                        await LoadFirmware();
                    // If no firmware is known even after loading, no update runs and the task
                    // still reports true with the finish message.
                    if (availableFirmware != null)
                    {
                        if (!await Decoder.UpdateFirmware(progressState, null))
                        {
                            response.SetResult(false);
                            return;
                        }
                        // A short pause follows a successful update, before the finish message is
                        // set.
                        await Task.Delay(500);
                    }
                }
                else
                {
                    if (!await Decoder.UpdateFirmware(progressState, data))
                    {
                        response.SetResult(false);
                        return;
                    }
                    await Task.Delay(500);
                }
                progressState.Message = BrilaTor.Translation.Translation.GetTranslation("progress.finish", false);
                response.SetResult(true);
                return;
            }).ContinueWith(t => { if (t.IsFaulted) response.TrySetResult(false); });
            return response.Task;
        }

        /// <summary>
        /// Writes the sound firmware to the given SUSI device through the decoder. When no sound
        /// firmware is available after loading, nothing is written and the task reports true. The
        /// finish message is set only when a progress state was passed.
        /// </summary>
        public Task<bool> InstallSoundFirmwareUpdate(eDrateViaProgrammerSusiPowerDevice? device, IProgressState progressState = null)
        {
            var response = new TaskCompletionSource<bool>();
            Task.Run(async () =>
            {
                if (availableFirmwareSound is null)
                    await LoadFirmware();
                if (availableFirmwareSound != null)
                {
                    if (!await Decoder.UpdateSoundFirmware(device, progressState))
                    {
                        response.SetResult(false);
                        return;
                    }
                }
                if (progressState != null)
                    progressState.Message = BrilaTor.Translation.Translation.GetTranslation("progress.finish", false);
                response.SetResult(true);
                return;
            });
            return response.Task;
        }

        /// <summary>
        /// Either a main update or a sound update counts.
        /// </summary>
        public override bool IsFirmwareUpdateAvailable => base.IsFirmwareUpdateAvailable || IsFirmwareSoundUpdateAvailable;

        private bool? isFirmwareSoundUpdateAvailable = null;

        public bool IsFirmwareSoundUpdateAvailable
        {
            get
            {
                // Computed once per object. The field is set to false before any work, so a failed
                // load leaves it false for later reads. LoadFirmware is run synchronously here if
                // it is needed.
                if (!isFirmwareSoundUpdateAvailable.HasValue)
                {
                    isFirmwareSoundUpdateAvailable = false;
                    if (availableFirmwareSound is null)
                        AsyncHelpers.RunSync(async () => { return await LoadFirmware(); });
                    if (availableFirmwareSound != null)
                        isFirmwareSoundUpdateAvailable =
                            new Version(availableFirmwareSound.Version) > new Version((FirmwareSoundConfigurationVariable.Value ?? FirmwareSoundConfigurationVariable.DefaultValue) + "." + (FirmwareSoundSubConfigurationVariable.Value ?? FirmwareSoundSubConfigurationVariable.DefaultValue) + ".0.0");
                }
                return isFirmwareSoundUpdateAvailable.GetValueOrDefault();
            }
        }

        #endregion

        /// <summary>
        /// Shows a loading HUD and, when the decoder still lacks sound data, fills the samples and
        /// slot contents from the product database. It returns true when nothing had to be loaded
        /// or the load worked, and false otherwise.
        /// </summary>
        public async Task<bool> LoadSoundslotWebData()
        {
            var loaded = false;
            var eventArgs = new ShowHudEventArgs()
            {
                HudType = ShowHudEventArgs.eHudType.Activity,
                Message = BrilaTor.Translation.Translation.GetTranslation("process.loading", false)
            };
            var progressState = new ProgressStateInfo() { Message = eventArgs.Message };
            // Progress changes are forwarded to the HUD on the main thread. A Current change shows
            // the percentage, e.g. Current 50 of Total 200 gives "message - 25 %".
            progressState.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName.Equals("Message"))
                    Device.BeginInvokeOnMainThread(() => { eventArgs.Message = progressState.Message; });
                if (e.PropertyName.Equals("Current"))
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        eventArgs.Message = string.Format("{0} - {1:0} %", progressState.Message, progressState.Current / progressState.Total * 100d);
                    });
            };
            // The HUD is shown before the load check, so it also appears for calls that find
            // nothing to load.
            Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnShowHud(this, eventArgs); });
            await Task.Delay(250);

            // Loading is needed when the first slot has no stages or no samples exist. Otherwise
            // true is returned right away.
            var loadRequired = false;
            if (Decoder.Soundslots != null && Decoder.Soundslots.Length > 0 && ((BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot)Decoder.Soundslots[0]).Stages.Count == 0)
                loadRequired = true;
            if (Decoder.Soundsamples != null && Decoder.Soundsamples.Count == 0)
                loadRequired = true;
            if (!loadRequired)
                return true;

            if (SolderaProduct != null)
            {
                // GetProduct reports progress into progressState. A null product or a null sample
                // list leaves loaded false.
                var product = SolderaProduct.GetProduct(progressState, null);
                if (product != null)
                {
                    var samples = product.SoundsamplesDecrypted;
                    if (samples != null)
                    {
                        // The existing samples are replaced as a whole and stored under the ids
                        // the product gives them.
                        Decoder.Soundsamples.Clear();
                        for (var i = 0; i < samples.Length; i++)
                            Decoder.Soundsamples.Add((uint)samples[i].Id, new BrilaTor.Models.Decoders.Soundsample((uint)samples[i].Id, samples[i].Name, samples[i].DataBytes));
                        for (var i = 0; i < product.Soundslots.Length; i++)
                        {
                            var template = (BrilaTor.Models.SolderaProductDatabase.Soundtemplate)product.Soundslots[i];
                            // 255 marks that no decoder slot has the template's Id, and templates
                            // without a matching slot are skipped.
                            var slotIndex = 255;
                            for (var x = 0; x < Decoder.Soundslots.Count(); x++)
                            {
                                if (Decoder.Soundslots[x].Number == template.Id)
                                {
                                    slotIndex = x;
                                    break;
                                }
                            }
                            if (slotIndex < 255)
                            {
                                // The template name is used only when the slot's own name is empty
                                // or "-", so a name the user gave is kept.
                                if (string.IsNullOrEmpty(Decoder.Soundslots[slotIndex].Name.Translation) || Decoder.Soundslots[slotIndex].Name.Translation.Equals("-"))
                                    Decoder.Soundslots[slotIndex].Name = template.Name;
                                var decoderSoundslot = (BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot)Decoder.Soundslots[slotIndex];
                                decoderSoundslot.IsUnlimited = template.IsUnlimited;
                                decoderSoundslot.IsGlobalAbort = template.IsGlobalAbort;
                                // Missing pitch values become 0 and missing volume limits become
                                // 128.
                                decoderSoundslot.PitchMin = product.Soundslots[i].PitchMin.GetValueOrDefault();
                                decoderSoundslot.PitchMax = product.Soundslots[i].PitchMax.GetValueOrDefault();
                                decoderSoundslot.VolumeMin = product.Soundslots[i].VolumeMin ?? 128;
                                decoderSoundslot.VolumeMax = product.Soundslots[i].VolumeMax ?? 128;
                                // Variables, stages and macros are appended to what the slot
                                // already holds. Stages and macros get a null id map here, unlike
                                // in ReplaceWithTemplate, while the samples above keep their
                                // product ids.
                                foreach (var variable in template.Variables)
                                    decoderSoundslot.Variables.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Variable.FromSolderaProductDatabaseVariable(variable, decoderSoundslot));
                                foreach (var stage in template.Stages)
                                    decoderSoundslot.Stages.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage.FromSolderaProductDatabaseStage(stage, decoderSoundslot, null));
                                foreach (var macro in template.Macros)
                                    decoderSoundslot.Macros.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro.FromSolderaProductDatabaseMacro(macro, decoderSoundslot, null));
                            }
                        }
                        loaded = true;
                    }
                }
            }
            // The warning appears once per process run. The calling thread blocks until the dialog
            // is dismissed, and then the loading HUD is shown again with new arguments.
            if (!loaded && !HasShownSounddataCouldNotLoadedWarning)
            {
                var cts1 = new CancellationTokenSource();
                Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()); });
                await Task.Delay(250);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(
                            BrilaTor.Translation.Translation.GetTranslation("dialog.sounddataCouldNotLoadedTitle", false),
                            BrilaTor.Translation.Translation.GetTranslation("dialog.sounddataCouldNotLoadedMessage", false),
                            BrilaTor.Translation.Translation.GetTranslation("dialog.ok", false)
                    );
                    HasShownSounddataCouldNotLoadedWarning = true;
                    cts1.Cancel();
                });
                await Task.Delay(100);
                WaitHandle.WaitAll(new[] { cts1.Token.WaitHandle });
                Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs()
                    {
                        HudType = ShowHudEventArgs.eHudType.Activity,
                        Message = BrilaTor.Translation.Translation.GetTranslation("process.loading", false)
                    });
                });
                await Task.Delay(250);
            }
            return loaded;
        }

        /// <summary>
        /// Thin wrapper: each property reads or writes the shared Soundsample.
        /// </summary>
        public class Soundfile : ISoundfile
        {
            public BrilaTor.Models.Decoders.Soundsample Soundsample { get; private set; } = null;

            public Soundfile(BrilaTor.Models.Decoders.Soundsample soundsample)
            {
                this.Soundsample = soundsample;
            }

            public uint Id => Soundsample.Id;
            public string Name { get => Soundsample.Name; set => Soundsample.Name = value; }
            public byte[] Data { get => Soundsample.Data; set => Soundsample.Data = value; }
            public double Duration => Soundsample.Duration;
            public byte Volume { get => Soundsample.Volume; set => Soundsample.Volume = value; }

            /// <summary>
            /// The sample's player is set up for each playback and disposed once Play returns.
            /// </summary>
            public async System.Threading.Tasks.Task Play(System.Threading.CancellationToken cancellationToken)
            {
                Soundsample.PlayerInitialize();
                await Soundsample.Play(cancellationToken);
                Soundsample.PlayerDispose();
            }
        }

        /// <summary>
        /// Wraps one decoder slot for the project UI. Project gives ReplaceWithTemplate access to
        /// function keys, and SoundDataReplaced marks a slot whose content needs a sound upload.
        /// </summary>
        public class Soundslot : ISoundslot, System.ComponentModel.INotifyPropertyChanged
        {
            private BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot decoderSoundSlot;

            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot DecoderSoundSlot => decoderSoundSlot;

            public Soundslot(IProject project, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot decoderSoundSlot)
            {
                Project = project;
                this.decoderSoundSlot = decoderSoundSlot;
            }

            public IProject Project { get; }
            public byte Id => DecoderSoundSlot.Number;
            public string Name
            {
                get
                {
                    // Falls back to "SoundSlot n" when reading the translated name throws, for
                    // example when the slot has no name object.
                    try
                    {
                        return DecoderSoundSlot.Name.Translation;
                    }
                    catch (Exception)
                    {
                        return string.Format("SoundSlot {0}", decoderSoundSlot.Number);
                    }
                }
                set
                {
                    // Renaming persists the decoder details right away through the owning decoder.
                    DecoderSoundSlot.Name.Translation = value;
                    (DecoderSoundSlot.Decoder as BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound).StoreDecoderDetails();
                    OnPropertyChanged();
                }
            }

            public bool SoundDataReplaced { get; set; } = false;

            /// <summary>
            /// A slot whose data was replaced is not stored. Otherwise, a slot with stages counts
            /// as stored only when its stage data position is set and non-zero, and a slot without
            /// stages counts as stored. Examples: a position of null or 0 gives false, and 4096
            /// gives true.
            /// </summary>
            public bool IsStored => SoundDataReplaced ? false : (DecoderSoundSlot.Stages.Count > 0 ? (DecoderSoundSlot.DecoderDataStagesPosition ?? 0) != 0 : true);

            public bool HasVolumeDefault { get; } = true;
            public uint VolumeDefaultMaximum { get; } = 255;
            public double VolumeDefaultMultiplier { get; } = 100.0d / 255.0d;

            public byte? Function
            {
                // 254 and 255 read as no key, and writing null stores 255.
                get => (DecoderSoundSlot.FunctionKey == 254 || DecoderSoundSlot.FunctionKey == 255) ? null : DecoderSoundSlot.FunctionKey;
                set => DecoderSoundSlot.FunctionKey = value ?? 255;
            }
            /// <summary>
            /// The setters cut the ushort to a byte, e.g. 300 is stored as 44.
            /// </summary>
            public ushort PitchMin { get => DecoderSoundSlot.PitchMin; set => DecoderSoundSlot.PitchMin = (byte)value; }
            public ushort PitchMax { get => DecoderSoundSlot.PitchMax; set => DecoderSoundSlot.PitchMax = (byte)value; }

            public ConfigurationVariable[] VolumeDefaultCv => new[] {new ConfigurationVariable(DecoderSoundSlot.VolumeDefaultConfigurationVariable)};

            public ushort VolumeDefault { get => DecoderSoundSlot.VolumeDefault; set => DecoderSoundSlot.VolumeDefault = (byte)value; }
            public ushort VolumeMin { get => DecoderSoundSlot.VolumeMin; set => DecoderSoundSlot.VolumeMin = (byte)value; }
            public ushort VolumeMax { get => DecoderSoundSlot.VolumeMax; set => DecoderSoundSlot.VolumeMax = (byte)value; }

            public bool CanEditSoundParts => DecoderSoundSlot.CanReplace;

            /// <summary>
            /// Triggering needs a real command station rather than the VirtualCommandStation, and a
            /// slot whose data is stored on the decoder.
            /// </summary>
            public bool HasTriggerFunctionKey => !(DecoderSoundSlot.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.VirtualCommandStation) && IsStored;

            /// <summary>
            /// Uses the decoder slot's function object, not the Function number. On a
            /// DrateViaProgrammer, the track power is set to digital main first.
            /// </summary>
            public void TriggerFunctionKey()
            {
                if (DecoderSoundSlot.Function != null)
                {
                    if (DecoderSoundSlot.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                        (DecoderSoundSlot.Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain;
                    // A momentary key is held on for 3 s on a background thread and then released,
                    // and TriggerFunctionState follows it. A latching key is toggled once.
                    if (DecoderSoundSlot.Function.IsMoment)
                    {
                        new Thread(() =>
                        {
                            Thread.CurrentThread.IsBackground = true;
                            TriggerFunctionState = true;
                            DecoderSoundSlot.Function.State = true;
                            Thread.Sleep(3000);
                            DecoderSoundSlot.Function.State = false;
                            TriggerFunctionState = false;
                        }).Start();
                    }
                    else
                    {
                        DecoderSoundSlot.Function.State = !DecoderSoundSlot.Function.State;
                        TriggerFunctionState = DecoderSoundSlot.Function.State;
                    }
                }
            }

            /// <summary>
            /// Backing field for TriggerFunctionState; for momentary keys, the trigger thread
            /// writes it.
            /// </summary>
            private bool triggerFunctionState = false;

            public event EventHandler<System.EventArgs> TriggerFunctionStateChanged;

            /// <summary>
            /// The change event fires only when the value actually changes, so setting the same
            /// state raises nothing.
            /// </summary>
            public bool TriggerFunctionState
            {
                get => triggerFunctionState;
                set
                {
                    if (TriggerFunctionState != value)
                    {
                        triggerFunctionState = value;
                        OnTriggerFunctionStateChanged(this, new System.EventArgs());
                    }
                }
            }

            private void OnTriggerFunctionStateChanged(object sender, System.EventArgs e)
            {
                TriggerFunctionStateChanged?.Invoke(sender, e);
            }

            public ISoundslotPart InitSoundslotPart => null;

            /// <summary>
            /// With an id, returns the stage or macro with that id, creating it if missing. Without
            /// an id, the first free id from 1 to 65534 is used, and null is returned if all are
            /// taken. Any type other than Stage is treated as a macro.
            /// </summary>
            public ISoundslotPart AddSoundslotPart(ushort? id, eSoundslotPartType type)
            {
                if (id != null)
                {
                    if (type == eSoundslotPartType.Stage)
                    {
                        var stage = DecoderSoundSlot.GetStageById(id.GetValueOrDefault());
                        if (stage is null)
                        {
                            stage = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage(decoderSoundSlot);
                            stage.Id = id.GetValueOrDefault();
                            DecoderSoundSlot.Stages.Add(stage);
                        }
                        return new SoundslotPart(this, stage);
                    }
                    else
                    {
                        var macro = DecoderSoundSlot.GetMacroById(id.GetValueOrDefault());
                        if (macro is null)
                        {
                            // The macro constructor takes the backing field by reference, so it
                            // works on the field itself rather than on a copy of the reference.
                            macro = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro(ref decoderSoundSlot);
                            macro.Id = id.GetValueOrDefault();
                            DecoderSoundSlot.Macros.Add(macro);
                        }
                        return new SoundslotPart(this, macro);
                    }
                }
                else
                {
                    for (ushort i = 1; i < 65535; i++)
                    {
                        if (type is eSoundslotPartType.Stage)
                        {
                            if (DecoderSoundSlot.GetStageById(i) is null)
                            {
                                var stage = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage(decoderSoundSlot);
                                stage.Id = i;
                                DecoderSoundSlot.Stages.Add(stage);
                                return new SoundslotPart(this, stage);
                            }
                        }
                        else
                        {
                            if (DecoderSoundSlot.GetMacroById(i) is null)
                            {
                                var macro = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro(ref decoderSoundSlot);
                                macro.Id = i;
                                DecoderSoundSlot.Macros.Add(macro);
                                return new SoundslotPart(this, macro);
                            }
                        }
                    }
                }
                return null;
            }

            public ISoundslotPart[] GetSoundslotParts()
            {
                return new SoundslotPart[0];
            }

            public Task<bool> Play(CancellationToken cancellationToken)
            {
                return Task.FromResult(false);
            }

            public void RemoveSoundslotParts(ISoundslotPart soundslotPart)
            {
            }

            public ISoundslotRedirectConditionActionKey[] GetConditionActionKeys()
            {
                return new ISoundslotRedirectConditionActionKey[0];
            }

            public ISoundslotRedirectConditionLineKey[] GetConditionLineKeys()
            {
                return new ISoundslotRedirectConditionLineKey[0];
            }

            /// <summary>
            /// Returns false and changes nothing when the value is equal. Otherwise it stores the
            /// value, runs onChanged and raises PropertyChanged.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", Action onChanged = null)
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;
                backingStore = value;
                onChanged?.Invoke();
                OnPropertyChanged(propertyName);
                return true;
            }

            /// <summary>
            /// Rebuilds the slot from a product template when CanReplace allows it, and returns
            /// false otherwise.
            /// </summary>
            public async Task<bool> ReplaceWithTemplate(BrilaTor.Models.SolderaProductDatabase.Soundtemplate model)
            {
                if (DecoderSoundSlot.CanReplace)
                {
                    DecoderSoundSlot.Stages.Clear();
                    DecoderSoundSlot.Macros.Clear();
                    DecoderSoundSlot.Variables.Clear();
                    await Task.Delay(50);
                    DecoderSoundSlot.Name = model.Name;
                    DecoderSoundSlot.IsGlobalAbort = model.IsGlobalAbort;
                    DecoderSoundSlot.IsUnlimited = model.IsUnlimited;
                    // The volume limits are reset to 128 rather than taken from the template.
                    DecoderSoundSlot.VolumeMin = 128;
                    DecoderSoundSlot.VolumeMax = 128;
                    // New samples get ids after the highest existing one, starting at 1: ids {0,
                    // 3, 7} give 8, 9 and so on. The map from template sample id to new id is
                    // handed to the stage and macro conversion so they refer to the added samples.
                    // Existing samples are kept, and a template that lists one sample id twice
                    // makes Dictionary.Add throw.
                    Dictionary<int, uint> dictionary = new Dictionary<int, uint>();
                    uint nextFreeId = 1;
                    foreach (var soundsample in DecoderSoundSlot.Decoder.Soundsamples)
                        if (soundsample.Value.Id >= nextFreeId)
                            nextFreeId = soundsample.Value.Id + 1;
                    foreach (var sample in model.SoundsamplesDecrypted)
                    {
                        DecoderSoundSlot.Decoder.Soundsamples.Add(nextFreeId, BrilaTor.Models.Decoders.Soundsample.FromSolderaProductDatabaseSoundsample(nextFreeId, sample));
                        dictionary.Add(sample.Id, nextFreeId);
                        nextFreeId++;
                    }
                    foreach (var variable in model.Variables)
                        DecoderSoundSlot.Variables.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Variable.FromSolderaProductDatabaseVariable(variable, DecoderSoundSlot));
                    foreach (var stage in model.Stages)
                        DecoderSoundSlot.Stages.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage.FromSolderaProductDatabaseStage(stage, DecoderSoundSlot, dictionary));
                    foreach (var macro in model.Macros)
                        DecoderSoundSlot.Macros.Add(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro.FromSolderaProductDatabaseMacro(macro, DecoderSoundSlot, dictionary));
                    // Marks the slot for upload, so the next store sends firmware and sound data.
                    SoundDataReplaced = true;
                    OnPropertyChanged("Name");
                    // Function key details are copied only when the template names a key, the slot
                    // has a function and the project provides function keys. The key whose Number
                    // equals this slot's Function gets the template name and, for each protocol it
                    // supports, the template's icon and momentary flag.
                    if (model.FunctionKey != null && DecoderSoundSlot.Function != null && Project is IFunctionKeys)
                    {
                        var functionKeys = (Project as IFunctionKeys).GetFunctionKeys();
                        IFunctionKey oldFunctionKey = null;
                        for (var i = 0; i < functionKeys.Length; i++)
                        {
                            if (functionKeys[i].Number == Function)
                            {
                                oldFunctionKey = functionKeys[i];
                                break;
                            }
                        }
                        DecoderSoundSlot.Function.Name = model.FunctionKeyName;
                        if (oldFunctionKey != null)
                            oldFunctionKey.Name = model.FunctionKeyName.Translation;
                        if (oldFunctionKey is IRailcomFunction)
                        {
                            (oldFunctionKey as IRailcomFunction).FunctionRailComIcon = model.FunctionKeyIconRailcom;
                            (oldFunctionKey as IRailcomFunction).IsFunctionMoment = model.FunctionKeyIsMoment;
                        }
                        if (oldFunctionKey is IMfxFunction)
                        {
                            (oldFunctionKey as IMfxFunction).FunctionMfxIcon = model.FunctionKeyIconMfx;
                            (oldFunctionKey as IMfxFunction).IsFunctionMoment = model.FunctionKeyIsMoment;
                        }
                    }
                    // Clears the slot's decoder data position after the rebuild.
                    DecoderSoundSlot.DecoderDataPositionClear();
                    return true;
                }
                return false;
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Wraps either a stage or a macro of a slot. Each constructor sets one of them and copies
        /// its Id and type.
        /// </summary>
        public class SoundslotPart : ISoundslotPart
        {
            public ISoundslot Soundslot { get; }
            public ushort Id { get; private set; } = 0;
            public bool IsLoop { get; set; } = false;
            public int MaximumLoops { get; set; }
            public bool IsDriveLocked
            {
                // Reads the stage when present and the macro otherwise; the setter ignores a part
                // that has neither.
                get => SoundslotStage is null ? SoundslotMacro.IsDriveLock : SoundslotStage.IsDriveLock;
                set
                {
                    if (SoundslotStage != null)
                        SoundslotStage.IsDriveLock = value;
                    else if (SoundslotMacro != null)
                        SoundslotMacro.IsDriveLock = value;
                }
            }
            public eSoundslotPartType SoundslotPartType { get; private set; } = eSoundslotPartType.Stage;

            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage SoundslotStage { get; private set; } = null;
            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro SoundslotMacro { get; private set; } = null;

            /// <summary>
            /// True for ChuffSeq and ChuffLoop macros. Stages read false and ignore writes.
            /// </summary>
            public bool IsSteamSynchron
            {
                get => SoundslotMacro == null ? false : (SoundslotMacro.Type == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.ChuffSeq ||
                    SoundslotMacro.Type == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.ChuffLoop);
                set
                {
                    if (SoundslotMacro != null)
                    {
                        // The setter keeps the sequence or loop kind and only switches chuff on or
                        // off. Sequence and ChuffSeq map to ChuffSeq or Sequence, and every other
                        // type maps to ChuffLoop or LoopCycle. Example: LoopCycle set to true
                        // becomes ChuffLoop.
                        if (SoundslotMacro.Type == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.Sequence ||
                            SoundslotMacro.Type == BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.ChuffSeq)
                            SoundslotMacro.Type = value ? BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.ChuffSeq : BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.Sequence;
                        else
                            SoundslotMacro.Type = value ? BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.ChuffLoop : BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eMacroType.LoopCycle;
                    }
                }
            }

            public SoundslotPart(Soundslot soundslot, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage soundslotStage)
            {
                Soundslot = soundslot;
                this.SoundslotStage = soundslotStage;
                this.Id = soundslotStage.Id;
                SoundslotPartType = eSoundslotPartType.Stage;
            }

            public SoundslotPart(Soundslot soundslot, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Macro soundslotMacro)
            {
                Soundslot = soundslot;
                this.SoundslotMacro = soundslotMacro;
                this.Id = soundslotMacro.Id;
                SoundslotPartType = eSoundslotPartType.Macro;
            }

            /// <summary>
            /// Wraps each transition of the stage or macro in a new SoundslotRedirect.
            /// </summary>
            public ISoundslotRedirectCondition[] GetRedirectConditions()
            {
                var list = new List<ISoundslotRedirectCondition>();
                if (SoundslotStage != null)
                    foreach (var redirect in SoundslotStage.Transitions)
                        list.Add(new SoundslotRedirect(this, redirect));
                if (SoundslotMacro != null)
                    foreach (var redirect in SoundslotMacro.Transitions)
                        list.Add(new SoundslotRedirect(this, redirect));
                return list.ToArray();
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
                return new ISoundslotPart[0];
            }

            public ISoundslotPart AddSubPart(ushort? id)
            {
                return null;
            }

            public void RemoveSubPart(ISoundslotPart subPart)
            {
            }
        }

        /// <summary>
        /// Exposes one transition of a part. Name shows the priority as text and ignores writes.
        /// </summary>
        public class SoundslotRedirect : ISoundslotRedirectCondition
        {
            private SoundslotPart soundslotPart;

            public ISoundslotPart SoundslotPart => soundslotPart;

            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Transition Redirect { get; private set; }

            public SoundslotRedirect(SoundslotPart soundslotPart, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Transition redirect)
            {
                this.soundslotPart = soundslotPart;
                this.Redirect = redirect;
            }

            public string Name { get => Redirect.Priority.ToString(); set { } }
            public ushort Priority { get => Redirect.Priority; set => Redirect.Priority = value; }
            public bool IsImmediate { get => Redirect.IsImmediate; set => Redirect.IsImmediate = value; }
            public ISoundslotPart Destination
            {
                get
                {
                    // Wraps TargetStage, or the target macro when the redirect has no stage.
                    if (Redirect.TargetStage != null)
                        return new SoundslotPart(soundslotPart.Soundslot as Soundslot, Redirect.TargetStage);
                    return Redirect.TargetMacro is null ? null : new SoundslotPart(soundslotPart.Soundslot as Soundslot, Redirect.TargetMacro);
                }
                set
                {
                    // One target: setting a stage clears the macro id, and setting a macro the stage id.
                    if (value.SoundslotPartType == eSoundslotPartType.Stage)
                    {
                        Redirect.TargetStageId = value.Id;
                        Redirect.TargetMacroId = 0;
                    }
                    else if (value.SoundslotPartType == eSoundslotPartType.Macro)
                    {
                        Redirect.TargetMacroId = value.Id;
                        Redirect.TargetStageId = 0;
                    }
                }
            }

            public ISoundslotRedirectConditionAction AddRedirectConditionAction()
            {
                return null;
            }

            public ISoundslotRedirectConditionLine AddRedirectConditionLine()
            {
                return null;
            }

            public ISoundslotRedirectConditionAction[] GetRedirectConditionActions()
            {
                return new ISoundslotRedirectConditionAction[0];
            }

            /// <summary>
            /// Wraps each condition of the transition. The wrappers keep the condition but report
            /// default values.
            /// </summary>
            public ISoundslotRedirectConditionLine[] GetRedirectConditionLines()
            {
                var list = new List<ISoundslotRedirectConditionLine>();
                for (var i = 0; i < Redirect.Conditions.Count; i++)
                    list.Add(new SoundslotRedirectCondition(soundslotPart.Soundslot, Redirect.Conditions[i]));
                return list.ToArray();
            }

            public void RemoveRedirectConditionAction(ISoundslotRedirectConditionAction redirectConditionAction)
            {
            }

            public void RemoveRedirectConditionLine(ISoundslotRedirectConditionLine redirectConditionLine)
            {
            }
        }

        private class SoundslotRedirectCondition : ISoundslotRedirectConditionLine
        {
            public ISoundslot Soundslot { get; private set; }

            public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Condition Condition { get; private set; }

            public SoundslotRedirectCondition(ISoundslot soundslot, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Condition condition)
            {
                this.Soundslot = soundslot;
                this.Condition = condition;
            }

            public ISoundslotRedirectConditionLineKey Key { get => null; set { } }
            public eSoundslotRedirectConditionLineComparator Comparator { get => default; set { } }
            public KeyValuePair<eSoundslotResultType, object> Result { get => default; set { } }

            ISoundslotRedirectCondition ISoundslotRedirectConditionLine.SoundslotRedirectCondition => null;
        }

        private class SoundslotRedirectAction : ISoundslotRedirectConditionAction
        {
            public ISoundslotRedirectCondition SoundslotRedirectCondition => null;

            public ISoundslotRedirectConditionActionKey Key { get => null; set { } }
            public eSoundslotRedirectConditionLineOperator Operator { get => default; set { } }
            public KeyValuePair<eSoundslotResultType, object> Value { get => default; set { } }
        }

        /// <summary>
        /// Left-pads the value with zeros, keeps the last eight characters and stores them as four
        /// two-digit pairs in bank 2, indexes 934 to 937. Example: "12345" becomes "00012345", so
        /// the CVs get 0, 1, 23 and 45, and "123456789" keeps "23456789". byte.Parse throws on
        /// non-digits, after the base value has already been set.
        /// </summary>
        public override string SolderaArticleNumber
        {
            get => base.SolderaArticleNumber;
            set
            {
                value = "00000000" + value;
                value = value.Substring(value.Length - 8);
                base.SolderaArticleNumber = value;
                Decoder.GetSusiConfigurationVariable(2, 934, "Soldera Article Number #1").Value = byte.Parse(value.Substring(0, 2));
                Decoder.GetSusiConfigurationVariable(2, 935, "Soldera Article Number #2").Value = byte.Parse(value.Substring(2, 2));
                Decoder.GetSusiConfigurationVariable(2, 936, "Soldera Article Number #3").Value = byte.Parse(value.Substring(4, 2));
                Decoder.GetSusiConfigurationVariable(2, 937, "Soldera Article Number #4").Value = byte.Parse(value.Substring(6, 2));
            }
        }

        /// <summary>
        /// Splits the version into a high byte and a low byte for indexes 938 and 939: 300 gives 1
        /// and 44.
        /// </summary>
        public override int SolderaArticleVersion
        {
            get => base.SolderaArticleVersion;
            set
            {
                base.SolderaArticleVersion = value;
                Decoder.GetSusiConfigurationVariable(2, 938, "Soldera Article Version #1").Value = (byte)(value / 256);
                Decoder.GetSusiConfigurationVariable(2, 939, "Soldera Article Version #2").Value = (byte)(value & 255);
            }
        }

        /// <summary>
        /// For sound decoders only, the encoded name is written to 28 CVs in bank 5, indexes 904 to
        /// 931. Missing bytes become 0, and bytes past 28 are dropped.
        /// </summary>
        public override string RailComLocomotiveName
        {
            get => base.RailComLocomotiveName;
            set
            {
                base.RailComLocomotiveName = value;
                if (IsSound)
                {
                    var data = BrilaTor.Helpers.RailCom.EncodeRailcomName(value);
                    for (ushort i = 0; i < 28; i++)
                    {
                        byte b = 0;
                        if (data.Length > i)
                            b = data[i];
                        Decoder.GetSusiConfigurationVariable(5, (ushort)(904 + i), string.Format("Railcom Name #{0}", i + 1)).Value = b;
                    }
                }
            }
        }

        public override BrilaTor.Enums.RailCom.eEsuLocoType RailComLocomotiveType
        {
            get => base.RailComLocomotiveType;
            set
            {
                base.RailComLocomotiveType = value;
                // Maps the RailCom locomotive type to bank 5, index 900: steam 32, diesel 64,
                // electric 128, misc 192 and anything else 0.
                switch (value)
                {
                    case BrilaTor.Enums.RailCom.eEsuLocoType.LOCO_TYPE_STEAM:
                        Decoder.GetSusiConfigurationVariable(5, 900, "Railcom Loco Type").Value = 32;
                        break;
                    case BrilaTor.Enums.RailCom.eEsuLocoType.LOCO_TYPE_DIESEL:
                        Decoder.GetSusiConfigurationVariable(5, 900, "Railcom Loco Type").Value = 64;
                        break;
                    case BrilaTor.Enums.RailCom.eEsuLocoType.LOCO_TYPE_ELECTRIC:
                        Decoder.GetSusiConfigurationVariable(5, 900, "Railcom Loco Type").Value = 128;
                        break;
                    case BrilaTor.Enums.RailCom.eEsuLocoType.LOCO_TYPE_MISC:
                        Decoder.GetSusiConfigurationVariable(5, 900, "Railcom Loco Type").Value = 192;
                        break;
                    default:
                        Decoder.GetSusiConfigurationVariable(5, 900, "Railcom Loco Type").Value = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Stores the icon value as three bytes, high to low, in bank 5, indexes 901 to 903:
        /// 0x012345 gives 0x01, 0x23 and 0x45. Bits above 23 are not stored.
        /// </summary>
        public override BrilaTor.Enums.RailCom.eEsuLocoIcon RailComLocomotiveIcon
        {
            get => base.RailComLocomotiveIcon;
            set
            {
                base.RailComLocomotiveIcon = value;
                Decoder.GetSusiConfigurationVariable(5, 901, "Railcom Loco Icon #1").Value = (byte)(((uint)value >> 16) & 255);
                Decoder.GetSusiConfigurationVariable(5, 902, "Railcom Loco Icon #2").Value = (byte)(((uint)value >> 8) & 255);
                Decoder.GetSusiConfigurationVariable(5, 903, "Railcom Loco Icon #3").Value = (byte)((uint)value & 255);
            }
        }

        /// <summary>
        /// Extends the base export with the sound behavior, all 40 speed steps, each sample keyed
        /// as on the decoder and each slot keyed by its number. The function key fields are null
        /// when no key is set.
        /// </summary>
        protected override BrilaTor.Files.LocomotiveProgrammingFile GetLocomotiveProgrammingFile()
        {
            var file = base.GetLocomotiveProgrammingFile();
            // Waits for the web data to finish loading before the export reads it.
            AsyncHelpers.RunSync(() => LoadSoundslotWebData());
            file.Information.Type = BrilaTor.Enums.eDecoderModel.Soldera4_1S;
            file.Behavior.Sound.FunctionKeyForSoundFader = FunctionKeyForSoundFader == null ? null : (ushort?)FunctionKeyForSoundFader.Number;
            file.Behavior.Sound.FunctionKeyForVolumeControl = FunctionKeyForVolumeControl == null ? null : (ushort?)FunctionKeyForVolumeControl.Number;
            file.Behavior.Sound.VolumeControlViaPotentiometerEnabled = IsVolumeControlByPotentiometer;
            file.Behavior.Sound.VolumeMaximum = MaxVolumeDefault;
            file.Behavior.Sound.VolumeDefault = VolumeDefault;
            file.Behavior.Sound.SoundSpeedSteps = new List<byte?>() {
                SoundSpeedStep1, SoundSpeedStep2, SoundSpeedStep3, SoundSpeedStep4, SoundSpeedStep5, SoundSpeedStep6, SoundSpeedStep7, SoundSpeedStep8, SoundSpeedStep9, SoundSpeedStep10,
                SoundSpeedStep11, SoundSpeedStep12, SoundSpeedStep13, SoundSpeedStep14, SoundSpeedStep15, SoundSpeedStep16, SoundSpeedStep17, SoundSpeedStep18, SoundSpeedStep19, SoundSpeedStep20,
                SoundSpeedStep21, SoundSpeedStep22, SoundSpeedStep23, SoundSpeedStep24, SoundSpeedStep25, SoundSpeedStep26, SoundSpeedStep27, SoundSpeedStep28, SoundSpeedStep29, SoundSpeedStep30,
                SoundSpeedStep31, SoundSpeedStep32, SoundSpeedStep33, SoundSpeedStep34, SoundSpeedStep35, SoundSpeedStep36, SoundSpeedStep37, SoundSpeedStep38, SoundSpeedStep39, SoundSpeedStep40,
            };
            foreach (var sample in Decoder.Soundsamples)
                file.Soundsamples.Add(
                        sample.Key,
                        new BrilaTor.Files.LocomotiveProgrammingFile.Soundsample()
                        {
                            Id = sample.Value.Id,
                            Name = sample.Value.Name,
                            Data = sample.Value.Data
                        }
                );
            foreach (var slot in Decoder.Soundslots)
                file.Soundslots.Add(slot.Number, slot.ToLocomotiveProgrammingFileSoundslot(file));
            return file;
        }

        /// <summary>
        /// Reset options offered to the user. ResetAdvancedSettings handles resetAdvancedCvSound
        /// itself and passes the options to the base.
        /// </summary>
        public override string[] ResetAvailableAdvancedSettings { get => new[] { "resetAdvancedCvBasis", "resetAdvancedCvRailcom", "resetAdvancedCvFunctionMapping", "resetAdvancedCvSound", "resetAdvancedCvBlinkGenerators" }; }

        /// <summary>
        /// The sound reset needs a DrateViaProgrammer; with another command station, false is
        /// returned and the base resets do not run either. Any exception also gives false.
        /// </summary>
        public override async Task<bool> ResetAdvancedSettings(string[] options)
        {
            try
            {
                if (options.Length > 0 && Array.IndexOf(options, "resetAdvancedCvSound") >= 0)
                {
                    if (Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                    {
                        // The programmer is switched to PomMfxCv mode, with 500 ms to settle,
                        // unless it is already in that mode.
                        if ((Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).Mode != eDrateViaProgrammerPowerMode.PomMfxCv)
                        {
                            (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).Mode = eDrateViaProgrammerPowerMode.PomMfxCv;
                            await Task.Delay(500);
                        }
                        try
                        {
                            // CV 1021 is written with 0 twice and CV 905 with 1. Failures of these
                            // writes are ignored and followed by short pauses, and then the local
                            // sound CVs are reset to factory values.
                            await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(1021, 0);
                            await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(1021, 0);
                        }
                        catch (Exception) { }
                        finally
                        {
                            await Task.Delay(50);
                        }
                        try
                        {
                            await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(905, 1);
                        }
                        catch (Exception) { }
                        finally
                        {
                            await Task.Delay(300);
                        }
                    }
                    else
                        return false;
                    Decoder.ResetToBasicSoundCvsToFactory();
                }
                return await base.ResetAdvancedSettings(options);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
