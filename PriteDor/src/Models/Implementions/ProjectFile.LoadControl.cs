/*
 * Exposes the project's sound volume, load control and sound speed-step settings. Each editable
 * value is kept in File.Behavior.Sound as a nullable field, and its getter falls back to a fixed
 * default when the field is empty. Each setter writes the project file first and then copies the
 * value to DecoderInternal, but only when that object implements the matching interface
 * (ISoundVolume, ILoadControl or ISoundSpeedStep). Capability flags, maximums, multipliers and CV
 * arrays are never stored in the file; they are read from the decoder, and return false, 1 or null
 * when it lacks the interface. The factory-reset methods assign through the public setters, so the
 * file and the decoder both receive the reset value.
 */
using Newtonsoft.Json;
using BrilaTor.Interfaces;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation,

                                    IDecoder,

                                #region Decoder interfaces
                                    IDcc,
                                    IDccCommandStationImprovments,
                                    IRailcom,
                                    IMM,
                                    ISelectrix,
                                    IMfx,
                                    IRadio,
                                    IDirectCurrent,

                                    IEngineBase,
                                    IAnalog, IEngineDirectCurrent,

                                    IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings,

                                    IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango,

                                    IIntellimatic,

                                    IConnectors,


                                    #region Effects
                                    IExtendedBlinkGenerators,
                                    IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4,
                                    ICoupling, IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker, INeonLight,
                                    IServo1, IServo2, IServo3, IServo4, IServo5, IServo6,
                                    ISmokeUnit, IWatchdog,
                                    #endregion


                                    #region Sound
                                    ISounds,
                                    ISX, IPID,
                                    ILissy,
                                    ILoadControl,
                                    ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl,
                                    ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing,
                                    #endregion


                                     // Different info bits
                                     IPrint, IConfigurationVariables, IPowerManagement,
                                     ISimulation,

                                     IEngineSpeedRate2, IEngineSpeedRate3,

                                     IConsumption1,
                                     ISoundSpeedStep,

                                     IBaseControlTheory, IDynamicPeriode,

                                     IFunctionKeyEventTrigger1,
                                     IFunctionKeyEventTrigger2,
                                     IEquipments,
                                     IControlTheoryXP5_1,

                                     ITrainBusMapping

                                #endregion

    {
        #region Volume.

        // Unlike the load control values below, this property is not virtual. The getter reads
        // only the project file and returns 128 when no maximum has been stored. The setter stores
        // the value even when DecoderInternal is not an ISoundVolume, so the project keeps the
        // setting without a matching decoder.
        public byte SoundVolumeMaximum
        {
            get
            {
                return File.Behavior.Sound.VolumeMaximum ?? 128;
            }
            set
            {
                File.Behavior.Sound.VolumeMaximum = value;

                // Set also the decoder info if this is an ISoundVolume.
                if (DecoderInternal is ISoundVolume decoder)
                {
                    decoder.SoundVolumeMaximum = value;
                }
            }
        }
        #endregion

        #region Load control.

        // Read-only capability flag taken entirely from the decoder. A DecoderInternal that is
        // null or lacks ILoadControl fails the type pattern, so the result is false in both cases.
        public virtual bool HasLoadControl
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return false;

                return decoder.HasLoadControl;
            }
        }


        // Same decoder-only lookup as HasLoadControl. False when there is no ILoadControl decoder,
        // whatever the project file holds.
        public virtual bool CanLoadControlEnabled
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return false;

                return decoder.CanLoadControlEnabled;
            }
        }

        // Stored in the file field LoadControlZeroEnabled, and reads false when that field is
        // unset. Reads consult only the file, never the decoder, so the file value is what callers
        // see after a set.
        public virtual bool IsLoadControlEnabled
        {
            get
            {
                return File.Behavior.Sound.LoadControlZeroEnabled ?? false;
            }
            set
            {
                File.Behavior.Sound.LoadControlZeroEnabled = value;

                // Set also the decoder info if this is an ILoadControl.
                if (DecoderInternal is ILoadControl decoder)
                {
                    decoder.IsLoadControlEnabled = value;
                }
            }
        }
        // Returns null, not an empty array, when the decoder lacks ILoadControl, so callers must
        // check for null before enumerating.
        public virtual ConfigurationVariable[] IsLoadControlEnabledCv
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return null;

                return decoder.IsLoadControlEnabledCv;
            }
        }


        #region Load control offset slow.
        // Decoder-only flag. It reads false without an ILoadControl decoder, even if the file
        // holds a slow offset value.
        public virtual bool HasLoadControlZeroOffsetSlow
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return false;

                return decoder.HasLoadControlZeroOffsetSlow;
            }
        }

        // An unset file field reads as 0. The setter accepts any byte and does not check it
        // against LoadControlZeroOffsetSlowMaximum; any limit has to be applied by the caller or
        // the decoder.
        public virtual byte LoadControlZeroOffsetSlow
        {
            get
            {
                return File.Behavior.Sound.LoadControlZeroOffsetSlow ?? 0;
            }
            set
            {
                File.Behavior.Sound.LoadControlZeroOffsetSlow = value;

                // Set also the decoder info if this is an ILoadControl.
                if (DecoderInternal is ILoadControl decoder)
                {
                    decoder.LoadControlZeroOffsetSlow = value;
                }
            }
        }


        // Without an ILoadControl decoder this returns 1 rather than 0, so the reported upper
        // bound is never zero.
        public virtual uint LoadControlZeroOffsetSlowMaximum
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return 1;

                return decoder.LoadControlZeroOffsetSlowMaximum;
            }
        }
        // Null when no ILoadControl decoder is present.
        public virtual ConfigurationVariable[] LoadControlZeroOffsetSlowCv
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return null;

                return decoder.LoadControlZeroOffsetSlowCv;
            }
        }
        #endregion

        #region Load control offset fast.
        // Decoder-only flag mirroring HasLoadControlZeroOffsetSlow for the fast offset.
        public virtual bool HasLoadControlZeroOffsetFast
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return false;

                return decoder.HasLoadControlZeroOffsetFast;
            }
        }

        // Same storage and mirroring pattern as the slow offset, with its own file field. An unset
        // field reads as 0.
        public virtual byte LoadControlZeroOffsetFast
        {
            get
            {
                return File.Behavior.Sound.LoadControlZeroOffsetFast ?? 0;
            }
            set
            {
                File.Behavior.Sound.LoadControlZeroOffsetFast = value;

                // Set also the decoder info if this is an ILoadControl.
                if (DecoderInternal is ILoadControl decoder)
                {
                    decoder.LoadControlZeroOffsetFast = value;
                }
            }
        }
        // Falls back to 1 without an ILoadControl decoder, like the other maximums in this file.
        public virtual uint LoadControlZeroOffsetFastMaximum
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return 1;

                return decoder.LoadControlZeroOffsetFastMaximum;
            }
        }
        // Null when no ILoadControl decoder is present.
        public virtual ConfigurationVariable[] LoadControlZeroOffsetFastCv
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return null;

                return decoder.LoadControlZeroOffsetFastCv;
            }
        }

        // This method resets our slow and fast offset to 0.
        // But should only be used for devices which have the same CVs for offset slow and fast.
        // So not for XP 5.1 or later.
        public virtual void LoadControlZeroOffsetFactoryReset()
        {
            // Both assignments go through the setters, so the file and the decoder each get two
            // separate writes of 0. The reset value matches the getters' fallback of 0.
            LoadControlZeroOffsetSlow = 0;
            LoadControlZeroOffsetFast = 0;
        }


        #endregion

        #region Load control zero hysteresis.

        // Decoder-only flag for the hysteresis setting. It is false without an ILoadControl
        // decoder.
        public virtual bool HasLoadControlZeroHysteresis
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return false;

                return decoder.HasLoadControlZeroHysteresis;
            }
        }

        // An unset file field reads as 0. Values are stored as the raw byte; the multiplier below
        // is only reported and is not applied here.
        public virtual byte LoadControlZeroHysteresis
        {
            get
            {
                return File.Behavior.Sound.LoadControlZeroHysteresis ?? 0;
            }
            set
            {
                File.Behavior.Sound.LoadControlZeroHysteresis = value;

                // Set also the decoder info if this is an ILoadControl.
                if (DecoderInternal is ILoadControl decoder)
                {
                    decoder.LoadControlZeroHysteresis = value;
                }
            }
        }
        // Falls back to 1 without an ILoadControl decoder.
        public virtual uint LoadControlZeroHysteresisMaximum
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return 1;

                return decoder.LoadControlZeroHysteresisMaximum;
            }
        }
        // Reported as a double and never used inside this file. Without an ILoadControl decoder it
        // is 1.0, the factor that leaves a value unchanged when multiplied.
        public virtual double LoadControlZeroHysteresisMultiplier
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return 1;

                return decoder.LoadControlZeroHysteresisMultiplier;
            }
        }

        // Null when no ILoadControl decoder is present.
        public virtual ConfigurationVariable[] LoadControlZeroHysteresisCv
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return null;

                return decoder.LoadControlZeroHysteresisCv;
            }
        }

        // This method resets our hystersis to 0.
        // But should only be used for devices which have the same CVs.
        // So not for XP 5.1 or later.
        public virtual void LoadControlZeroHysteresisFactoryReset()
        {
            // Resets through the setter to 0, the same value the getter reports for an unset
            // field, so a reset project and an untouched one read alike.
            LoadControlZeroHysteresis = 0;
        }


        #endregion

        #region Load control sensitivity gradient.

        // Decoder-only flag for the sensitivity gradient. It is false without an ILoadControl
        // decoder.
        public virtual bool HasLoadControlSensitivityGradient
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return false;

                return decoder.HasLoadControlSensitivityGradient;
            }
        }

        // An unset file field reads as 0. The setter writes the file and then an ILoadControl
        // decoder, in that order.
        public virtual byte LoadControlSensitivityGradient
        {
            get
            {
                return File.Behavior.Sound.LoadControlSensitivityGradient ?? 0;
            }
            set
            {
                File.Behavior.Sound.LoadControlSensitivityGradient = value;

                // Set also the decoder info if this is an ILoadControl.
                if (DecoderInternal is ILoadControl decoder)
                {
                    decoder.LoadControlSensitivityGradient = value;
                }
            }
        }
        // Falls back to 1 without an ILoadControl decoder.
        public virtual uint LoadControlSensitivityGradientMaximum
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return 1;

                return decoder.LoadControlSensitivityGradientMaximum;
            }
        }
        // Not applied in this file. It is 1.0 without an ILoadControl decoder.
        public virtual double LoadControlSensitivityGradientMultiplier
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return 1;

                return decoder.LoadControlSensitivityGradientMultiplier;
            }
        }

        // Null when no ILoadControl decoder is present.
        public virtual ConfigurationVariable[] LoadControlSensitivityGradientCv
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return null;

                return decoder.LoadControlSensitivityGradientCv;
            }
        }

        // Unlike the offset and hysteresis resets, this one carries no restriction comment. It
        // assigns 0 through the setter, matching the getter's fallback.
        public virtual void LoadControlSensitivityGradientFactoryReset()
        {
            LoadControlSensitivityGradient = 0;
        }

        #endregion

        #region Load control peak load threshold.

        // Decoder-only flag for the peak load threshold. It is false without an ILoadControl
        // decoder.
        public virtual bool HasLoadControlPeakLoadThreshold
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return false;

                return decoder.HasLoadControlPeakLoadThreshold;
            }
        }

        // Here the fallback is 100, not 0. An unset project therefore reports 100, and a stored 0
        // is returned as 0 rather than being replaced by 100.
        public virtual byte LoadControlPeakLoadThreshold
        {
            get
            {
                return File.Behavior.Sound.LoadControlPeakLoadThreshold ?? 100;
            }
            set
            {
                File.Behavior.Sound.LoadControlPeakLoadThreshold = value;

                // Set also the decoder info if this is an ILoadControl.
                if (DecoderInternal is ILoadControl decoder)
                {
                    decoder.LoadControlPeakLoadThreshold = value;
                }
            }
        }

        // Falls back to 1 without an ILoadControl decoder. This can be smaller than the getter's
        // own default of 100, since nothing here compares the two.
        public virtual uint LoadControlPeakLoadThresholdMaximum
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return 1;

                return decoder.LoadControlPeakLoadThresholdMaximum;
            }
        }
        // Not applied in this file. It is 1.0 without an ILoadControl decoder.
        public virtual double LoadControlPeakLoadThresholdMultiplier
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return 1;

                return decoder.LoadControlPeakLoadThresholdMultiplier;
            }
        }

        // Null when no ILoadControl decoder is present.
        public virtual ConfigurationVariable[] LoadControlPeakLoadThresholdCv
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return null;

                return decoder.LoadControlPeakLoadThresholdCv;
            }
        }

        // Resets to 100, the same value the getter returns for an unset field.
        public virtual void LoadControlPeakLoadThresholdFactoryReset()
        {
            LoadControlPeakLoadThreshold = 100;
        }

        #endregion

        #region Load control peak load time.

        // Decoder-only flag for the peak load time. It is false without an ILoadControl decoder.
        public virtual bool HasLoadControlPeakLoadTime
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return false;

                return decoder.HasLoadControlPeakLoadTime;
            }
        }

        // The fallback is 100, as for the threshold. An explicit stored 0 is kept, because ?? only
        // replaces a missing value.
        public virtual byte LoadControlPeakLoadTime
        {
            get
            {
                return File.Behavior.Sound.LoadControlPeakLoadTime ?? 100;
            }
            set
            {
                File.Behavior.Sound.LoadControlPeakLoadTime = value;

                // Set also the decoder info if this is an ILoadControl.
                if (DecoderInternal is ILoadControl decoder)
                {
                    decoder.LoadControlPeakLoadTime = value;
                }
            }
        }

        // Falls back to 1 without an ILoadControl decoder, independent of the getter's default of
        // 100.
        public virtual uint LoadControlPeakLoadTimeMaximum
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return 1;

                return decoder.LoadControlPeakLoadTimeMaximum;
            }
        }
        // Not applied in this file. It is 1.0 without an ILoadControl decoder.
        public virtual double LoadControlPeakLoadTimeMultiplier
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return 1;

                return decoder.LoadControlPeakLoadTimeMultiplier;
            }
        }

        // Null when no ILoadControl decoder is present.
        public virtual ConfigurationVariable[] LoadControlPeakLoadTimeCv
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return null;

                return decoder.LoadControlPeakLoadTimeCv;
            }
        }

        // The reset value equals the getter's fallback of 100, so a reset project reads the same
        // as one where the time was never set.
        public virtual void LoadControlPeakLoadTimeFactoryReset()
        {
            // Writes 100 through the setter, so both the project and a load control decoder receive
            // it.
            LoadControlPeakLoadTime = 100;
        }

        #endregion

        #region Load control test drive.

        // Unlike the other capability flags, this one does not ask the decoder at all. It is
        // always false in this class and is virtual so a subclass can report support.
        public virtual bool HasLoadControlTestDrive
        {
            get
            {
                // No default implementation.
                return false;
            }
        }

        // Completes with false straight away, without awaiting anything and without reading the
        // cancellation source or the progress state. Only an override can run an actual test
        // drive.
        public virtual async System.Threading.Tasks.Task<bool> StartLoadControlTestDrive(CancellationTokenSource cancellationToken, IProgressState progressState)
        {
            // No default.
            return false;
        }

        #endregion

        #region Load control configuration

        // Decoder-only flag for the raw configuration block. It is false without an ILoadControl
        // decoder.
        public virtual bool HasLoadControlConfiguration
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return false;

                return decoder.HasLoadControlConfiguration;
            }
        }

        // Unlike the byte settings, this property has no fallback: the getter returns whatever
        // array the file holds. The setter hands the same value to the file and, when present, to
        // the ILoadControl decoder.
        public virtual byte[] LoadControlConfiguration
        {
            get
            {
                return File.Behavior.Sound.LoadControlConfiguration;
            }
            set
            {
                File.Behavior.Sound.LoadControlConfiguration = value;

                // Set also the decoder info if this is an ILoadControl.
                if (DecoderInternal is ILoadControl decoder)
                {
                    decoder.LoadControlConfiguration = value;
                }
            }
        }

        // Null when no ILoadControl decoder is present.
        public virtual ConfigurationVariable[] LoadControlConfigurationCv
        {
            get
            {
                if (!(DecoderInternal is ILoadControl decoder))
                    return null;

                return decoder.LoadControlConfigurationCv;
            }
        }

        #endregion

        #endregion

        #region Sound speedsteps.
        // Not virtual. It is false when DecoderInternal is null or lacks ISoundSpeedStep.
        public bool HasSoundSpeedSteps
        {
            get
            {
                if (!(DecoderInternal is ISoundSpeedStep decoder))
                    return false;

                return decoder.HasSoundSpeedSteps;
            }
        }

        // Read-only and never stored in the file. It is 40 without an ISoundSpeedStep decoder, and
        // is independent of the seven step properties below.
        public byte SoundSpeedStepsCount
        {
            get
            {
                return (DecoderInternal is ISoundSpeedStep decoder)
                    ? decoder.SoundSpeedStepsCount
                    : (byte)40;
            }
        }

        // Grows the stored list on demand so any index can be written. For example, with an empty
        // list and index 3, four nulls are added (Count goes 0 to 4) and slot 3 is then set. Slots
        // 0 to 2 stay null and read back as their defaults 0, 9 and 18. A negative index skips the
        // loop, and the list indexer then throws ArgumentOutOfRangeException.
        private void SetFileBehaviorSoundSpeedStep(int index, Byte? value)
        {
            // The list is created lazily, so the getters must also handle a null list, which they
            // do.
            if (File.Behavior.Sound.SoundSpeedSteps == null)
                File.Behavior.Sound.SoundSpeedSteps = new List<byte?>();

            // Using <= makes Count reach index + 1, so the assignment below always lands inside
            // the list.
            while (File.Behavior.Sound.SoundSpeedSteps.Count <= index)
                File.Behavior.Sound.SoundSpeedSteps.Add(null);

            File.Behavior.Sound.SoundSpeedSteps[index] = value;
        }

        // Step getters return their default when the list is null, too short, or holds null in
        // their slot. The defaults for steps 1 to 7 are 0, 9, 18, 27, 36, 46 and 55, rising by 9
        // except from step 5 to step 6, which rises by 10.
        public byte SoundSpeedStep1
        {
            get
            {
                // The Count check guards the indexer; without it a short list would throw instead
                // of yielding the default.
                return (File.Behavior.Sound.SoundSpeedSteps == null || File.Behavior.Sound.SoundSpeedSteps.Count <= 0)
                    ? (byte)0
                    : (File.Behavior.Sound.SoundSpeedSteps[0] ?? 0);
            }
            set
            {
                // A byte is passed into the nullable parameter, so a slot written by a setter is
                // never null afterwards.
                SetFileBehaviorSoundSpeedStep(0, value);

                // Set also the decoder info if this is an ISoundSpeedStep.
                if (DecoderInternal is ISoundSpeedStep decoder)
                {
                    // Mirrors the value to the decoder only after the file is updated; without an
                    // ISoundSpeedStep decoder only the file changes.
                    decoder.SoundSpeedStep1 = value;
                }
            }
        }
        // Uses slot 1, with a default of 9 when the slot is missing or null.
        public byte SoundSpeedStep2
        {
            get
            {
                return (File.Behavior.Sound.SoundSpeedSteps == null || File.Behavior.Sound.SoundSpeedSteps.Count <= 1)
                    ? (byte)9
                    : (File.Behavior.Sound.SoundSpeedSteps[1] ?? 9);
            }
            set
            {
                // Writing slot 1 into an empty list also creates a null slot 0, which still reads
                // as step 1's default of 0.
                SetFileBehaviorSoundSpeedStep(1, value);

                // Set also the decoder info if this is an ISoundSpeedStep.
                if (DecoderInternal is ISoundSpeedStep decoder)
                {
                    decoder.SoundSpeedStep2 = value;
                }
            }
        }
        // Uses slot 2, with a default of 18.
        public byte SoundSpeedStep3
        {
            get
            {
                return (File.Behavior.Sound.SoundSpeedSteps == null || File.Behavior.Sound.SoundSpeedSteps.Count <= 2)
                    ? (byte)18
                    : (File.Behavior.Sound.SoundSpeedSteps[2] ?? 18);
            }
            set
            {
                // Pads the list to three entries if needed before storing.
                SetFileBehaviorSoundSpeedStep(2, value);

                // Set also the decoder info if this is an ISoundSpeedStep.
                if (DecoderInternal is ISoundSpeedStep decoder)
                {
                    decoder.SoundSpeedStep3 = value;
                }
            }
        }
        // Uses slot 3, with a default of 27.
        public byte SoundSpeedStep4
        {
            get
            {
                return (File.Behavior.Sound.SoundSpeedSteps == null || File.Behavior.Sound.SoundSpeedSteps.Count <= 3)
                    ? (byte)27
                    : (File.Behavior.Sound.SoundSpeedSteps[3] ?? 27);
            }
            set
            {
                // Pads the list to four entries if needed before storing.
                SetFileBehaviorSoundSpeedStep(3, value);

                // Set also the decoder info if this is an ISoundSpeedStep.
                if (DecoderInternal is ISoundSpeedStep decoder)
                {
                    decoder.SoundSpeedStep4 = value;
                }
            }
        }
        // Uses slot 4, with a default of 36.
        public byte SoundSpeedStep5
        {
            get
            {
                return (File.Behavior.Sound.SoundSpeedSteps == null || File.Behavior.Sound.SoundSpeedSteps.Count <= 4)
                    ? (byte)36
                    : (File.Behavior.Sound.SoundSpeedSteps[4] ?? 36);
            }
            set
            {
                // Pads the list to five entries if needed before storing.
                SetFileBehaviorSoundSpeedStep(4, value);

                // Set also the decoder info if this is an ISoundSpeedStep.
                if (DecoderInternal is ISoundSpeedStep decoder)
                {
                    decoder.SoundSpeedStep5 = value;
                }
            }
        }
        // Uses slot 5, with a default of 46, which breaks the step of 9 used by the earlier
        // defaults.
        public byte SoundSpeedStep6
        {
            get
            {
                return (File.Behavior.Sound.SoundSpeedSteps == null || File.Behavior.Sound.SoundSpeedSteps.Count <= 5)
                    ? (byte)46
                    : (File.Behavior.Sound.SoundSpeedSteps[5] ?? 46);
            }
            set
            {
                // Pads the list to six entries if needed before storing.
                SetFileBehaviorSoundSpeedStep(5, value);

                // Set also the decoder info if this is an ISoundSpeedStep.
                if (DecoderInternal is ISoundSpeedStep decoder)
                {
                    decoder.SoundSpeedStep6 = value;
                }
            }
        }
        // Uses slot 6, the last one this class exposes, with a default of 55. A list stored with
        // more than seven entries keeps its extra slots untouched.
        public byte SoundSpeedStep7
        {
            get
            {
                return (File.Behavior.Sound.SoundSpeedSteps == null || File.Behavior.Sound.SoundSpeedSteps.Count <= 6)
                    ? (byte)55
                    : (File.Behavior.Sound.SoundSpeedSteps[6] ?? 55);
            }
            set
            {
                // Writing this slot into an empty list pads it to seven entries, and the six
                // earlier slots stay null until they are set.
                SetFileBehaviorSoundSpeedStep(6, value);

                // Set also the decoder info if this is an ISoundSpeedStep.
                if (DecoderInternal is ISoundSpeedStep decoder)
                {
                    // Mirrors step 7 to an ISoundSpeedStep decoder after the file write.
                    decoder.SoundSpeedStep7 = value;
                }
            }
        }
        #endregion
    }
}
