/*
 * Maps sound speed steps 8 to 34 onto one shared list, File.Behavior.Sound.SoundSpeedSteps, where
 * step n sits at index n - 1. Each getter reads its index only when the list exists and is long
 * enough, and falls back to a fixed per-step default when the list is null, too short, or holds
 * null at that slot. Each setter first writes the value into the file through
 * SetFileBehaviorSoundSpeedStep and then, when DecoderInternal implements ISoundSpeedStep, copies
 * the same value to the property of the same step there. The defaults rise by 9 from 64 at step 8
 * to 118 at step 14, again by 9 from 128 to 209 and from 219 to 246, and stay at 255 for steps 29
 * through 34.
 */
namespace PriteDor.Models.Implementions
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using PriteDor.Interfaces.Project;
    using PriteDor.Interfaces.Project.BrakeControl;
    using PriteDor.Interfaces.Project.Effects;
    using PriteDor.Interfaces.Project.MotorControlTheory;
    using PriteDor.Interfaces.Project.Protocol;
    using PriteDor.Interfaces.Project.Sound;
    using PriteDor.Models;

    /// <summary>
    /// Characterizes the project file.
    /// </summary>
    public partial class ProjectFile : INotifyPropertyChanged, IProject,
                               IProjectInformation,
                               IDecoder,
                               IDcc,
                               IDccCommandStationImprovments,
                               IRailcom,
                               IMM,
                               ISelectrix,
                               IMfx,
                               IRadio,
                               IDirectCurrent,
                               IEngineBase,
                               IAnalog,
                               IEngineDirectCurrent,
                               IFunctionKeys,
                               IFunctionKeyManipulation,
                               IFunctionMappings,
                               IABC,
                               IDC,
                               IConstantBrakingDistance,
                               IHLU,
                               IShuntingTango,
                               IIntellimatic,
                               IConnectors,
                               IExtendedBlinkGenerators,
                               IBlinkGenerator1,
                               IBlinkGenerator2,
                               IBlinkGenerator3,
                               IBlinkGenerator4,
                               ICoupling,
                               IEnergySavingLamp,
                               IFade,
                               IAutoOff,
                               IFireboxesFlicker,
                               INeonLight,
                               IServo1,
                               IServo2,
                               IServo3,
                               IServo4,
                               IServo5,
                               IServo6,
                               ISmokeUnit,
                               IWatchdog,
                               ISounds,
                               IBaseControlTheory,
                               IDynamicPeriode,
                               ISX,
                               IPID,
                               ILissy,
                               ILoadControl,
                               ISoundFader,
                               ISoundPitch,
                               ISoundTrigger,
                               ISoundVolume,
                               ISoundRandomizer,
                               ISoundVolumeControl,
                               ISoundDucking,
                               ISoundNoiseGate,
                               ISoundStageAlternativeProcessing,
                               IPrint,
                               IConfigurationVariables,
                               IPowerManagement,
                               ISimulation,
                               IEngineSpeedRate2,
                               IEngineSpeedRate3,
                               IConsumption1,
                               ISoundSpeedStep,
                               IFunctionKeyEventTrigger1,
                               IFunctionKeyEventTrigger2,
                               IControlTheoryXP5_1,
                               IEquipments,
                               ITrainBusMapping
    {
        /// <summary>
        /// Sound - Speed step 8
        /// </summary>
        public byte SoundSpeedStep8
        {
            // Step 8 reads index 7, so the guard Count > 7 needs at least 8 entries. With a null
            // list, ?. yields a null count and the lifted comparison null > 7 is false, so 64 is
            // returned without indexing. A list of 8 entries whose last slot is null also yields
            // 64, while a stored 70 comes back as 70. Only the list is null-guarded here; File,
            // Behavior and Sound are dereferenced directly.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 7 ? File.Behavior.Sound.SoundSpeedSteps[7] ?? 64 : (byte)64;
            set
            {
                // The file list is written first, so the project data holds the value even when no
                // internal decoder is attached. If the decoder setter below throws, the file
                // already has the new value.
                this.SetFileBehaviorSoundSpeedStep(7, value);
                // The type pattern is false both when DecoderInternal is null and when it does not
                // implement ISoundSpeedStep, so in either case only the file changes.
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    // The decoder is addressed by step number, 8, through its named property,
                    // while the file uses index 7. Both must name the same step.
                    internalDecoder.SoundSpeedStep8 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 9
        /// </summary>
        public byte SoundSpeedStep9
        {
            // Step 9 uses index 8 with default 73, nine above step 8. A list holding only 8
            // entries fails Count > 8 and returns 73 instead of throwing an index error.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 8 ? File.Behavior.Sound.SoundSpeedSteps[8] ?? 73 : (byte)73;
            set
            {
                // This index must match the getter's index 8, or a value written here would be
                // read back from a different slot.
                this.SetFileBehaviorSoundSpeedStep(8, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep9 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 10
        /// </summary>
        public byte SoundSpeedStep10
        {
            // Step 10 reads index 9 and falls back to 82 when the list is null, has fewer than 10
            // entries, or holds null at index 9.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 9 ? File.Behavior.Sound.SoundSpeedSteps[9] ?? 82 : (byte)82;
            set
            {
                // Any byte from 0 to 255 is passed through as given; this setter checks neither
                // range nor ordering against neighbouring steps.
                this.SetFileBehaviorSoundSpeedStep(9, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep10 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 11
        /// </summary>
        public byte SoundSpeedStep11
        {
            // Step 11 reads index 10 with default 91. For example, a list of 11 entries with 95 at
            // index 10 returns 95.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 10 ? File.Behavior.Sound.SoundSpeedSteps[10] ?? 91 : (byte)91;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(10, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep11 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 12
        /// </summary>
        public byte SoundSpeedStep12
        {
            // Step 12 reads index 11 with default 100, continuing the spacing of 9 from 64 at step
            // 8.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 11 ? File.Behavior.Sound.SoundSpeedSteps[11] ?? 100 : (byte)100;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(11, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep12 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 13
        /// </summary>
        public byte SoundSpeedStep13
        {
            // Step 13 reads index 12 with default 109.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 12 ? File.Behavior.Sound.SoundSpeedSteps[12] ?? 109 : (byte)109;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(12, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep13 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 14
        /// </summary>
        public byte SoundSpeedStep14
        {
            // Step 14 reads index 13 with default 118, the last default of the first run spaced by
            // 9.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 13 ? File.Behavior.Sound.SoundSpeedSteps[13] ?? 118 : (byte)118;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(13, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep14 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 15
        /// </summary>
        public byte SoundSpeedStep15
        {
            // Step 15 reads index 14 with default 128, ten above step 14's 118; this is the first
            // break in the spacing of 9 between neighbouring defaults.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 14 ? File.Behavior.Sound.SoundSpeedSteps[14] ?? 128 : (byte)128;
            set
            {
                // As in every setter here, the helper receives the zero-based index, one less than
                // the step number in the property name.
                this.SetFileBehaviorSoundSpeedStep(14, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep15 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 16
        /// </summary>
        public byte SoundSpeedStep16
        {
            // Step 16 reads index 15 with default 137, nine above step 15.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 15 ? File.Behavior.Sound.SoundSpeedSteps[15] ?? 137 : (byte)137;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(15, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep16 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 17
        /// </summary>
        public byte SoundSpeedStep17
        {
            // Step 17 reads index 16 with default 146.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 16 ? File.Behavior.Sound.SoundSpeedSteps[16] ?? 146 : (byte)146;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(16, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep17 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 18
        /// </summary>
        public byte SoundSpeedStep18
        {
            // Step 18 reads index 17 with default 155.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 17 ? File.Behavior.Sound.SoundSpeedSteps[17] ?? 155 : (byte)155;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(17, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep18 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 19
        /// </summary>
        public byte SoundSpeedStep19
        {
            // Step 19 reads index 18 with default 164.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 18 ? File.Behavior.Sound.SoundSpeedSteps[18] ?? 164 : (byte)164;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(18, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep19 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 20
        /// </summary>
        public byte SoundSpeedStep20
        {
            // Step 20 reads index 19 with default 173. A list of exactly 20 entries is the
            // shortest one for which this getter returns a stored value.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 19 ? File.Behavior.Sound.SoundSpeedSteps[19] ?? 173 : (byte)173;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(19, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep20 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 21
        /// </summary>
        public byte SoundSpeedStep21
        {
            // Step 21 reads index 20 with default 182.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 20 ? File.Behavior.Sound.SoundSpeedSteps[20] ?? 182 : (byte)182;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(20, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep21 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 22
        /// </summary>
        public byte SoundSpeedStep22
        {
            // Step 22 reads index 21 with default 191.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 21 ? File.Behavior.Sound.SoundSpeedSteps[21] ?? 191 : (byte)191;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(21, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep22 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 23
        /// </summary>
        public byte SoundSpeedStep23
        {
            // Step 23 reads index 22 with default 200.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 22 ? File.Behavior.Sound.SoundSpeedSteps[22] ?? 200 : (byte)200;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(22, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep23 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 24
        /// </summary>
        public byte SoundSpeedStep24
        {
            // Step 24 reads index 23 with default 209, the last default of the second run spaced
            // by 9.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 23 ? File.Behavior.Sound.SoundSpeedSteps[23] ?? 209 : (byte)209;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(23, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep24 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 25
        /// </summary>
        public byte SoundSpeedStep25
        {
            // Step 25 reads index 24 with default 219, ten above step 24's 209; this is the second
            // break in the spacing of 9.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 24 ? File.Behavior.Sound.SoundSpeedSteps[24] ?? 219 : (byte)219;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(24, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep25 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 26
        /// </summary>
        public byte SoundSpeedStep26
        {
            // Step 26 reads index 25 with default 228.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 25 ? File.Behavior.Sound.SoundSpeedSteps[25] ?? 228 : (byte)228;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(25, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep26 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 27
        /// </summary>
        public byte SoundSpeedStep27
        {
            // Step 27 reads index 26 with default 237.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 26 ? File.Behavior.Sound.SoundSpeedSteps[26] ?? 237 : (byte)237;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(26, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep27 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 28
        /// </summary>
        public byte SoundSpeedStep28
        {
            // Step 28 reads index 27 with default 246, the last default below the byte maximum.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 27 ? File.Behavior.Sound.SoundSpeedSteps[27] ?? 246 : (byte)246;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(27, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep28 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 29
        /// </summary>
        public byte SoundSpeedStep29
        {
            // From step 29 on, the default is 255, the largest byte value, so steps 29 through 34
            // all fall back to the same value when unset. A stored 255 and a missing entry
            // therefore read the same.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 28 ? File.Behavior.Sound.SoundSpeedSteps[28] ?? 255 : (byte)255;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(28, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep29 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 30
        /// </summary>
        public byte SoundSpeedStep30
        {
            // Step 30 reads index 29 and falls back to 255, like every step from 29 upward.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 29 ? File.Behavior.Sound.SoundSpeedSteps[29] ?? 255 : (byte)255;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(29, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep30 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 31
        /// </summary>
        public byte SoundSpeedStep31
        {
            // Step 31 reads index 30 with default 255.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 30 ? File.Behavior.Sound.SoundSpeedSteps[30] ?? 255 : (byte)255;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(30, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep31 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 32
        /// </summary>
        public byte SoundSpeedStep32
        {
            // Step 32 reads index 31 with default 255.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 31 ? File.Behavior.Sound.SoundSpeedSteps[31] ?? 255 : (byte)255;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(31, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep32 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 33
        /// </summary>
        public byte SoundSpeedStep33
        {
            // Step 33 reads index 32 with default 255.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 32 ? File.Behavior.Sound.SoundSpeedSteps[32] ?? 255 : (byte)255;
            set
            {
                this.SetFileBehaviorSoundSpeedStep(32, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    internalDecoder.SoundSpeedStep33 = value;
                }
            }
        }

        /// <summary>
        /// Sound - Speed step 34
        /// </summary>
        public byte SoundSpeedStep34
        {
            // Step 34 reads index 33, the highest index read in this set of properties. The list
            // needs 34 entries before Count > 33 holds; otherwise 255 is returned.
            get => File.Behavior.Sound.SoundSpeedSteps?.Count > 33 ? File.Behavior.Sound.SoundSpeedSteps[33] ?? 255 : (byte)255;
            set
            {
                // Writes index 33 of the file list; only the helper's own handling decides what
                // happens when the list is shorter than 34 entries.
                this.SetFileBehaviorSoundSpeedStep(33, value);
                if (this.DecoderInternal is ISoundSpeedStep internalDecoder)
                {
                    // Forwarding keeps the decoder's step 34 in line with the file, following the
                    // same file-then-decoder order as every other step.
                    internalDecoder.SoundSpeedStep34 = value;
                }
            }
        }
    }
}
