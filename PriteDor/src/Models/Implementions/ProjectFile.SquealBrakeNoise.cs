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
                SetFileBehaviorSoundSpeedStep(1, decoder.SoundSpeedStep2);
                SetFileBehaviorSoundSpeedStep(2, decoder.SoundSpeedStep3);
                SetFileBehaviorSoundSpeedStep(3, decoder.SoundSpeedStep4);
                SetFileBehaviorSoundSpeedStep(4, decoder.SoundSpeedStep5);
                SetFileBehaviorSoundSpeedStep(5, decoder.SoundSpeedStep6);
                SetFileBehaviorSoundSpeedStep(6, decoder.SoundSpeedStep7);
                SetFileBehaviorSoundSpeedStep(7, decoder.SoundSpeedStep8);
                SetFileBehaviorSoundSpeedStep(8, decoder.SoundSpeedStep9);
                SetFileBehaviorSoundSpeedStep(9, decoder.SoundSpeedStep10);
                SetFileBehaviorSoundSpeedStep(10, decoder.SoundSpeedStep11);
                SetFileBehaviorSoundSpeedStep(11, decoder.SoundSpeedStep12);
                SetFileBehaviorSoundSpeedStep(12, decoder.SoundSpeedStep13);
                SetFileBehaviorSoundSpeedStep(13, decoder.SoundSpeedStep14);
                SetFileBehaviorSoundSpeedStep(14, decoder.SoundSpeedStep15);
                SetFileBehaviorSoundSpeedStep(15, decoder.SoundSpeedStep16);
                SetFileBehaviorSoundSpeedStep(16, decoder.SoundSpeedStep17);
                SetFileBehaviorSoundSpeedStep(17, decoder.SoundSpeedStep18);
                SetFileBehaviorSoundSpeedStep(18, decoder.SoundSpeedStep19);
                SetFileBehaviorSoundSpeedStep(19, decoder.SoundSpeedStep20);
                SetFileBehaviorSoundSpeedStep(20, decoder.SoundSpeedStep21);
                SetFileBehaviorSoundSpeedStep(21, decoder.SoundSpeedStep22);
                SetFileBehaviorSoundSpeedStep(22, decoder.SoundSpeedStep23);
                SetFileBehaviorSoundSpeedStep(23, decoder.SoundSpeedStep24);
                SetFileBehaviorSoundSpeedStep(24, decoder.SoundSpeedStep25);
                SetFileBehaviorSoundSpeedStep(25, decoder.SoundSpeedStep26);
                SetFileBehaviorSoundSpeedStep(26, decoder.SoundSpeedStep27);
                SetFileBehaviorSoundSpeedStep(27, decoder.SoundSpeedStep28);
                SetFileBehaviorSoundSpeedStep(28, decoder.SoundSpeedStep29);
                SetFileBehaviorSoundSpeedStep(29, decoder.SoundSpeedStep30);
                SetFileBehaviorSoundSpeedStep(30, decoder.SoundSpeedStep31);
                SetFileBehaviorSoundSpeedStep(31, decoder.SoundSpeedStep32);
                SetFileBehaviorSoundSpeedStep(32, decoder.SoundSpeedStep33);
                SetFileBehaviorSoundSpeedStep(33, decoder.SoundSpeedStep34);
                SetFileBehaviorSoundSpeedStep(34, decoder.SoundSpeedStep35);
                SetFileBehaviorSoundSpeedStep(35, decoder.SoundSpeedStep36);
                SetFileBehaviorSoundSpeedStep(36, decoder.SoundSpeedStep37);
                SetFileBehaviorSoundSpeedStep(37, decoder.SoundSpeedStep38);
                SetFileBehaviorSoundSpeedStep(38, decoder.SoundSpeedStep39);
                SetFileBehaviorSoundSpeedStep(39, decoder.SoundSpeedStep40);
            }
        }

        #endregion

        #region SOUND SPEED CURVE SQEAL
        public bool HasSoundSpeedCurveSqueal
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep decoder) return false;
                return decoder.HasSoundSpeedCurveSqueal;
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
                if (DecoderInternal is not ISoundSpeedStep decoder) return 1;
                return decoder.SoundSpeedCurveSquealMaximum;
            }
        }

        public double SoundSpeedCurveSquealMultiplier
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep decoder) return 1.0;
                return decoder.SoundSpeedCurveSquealMultiplier;
            }
        }

        public ConfigurationVariable[] SoundSpeedCurveSquealCv
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep decoder) return default!;
                return decoder.SoundSpeedCurveSquealCv;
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
                if (DecoderInternal is not ISoundSpeedStep decoder) return false;
                return decoder.HasSoundSpeedBrakeNoise;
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
                if (DecoderInternal is not ISoundSpeedStep decoder) return 1;
                return decoder.SoundSpeedBrakeNoiseMaximum;
            }
        }

        public double SoundSpeedBrakeNoiseMultiplier
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep decoder) return 1.0;
                return decoder.SoundSpeedBrakeNoiseMultiplier;
            }
        }

        public ConfigurationVariable[] SoundSpeedBrakeNoiseCv
        {
            get
            {
                if (DecoderInternal is not ISoundSpeedStep decoder) return default!;
                return decoder.SoundSpeedBrakeNoiseCv;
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
                if (DecoderInternal is not ISoundStageAlternativeProcessing decoder) return false;
                return decoder.HasSoundStageAlternativeProcessing;
            }
        }

        public bool HasSoundStageAlternativeProcessing1
        {
            get
            {
                if (DecoderInternal is not ISoundStageAlternativeProcessing decoder) return false;
                return decoder.HasSoundStageAlternativeProcessing1;
            }
        }

        public byte SoundStageAlternativeProcessing1
        {
            get { return File.Behavior.Sound.AlternativeProcessing ?? default; }
            set
            {
                File.Behavior.Sound.AlternativeProcessing = value;
                if (DecoderInternal is ISoundStageAlternativeProcessing decoder)
                    decoder.SoundStageAlternativeProcessing1 = value;
            }
        }

        public string SoundStageAlternativeProcessing1Information
        {
            get
            {
                return DecoderInternal is not ISoundStageAlternativeProcessing decoder ? string.Empty : decoder.SoundStageAlternativeProcessing1Information;
            }
        }

        public ConfigurationVariable[] SoundStageAlternativeProcessing1Cv
        {
            get
            {
                return DecoderInternal is not ISoundStageAlternativeProcessing decoder ? default! : decoder.SoundStageAlternativeProcessing1Cv;
            }
        }

        public uint SoundStageAlternativeProcessing1Maximum
        {
            get
            {
                return (DecoderInternal is not ISoundStageAlternativeProcessing decoder) ? byte.MaxValue : decoder.SoundStageAlternativeProcessing1Maximum;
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
                if (DecoderInternal is not ISoundStageAlternativeProcessing decoder) return false;
                return decoder.HasSoundStageAlternativeProcessing2;
            }
        }

        public byte SoundStageAlternativeProcessing2
        {
            get { return File.Behavior.Sound.AlternativeProcessing2 ?? default; }
            set
            {
                File.Behavior.Sound.AlternativeProcessing2 = value;
                if (DecoderInternal is ISoundStageAlternativeProcessing decoder)
                    decoder.SoundStageAlternativeProcessing2 = value;
            }
        }

        public ConfigurationVariable[] SoundStageAlternativeProcessing2Cv
        {
            get
            {
                return DecoderInternal is not ISoundStageAlternativeProcessing decoder ? default! : decoder.SoundStageAlternativeProcessing2Cv;
            }
        }

        #endregion


        #endregion


    }
}
