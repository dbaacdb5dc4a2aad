using Newtonsoft.Json;
using BrilaTor;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System.ComponentModel;
using PriteDor.ViewModels;

#if __ANDROID__
using BrilaTor.Bytes;
#elif __IOS__
using BrilaTor.Bytes;
#endif
namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Represents a decoder project file with customizable parameters. 
    /// Decoders have basic configuration variable optioons and can be extended with further decoder implementations.
    /// </summary>
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent, IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings, IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango,
        IIntellimatic, IConnectors, IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit, IWatchdog, ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing,
        IPrint, IConfigurationVariables, IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {
        #region GENERAL

        #region SOUND SPEED STEP
        public byte SoundSpeedStep35
        {
            get
            {
                if (File.Behavior.Sound.SoundSpeedSteps is not null &&
                    File.Behavior.Sound.SoundSpeedSteps.Count > 34 &&
                    File.Behavior.Sound.SoundSpeedSteps[34] is not null)
                {
                    return (byte)File.Behavior.Sound.SoundSpeedSteps[34];
                }
                else return byte.MaxValue;
            }
            set
            {
                SetFileBehaviorSoundSpeedStep(34, value);
                if (DecoderInternal is ISoundSpeedStep decoder)
                    decoder.SoundSpeedStep35 = value;
            }
        }

        public byte SoundSpeedStep36
        {
            get
            {
                if (File.Behavior.Sound.SoundSpeedSteps is not null &&
                    File.Behavior.Sound.SoundSpeedSteps.Count > 35 &&
                    File.Behavior.Sound.SoundSpeedSteps[35] is not null)
                {
                    return (byte)File.Behavior.Sound.SoundSpeedSteps[35];
                }
                else return byte.MaxValue;
            }
            set
            {
                SetFileBehaviorSoundSpeedStep(35, value);
                if (DecoderInternal is ISoundSpeedStep decoder)
                    decoder.SoundSpeedStep36 = value;
            }
        }

        public byte SoundSpeedStep37
        {
            get
            {
                if (File.Behavior.Sound.SoundSpeedSteps is not null &&
                    File.Behavior.Sound.SoundSpeedSteps.Count > 36 &&
                    File.Behavior.Sound.SoundSpeedSteps[36] is not null)
                {
                    return (byte)File.Behavior.Sound.SoundSpeedSteps[36];
                }
                else return byte.MaxValue;
            }
            set
            {
                SetFileBehaviorSoundSpeedStep(36, value);
                if (DecoderInternal is ISoundSpeedStep decoder)
                    decoder.SoundSpeedStep37 = value;
            }
        }

        public byte SoundSpeedStep38
        {
            get
            {
                if (File.Behavior.Sound.SoundSpeedSteps is not null &&
                    File.Behavior.Sound.SoundSpeedSteps.Count > 37 &&
                    File.Behavior.Sound.SoundSpeedSteps[37] is not null)
                {
                    return (byte)File.Behavior.Sound.SoundSpeedSteps[37];
                }
                else return byte.MaxValue;
            }
            set
            {
                SetFileBehaviorSoundSpeedStep(37, value);
                if (DecoderInternal is ISoundSpeedStep decoder)
                    decoder.SoundSpeedStep38 = value;
            }
        }

        public byte SoundSpeedStep39
        {
            get
            {
                if (File.Behavior.Sound.SoundSpeedSteps is not null &&
                    File.Behavior.Sound.SoundSpeedSteps.Count > 38 &&
                    File.Behavior.Sound.SoundSpeedSteps[38] is not null)
                {
                    return (byte)File.Behavior.Sound.SoundSpeedSteps[38];
                }
                else return byte.MaxValue;
            }
            set
            {
                SetFileBehaviorSoundSpeedStep(38, value);
                if (DecoderInternal is ISoundSpeedStep decoder)
                    decoder.SoundSpeedStep39 = value;
            }
        }

        public byte SoundSpeedStep40
        {
            get
            {
                if (File.Behavior.Sound.SoundSpeedSteps is not null &&
                    File.Behavior.Sound.SoundSpeedSteps.Count > 39 &&
                    File.Behavior.Sound.SoundSpeedSteps[39] is not null)
                {
                    return (byte)File.Behavior.Sound.SoundSpeedSteps[39];
                }
                else return byte.MaxValue;
            }
            set
            {
                SetFileBehaviorSoundSpeedStep(39, value);
                if (DecoderInternal is ISoundSpeedStep decoder)
                    decoder.SoundSpeedStep40 = value;
            }
        }

        public void SoundSpeedStepsFactoryReset()
        {
            if (DecoderInternal is ISoundSpeedStep decoder)
            {
                decoder.SoundSpeedStepsFactoryReset();

                SetFileBehaviorSoundSpeedStep(0, decoder.SoundSpeedStep1);
                SetFileBehaviorSoundSpeedStep(1, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep2);
                SetFileBehaviorSoundSpeedStep(2, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep3);
                SetFileBehaviorSoundSpeedStep(3, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep4);
                SetFileBehaviorSoundSpeedStep(4, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep5);
                SetFileBehaviorSoundSpeedStep(5, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep6);
                SetFileBehaviorSoundSpeedStep(6, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep7);
                SetFileBehaviorSoundSpeedStep(7, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep8);
                SetFileBehaviorSoundSpeedStep(8, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep9);
                SetFileBehaviorSoundSpeedStep(9, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep10);
                SetFileBehaviorSoundSpeedStep(10, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep11);
                SetFileBehaviorSoundSpeedStep(11, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep12);
                SetFileBehaviorSoundSpeedStep(12, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep13);
                SetFileBehaviorSoundSpeedStep(13, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep14);
                SetFileBehaviorSoundSpeedStep(14, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep15);
                SetFileBehaviorSoundSpeedStep(15, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep16);
                SetFileBehaviorSoundSpeedStep(16, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep17);
                SetFileBehaviorSoundSpeedStep(17, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep18);
                SetFileBehaviorSoundSpeedStep(18, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep19);
                SetFileBehaviorSoundSpeedStep(19, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep20);
                SetFileBehaviorSoundSpeedStep(20, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep21);
                SetFileBehaviorSoundSpeedStep(21, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep22);
                SetFileBehaviorSoundSpeedStep(22, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep23);
                SetFileBehaviorSoundSpeedStep(23, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep24);
                SetFileBehaviorSoundSpeedStep(24, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep25);
                SetFileBehaviorSoundSpeedStep(25, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep26);
                SetFileBehaviorSoundSpeedStep(26, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep27);
                SetFileBehaviorSoundSpeedStep(27, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep28);
                SetFileBehaviorSoundSpeedStep(28, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep29);
                SetFileBehaviorSoundSpeedStep(29, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep30);
                SetFileBehaviorSoundSpeedStep(30, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep31);
                SetFileBehaviorSoundSpeedStep(31, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep32);
                SetFileBehaviorSoundSpeedStep(32, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep33);
                SetFileBehaviorSoundSpeedStep(33, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep34);
                SetFileBehaviorSoundSpeedStep(34, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep35);
                SetFileBehaviorSoundSpeedStep(35, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep36);
                SetFileBehaviorSoundSpeedStep(36, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep37);
                SetFileBehaviorSoundSpeedStep(37, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep38);
                SetFileBehaviorSoundSpeedStep(38, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep39);
                SetFileBehaviorSoundSpeedStep(39, (DecoderInternal as ISoundSpeedStep)!.SoundSpeedStep40);
            }
        }

        #endregion

        #region SOUND SPEED CURVE SQEAL
        public bool HasSoundSpeedCurveSqueal
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep) return false;
                return (DecoderInternal as ISoundSpeedStep)!.HasSoundSpeedCurveSqueal;
            }
        }

        public ushort SoundSpeedCurveSqueal
        {
            get { return File.Behavior.Sound.SoundSpeedCurveSqueal ?? default; }
            set
            {
                File.Behavior.Sound.SoundSpeedCurveSqueal = (byte?)value;
                if (DecoderInternal is ISoundSpeedStep decoder)
                    decoder.SoundSpeedCurveSqueal = value;
            }
        }
        public ushort SoundSpeedCurveSquealMaximum
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep) return 1;
                return (DecoderInternal as ISoundSpeedStep)!.SoundSpeedCurveSquealMaximum;
            }
        }

        public double SoundSpeedCurveSquealMultiplier
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep) return 1.0;
                return (DecoderInternal as ISoundSpeedStep)!.SoundSpeedCurveSquealMultiplier;
            }
        }

        public ConfigurationVariable[] SoundSpeedCurveSquealCv
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep) return default!;
                return (DecoderInternal as ISoundSpeedStep)!.SoundSpeedCurveSquealCv;
            }
        }

        public void SoundSpeedCurveSquealFactoryReset()
        {
            if (DecoderInternal is ISoundSpeedStep decoder)
            {
                decoder.SoundSpeedCurveSquealFactoryReset();
                File.Behavior.Sound.SoundSpeedCurveSqueal = (byte?)decoder.SoundSpeedCurveSqueal;
            }
        }

        #endregion

        #region SOUND SPEED BRAKING SOUND

        public bool HasSoundSpeedBrakeNoise
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep) return false;
                return (DecoderInternal as ISoundSpeedStep)!.HasSoundSpeedBrakeNoise;
            }
        }

        public ushort SoundSpeedBrakeNoise
        {
            get { return File.Behavior.Sound.SoundSpeedBrakeNoise ?? default; }
            set
            {
                File.Behavior.Sound.SoundSpeedBrakeNoise = (byte?)value;
                if (DecoderInternal is ISoundSpeedStep decoder)
                    decoder.SoundSpeedBrakeNoise = value;
            }
        }
        public ushort SoundSpeedBrakeNoiseMaximum
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep) return 1;
                return (DecoderInternal as ISoundSpeedStep)!.SoundSpeedBrakeNoiseMaximum;
            }
        }

        public double SoundSpeedBrakeNoiseMultiplier
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep) return 1.0;
                return (DecoderInternal as ISoundSpeedStep)!.SoundSpeedBrakeNoiseMultiplier;
            }
        }

        public ConfigurationVariable[] SoundSpeedBrakeNoiseCv
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep) return default!;
                return (DecoderInternal as ISoundSpeedStep)!.SoundSpeedBrakeNoiseCv;
            }
        }

        public void SoundSpeedBrakeNoiseFactoryReset()
        {
            if (DecoderInternal is ISoundSpeedStep decoder)
            {
                decoder.SoundSpeedBrakeNoiseFactoryReset();
                File.Behavior.Sound.SoundSpeedBrakeNoise = (byte?)decoder.SoundSpeedBrakeNoise;
            }
        }

        #endregion

        #region SOUND STAGE ALTERNATIVE PROCESSING

        public bool HasSoundStageAlternativeProcessing
        {
            get
            {
                if (DecoderInternal is not ISoundStageAlternativeProcessing) return false;
                return (DecoderInternal as ISoundStageAlternativeProcessing)!.HasSoundStageAlternativeProcessing;
            }
        }

        public bool HasSoundStageAlternativeProcessing1
        {
            get
            {
                if (DecoderInternal is not ISoundStageAlternativeProcessing) return false;
                return (DecoderInternal as ISoundStageAlternativeProcessing)!.HasSoundStageAlternativeProcessing1;
            }
        }

        public byte SoundStageAlternativeProcessing1
        {
            get { return File.Behavior.Sound.AlternativeProcessing ?? default; }
            set
            {
                File.Behavior.Sound.AlternativeProcessing = (byte?)value;
                if (DecoderInternal is ISoundStageAlternativeProcessing decoder)
                    decoder.SoundStageAlternativeProcessing1 = value;
            }
        }

        public string SoundStageAlternativeProcessing1Information
        {
            get
            {
                return DecoderInternal is not ISoundStageAlternativeProcessing ? string.Empty : (DecoderInternal as ISoundStageAlternativeProcessing)!.SoundStageAlternativeProcessing1Information;
            }
        }

        public ConfigurationVariable[] SoundStageAlternativeProcessing1Cv
        {
            get
            {
                return DecoderInternal is not ISoundStageAlternativeProcessing ? default! : (DecoderInternal as ISoundStageAlternativeProcessing)!.SoundStageAlternativeProcessing1Cv;
            }
        }

        public uint SoundStageAlternativeProcessing1Maximum
        {
            get
            {
                return (DecoderInternal is not ISoundStageAlternativeProcessing) ? byte.MaxValue : (DecoderInternal as ISoundStageAlternativeProcessing)!.SoundStageAlternativeProcessing1Maximum;
            }
        }

        public void SoundStageAlternativeProcessing1Reset()
        {
            SoundStageAlternativeProcessing1 = 0;
        }

        public bool HasSoundStageAlternativeProcessing2
        {
            get
            {
                if (DecoderInternal is not ISoundStageAlternativeProcessing) return false;
                return (DecoderInternal as ISoundStageAlternativeProcessing)!.HasSoundStageAlternativeProcessing2;
            }
        }

        public byte SoundStageAlternativeProcessing2
        {
            get { return File.Behavior.Sound.AlternativeProcessing2 ?? default; }
            set
            {
                File.Behavior.Sound.AlternativeProcessing2 = (byte?)value;
                if (DecoderInternal is ISoundStageAlternativeProcessing decoder)
                    decoder.SoundStageAlternativeProcessing2 = value;
            }
        }

        public ConfigurationVariable[] SoundStageAlternativeProcessing2Cv
        {
            get
            {
                return DecoderInternal is not ISoundStageAlternativeProcessing ? default! : (DecoderInternal as ISoundStageAlternativeProcessing)!.SoundStageAlternativeProcessing2Cv;
            }
        }

        #endregion


        #endregion


    }
}
