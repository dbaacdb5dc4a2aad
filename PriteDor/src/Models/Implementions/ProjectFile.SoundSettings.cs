/*
 * Presents a project's sound settings. Each setting value is kept in the stored project data,
 * mostly under File.Behavior.Sound, and each write is also passed to DecoderInternal when it
 * implements the matching sound interface (ISoundRandomizer, ISounds, ISoundVolumeControl or
 * ISoundFader). Reading a setting comes from the stored data, with a fixed default when the stored
 * field is null. Capability flags, maximums, multipliers and CV lists come only from the decoder
 * model; without the interface they fall back to false, a fixed number or null. A stored value
 * therefore survives a decoder that lacks support, and it stays in step with the decoder only
 * through these setters.
 */
using System.Collections.Generic;
using System.Linq;
using PriteDor.Interfaces;
using System.Xml.Serialization;
using System.ComponentModel;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Interfaces.Project.MotorControlTheory;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent, IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings, IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic, IConnectors, IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit, IWatchdog, ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint, IConfigurationVariables, IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {
        /// <summary>
        /// Builds a new array on every call by wrapping each entry of File.Soundslots in a new
        /// Soundslot bound to this project. The order follows the dictionary's key enumeration, and
        /// an empty dictionary yields an empty array.
        /// </summary>
        public ISoundslot[] GetSoundslots()
        {
            var result = new List<Soundslot>();

            foreach (var id in File.Soundslots.Keys)
                result.Add(new Soundslot(this, File.Soundslots[id]));

            return result.ToArray();
        }

        /// <summary>
        /// The randomizer members all use the same test: when DecoderInternal does not implement
        /// ISoundRandomizer, each one returns a fixed fallback instead of throwing.
        /// </summary>
        public bool HasSoundRandomizer
        {
            get
            {
                if (!(DecoderInternal is ISoundRandomizer decoder)) return false;

                return decoder.HasSoundRandomizer;
            }
        }
        public double SoundRandomizerMultiplier
        {
            get
            {
                // Fallback multiplier used when there is no randomizer-capable decoder.
                if (!(DecoderInternal is ISoundRandomizer decoder)) return 0.1d;

                return decoder.SoundRandomizerMultiplier;
            }
        }
        /// <summary>
        /// Reads 40 when no value is stored. The setter stores only the low 8 bits because of the
        /// byte cast. For example, 300 is kept as 44 (300 − 256), while the decoder still receives
        /// the full 300.
        /// </summary>
        public ushort SoundRandomizerMinimum
        {
            get { return File.Behavior.Sound.RandomizerMinimum ?? 40; }
            set
            {
                File.Behavior.Sound.RandomizerMinimum = (byte)value;

                if (DecoderInternal is ISoundRandomizer decoder) decoder.SoundRandomizerMinimum = value;
            }
        }
        /// <summary>
        /// Without decoder support this reports 255, the largest value the byte-sized stored field
        /// can hold.
        /// </summary>
        public uint SoundRandomizerMinimumMaximum
        {
            get
            {
                if (!(DecoderInternal is ISoundRandomizer decoder)) return 255;

                return decoder.SoundRandomizerMinimumMaximum;
            }
        }
        /// <summary>
        /// Returns null rather than an empty array when the decoder lacks ISoundRandomizer, so
        /// callers must check for null.
        /// </summary>
        public ConfigurationVariable[] SoundRandomizerMinimumCv
        {
            get
            {
                if (!(DecoderInternal is ISoundRandomizer decoder)) return null;

                return decoder.SoundRandomizerMinimumCv;
            }
        }
        /// <summary>
        /// Reads 80 when unset. Writes are truncated to a byte in the file and passed unchanged to
        /// the decoder, in the same way as SoundRandomizerMinimum.
        /// </summary>
        public ushort SoundRandomizerMaximum
        {
            get { return File.Behavior.Sound.RandomizerMaximum ?? 80; }
            set
            {
                File.Behavior.Sound.RandomizerMaximum = (byte)value;

                if (DecoderInternal is ISoundRandomizer decoder) decoder.SoundRandomizerMaximum = value;
            }
        }
        /// <summary>
        /// Fallback of 255 matches the byte range of the stored maximum.
        /// </summary>
        public uint SoundRandomizerMaximumMaximum
        {
            get
            {
                if (!(DecoderInternal is ISoundRandomizer decoder)) return 255;

                return decoder.SoundRandomizerMaximumMaximum;
            }
        }
        /// <summary>
        /// Null without randomizer support, as with the minimum's CV list.
        /// </summary>
        public ConfigurationVariable[] SoundRandomizerMaximumCv
        {
            get
            {
                if (!(DecoderInternal is ISoundRandomizer decoder)) return null;

                return decoder.SoundRandomizerMaximumCv;
            }
        }

        /// <summary>
        /// These four are plain auto-properties: their values live only in this object and are
        /// neither written to File nor forwarded to the decoder.
        /// </summary>
        public byte SoundShare1 { get; set; }
        public byte SoundShare2 { get; set; }
        public byte SoundShare3 { get; set; }
        public byte SoundShare4 { get; set; }

        /// <summary>
        /// Reads 128 when no default volume is stored. A write goes to the file first and then to
        /// the decoder if it implements ISounds.
        /// </summary>
        public byte VolumeDefault
        {
            get { return File.Behavior.Sound.VolumeDefault ?? 128; }
            set
            {
                File.Behavior.Sound.VolumeDefault = value;

                if (DecoderInternal is ISounds decoder) decoder.VolumeDefault = value;
            }
        }
        /// <summary>
        /// Null when the decoder lacks ISounds. The other ISounds CV lists in this class follow the
        /// same rule.
        /// </summary>
        public ConfigurationVariable[] VolumeDefaultCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.VolumeDefaultCv;
            }
        }
        /// <summary>
        /// Without ISounds the upper bound is 255, the full byte range of VolumeDefault.
        /// </summary>
        public uint VolumeDefaultMaximum
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return 255;

                return decoder.VolumeDefaultMaximum;
            }
        }
        public double VolumeDefaultMultiplier
        {
            get
            {
                // Fallback multiplier for display. Multiplied by the fallback maximum of 255 it
                // gives about 100, since 255 × 0.39215686 ≈ 100.
                if (!(DecoderInternal is ISounds decoder)) return 0.39215686d;

                return decoder.VolumeDefaultMultiplier;
            }
        }

        /// <summary>
        /// False without ISounds. In that case the usage and size members below both report 0.
        /// </summary>
        public bool HasSoundStorageUsage
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasSoundStorageUsage;
            }
        }
        /// <summary>
        /// The optional list of slots is passed straight through to the decoder, which decides how
        /// they affect the total. Without ISounds the result is 0 whatever is passed.
        /// </summary>
        public double GetSoundStorageUsed(ISoundslot[] skipedSoundslots = null)
        {
            if (!(DecoderInternal is ISounds decoder)) return 0;

            return decoder.GetSoundStorageUsed(skipedSoundslots);
        }
        /// <summary>
        /// Returns 0 without ISounds. A ratio of used to size would then be 0/0, which for double
        /// is NaN.
        /// </summary>
        public double SoundStorageSize
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return 0;

                return decoder.SoundStorageSize;
            }
        }

        /// <summary>
        /// The capability flags for the drive and coupling switches below are false without
        /// ISounds, even though the switches themselves still read and write stored values.
        /// </summary>
        public bool HasSoundSettingDriveLockEnabled
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasSoundSettingDriveLockEnabled;
            }
        }
        /// <summary>
        /// This switch and the analog, stop, hold, slow and coupling switches all read true when
        /// nothing is stored. Each setter writes the file first and then the decoder.
        /// </summary>
        public bool IsSoundSettingDriveLockEnabled
        {
            get { return File.Behavior.Sound.SettingDriveLockEnabled ?? true; }
            set
            {
                File.Behavior.Sound.SettingDriveLockEnabled = value;

                if (DecoderInternal is ISounds decoder) decoder.IsSoundSettingDriveLockEnabled = value;
            }
        }
        public ConfigurationVariable[] IsSoundSettingDriveLockEnabledCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.IsSoundSettingDriveLockEnabledCv;
            }
        }
        /// <summary>
        /// Capability of the analog drive-lock switch; false without ISounds.
        /// </summary>
        public bool HasSoundSettingDriveLockAnalogEnabled
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasSoundSettingDriveLockAnalogEnabled;
            }
        }
        /// <summary>
        /// Defaults to true when unset, like the other drive switches.
        /// </summary>
        public bool IsSoundSettingDriveLockAnalogEnabled
        {
            get { return File.Behavior.Sound.SettingDriveLockAnalogEnabled ?? true; }
            set
            {
                File.Behavior.Sound.SettingDriveLockAnalogEnabled = value;

                if (DecoderInternal is ISounds decoder) decoder.IsSoundSettingDriveLockAnalogEnabled = value;
            }
        }
        public ConfigurationVariable[] IsSoundSettingDriveLockAnalogEnabledCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.IsSoundSettingDriveLockAnalogEnabledCv;
            }
        }

        /// <summary>
        /// Capability of the drive-stop switch; false without ISounds.
        /// </summary>
        public bool HasSoundSettingDriveStopEnabled
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasSoundSettingDriveStopEnabled;
            }
        }
        /// <summary>
        /// Defaults to true when unset; writes go to the file and then to an ISounds decoder.
        /// </summary>
        public bool IsSoundSettingDriveStopEnabled
        {
            get { return File.Behavior.Sound.SettingDriveStopEnabled ?? true; }
            set
            {
                File.Behavior.Sound.SettingDriveStopEnabled = value;

                if (DecoderInternal is ISounds decoder) decoder.IsSoundSettingDriveStopEnabled = value;
            }
        }
        public ConfigurationVariable[] IsSoundSettingDriveStopEnabledCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.IsSoundSettingDriveStopEnabledCv;
            }
        }

        /// <summary>
        /// Capability of the drive-hold switch; false without ISounds.
        /// </summary>
        public bool HasSoundSettingDriveHoldEnabled
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasSoundSettingDriveHoldEnabled;
            }
        }
        /// <summary>
        /// Defaults to true when unset.
        /// </summary>
        public bool IsSoundSettingDriveHoldEnabled
        {
            get { return File.Behavior.Sound.SettingDriveHoldEnabled ?? true; }
            set
            {
                File.Behavior.Sound.SettingDriveHoldEnabled = value;

                if (DecoderInternal is ISounds decoder) decoder.IsSoundSettingDriveHoldEnabled = value;
            }
        }
        public ConfigurationVariable[] IsSoundSettingDriveHoldEnabledCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.IsSoundSettingDriveHoldEnabledCv;
            }
        }

        /// <summary>
        /// Capability of the drive-slow switch; false without ISounds.
        /// </summary>
        public bool HasSoundSettingDriveSlowEnabled
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasSoundSettingDriveSlowEnabled;
            }
        }
        /// <summary>
        /// Defaults to true when unset.
        /// </summary>
        public bool IsSoundSettingDriveSlowEnabled
        {
            get { return File.Behavior.Sound.SettingDriveSlowEnabled ?? true; }
            set
            {
                File.Behavior.Sound.SettingDriveSlowEnabled = value;

                if (DecoderInternal is ISounds decoder) decoder.IsSoundSettingDriveSlowEnabled = value;
            }
        }
        public ConfigurationVariable[] IsSoundSettingDriveSlowEnabledCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.IsSoundSettingDriveSlowEnabledCv;
            }
        }

        /// <summary>
        /// Capability of the coupling sound switch; false without ISounds.
        /// </summary>
        public bool HasSoundSettingCouplingEnabled
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasSoundSettingCouplingEnabled;
            }
        }
        /// <summary>
        /// Defaults to true when unset, like the drive switches.
        /// </summary>
        public bool IsSoundSettingCouplingEnabled
        {
            get { return File.Behavior.Sound.SettingCouplingEnabled ?? true; }
            set
            {
                File.Behavior.Sound.SettingCouplingEnabled = value;

                if (DecoderInternal is ISounds decoder) decoder.IsSoundSettingCouplingEnabled = value;
            }
        }
        public ConfigurationVariable[] IsSoundSettingCouplingEnabledCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.IsSoundSettingCouplingEnabledCv;
            }
        }

        /// <summary>
        /// Capability of the wheel sensor option; false without ISounds.
        /// </summary>
        public bool HasSoundSettingUseWheelSensor
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasSoundSettingUseWheelSensor;
            }
        }
        /// <summary>
        /// Unlike the other sound switches, this value lives in File.Behavior rather than
        /// File.Behavior.Sound, and it reads false when unset.
        /// </summary>
        public bool IsSoundSettingUseWheelSensor
        {
            get { return File.Behavior.LocoHasWheelSensor ?? false; }
            set
            {
                File.Behavior.LocoHasWheelSensor = value;

                if (DecoderInternal is ISounds decoder) decoder.IsSoundSettingUseWheelSensor = value;
            }
        }
        public ConfigurationVariable[] IsSoundSettingUseWheelSensorCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.IsSoundSettingUseWheelSensorCv;
            }
        }

        /// <summary>
        /// Capability of the gear count; false without ISounds.
        /// </summary>
        public bool HasSoundSettingsCountGears
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasSoundSettingsCountGears;
            }
        }
        /// <summary>
        /// Reads 0 when unset. Without ISounds the maximum is also 0, so the only value allowed is
        /// 0.
        /// </summary>
        public byte SoundSettingsCountGears
        {
            get { return File.Behavior.Sound.GearsCount ?? 0; }
            set
            {
                File.Behavior.Sound.GearsCount = value;

                if (DecoderInternal is ISounds decoder) decoder.SoundSettingsCountGears = value;
            }
        }
        /// <summary>
        /// Returns 0 without decoder support, which collapses the valid range to 0.
        /// </summary>
        public uint SoundSettingsCountGearsMaximum
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return 0;

                return decoder.SoundSettingsCountGearsMaximum;
            }
        }
        public ConfigurationVariable[] SoundSettingsCountGearsCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.SoundSettingsCountGearsCv;
            }
        }

        /// <summary>
        /// Capability of the cylinder count; false without ISounds.
        /// </summary>
        public bool HasSoundSettingsCountCylinders
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasSoundSettingsCountCylinders;
            }
        }
        /// <summary>
        /// Reads 0 when unset. It is stored and forwarded like the gear count, and also has a
        /// fallback maximum of 0.
        /// </summary>
        public byte SoundSettingsCountCylinders
        {
            get { return File.Behavior.Sound.CylindersCount ?? 0; }
            set
            {
                File.Behavior.Sound.CylindersCount = value;

                if (DecoderInternal is ISounds decoder) decoder.SoundSettingsCountCylinders = value;
            }
        }
        /// <summary>
        /// Upper bound for the cylinder count; 0 without ISounds.
        /// </summary>
        public uint SoundSettingsCountCylindersMaximum
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return 0;

                return decoder.SoundSettingsCountCylindersMaximum;
            }
        }
        public ConfigurationVariable[] SoundSettingsCountCylindersCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.SoundSettingsCountCylindersCv;
            }
        }

        /// <summary>
        /// Capability of the maximum default volume; false without ISounds.
        /// </summary>
        public bool HasMaxVolumeDefault
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return false;

                return decoder.HasMaxVolumeDefault;
            }
        }
        /// <summary>
        /// Reads 255 when unset, the top of the byte range.
        /// </summary>
        public byte MaxVolumeDefault
        {
            get { return File.Behavior.Sound.MaxVolumeDefault ?? 255; }
            set
            {
                File.Behavior.Sound.MaxVolumeDefault = value;

                if (DecoderInternal is ISounds decoder) decoder.MaxVolumeDefault = value;
            }
        }
        public ConfigurationVariable[] MaxVolumeDefaultCv
        {
            get
            {
                if (!(DecoderInternal is ISounds decoder)) return null;

                return decoder.MaxVolumeDefaultCv;
            }
        }

        /// <summary>
        /// Potentiometer control is tested against ISoundVolumeControl, not ISounds, so a decoder
        /// may support one group of settings without the other.
        /// </summary>
        public bool HasVolumeControlByPotentiometer
        {
            get
            {
                if (!(DecoderInternal is ISoundVolumeControl decoder)) return false;

                return decoder.HasVolumeControlByPotentiometer;
            }
        }
        /// <summary>
        /// Reads false when unset. A write reaches the decoder only if it implements
        /// ISoundVolumeControl.
        /// </summary>
        public bool IsVolumeControlByPotentiometer
        {
            get { return File.Behavior.Sound.VolumeControlViaPotentiometerEnabled ?? false; }
            set
            {
                File.Behavior.Sound.VolumeControlViaPotentiometerEnabled = value;

                if (DecoderInternal is ISoundVolumeControl decoder)
                    decoder.IsVolumeControlByPotentiometer = value;
            }
        }
        /// <summary>
        /// Null when the decoder lacks ISoundVolumeControl.
        /// </summary>
        public ConfigurationVariable[] VolumeControlByPotentiometerCv
        {
            get
            {
                if (!(DecoderInternal is ISoundVolumeControl decoder)) return null;

                return decoder.VolumeControlByPotentiometerCv;
            }
        }

        /// <summary>
        /// The stored key number treats 0 and 0xFF as "no key", and a null stored value is read as
        /// 0xFF. Otherwise the getter scans GetFunctionKeys and returns the first key whose Number
        /// matches, or null if none does. For example, a stored 3 returns the key numbered 3, while
        /// a stored 0, 0xFF or null returns null.
        /// </summary>
        public IFunctionKey FunctionKeyForSoundFader
        {
            get
            {
                // The null-coalescing in the first test makes a null stored value fail it; the
                // second test excludes the explicit 0xFF.
                if ((File.Behavior.Sound.FunctionKeyForSoundFader ?? 0xFF) != 0
                    && File.Behavior.Sound.FunctionKeyForSoundFader != 0xFF)
                    foreach (var functionKey in GetFunctionKeys())
                        if (functionKey.Number == (File.Behavior.Sound.FunctionKeyForSoundFader ?? 0xFF))
                            return functionKey;

                return null;
            }
            // Clearing with null stores 0xFF rather than null, which the getter also reads as "no
            // key". The key object itself, including null, is passed on to an ISoundFader decoder.
            set
            {
                if (value == null)
                    File.Behavior.Sound.FunctionKeyForSoundFader = 0xFF;
                else
                    File.Behavior.Sound.FunctionKeyForSoundFader = value.Number;

                if (DecoderInternal is ISoundFader decoder)
                    decoder.FunctionKeyForSoundFader = value;
            }
        }

        /// <summary>
        /// False when the decoder lacks ISoundVolumeControl; otherwise the decoder's own flag is
        /// returned.
        /// </summary>
        public bool HasFunctionKeyForVolumeControl
        {
            get
            {
                if (!(DecoderInternal is ISoundVolumeControl decoder)) return false;

                return decoder.HasFunctionKeyForVolumeControl;
            }
        }
    }
}
