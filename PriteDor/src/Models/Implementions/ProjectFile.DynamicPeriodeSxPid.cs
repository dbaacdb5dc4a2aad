using BrilaTor;
using BrilaTor.Files;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Views;
using System;
using System.ComponentModel;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Projekt Datei Klasse. Be-/entschlüsselt die Projektdaten
    /// </summary>
    public partial class ProjectFile: INotifyPropertyChanged, IProject,
        IProjectInformation, IDecoder,
        IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix,
        IMfx, IRadio, IDirectCurrent, IEngineBase, IAnalog, IEngineDirectCurrent,
        IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings,
        IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic,
        IConnectors, IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2,
        IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade,
        IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3,
        IServo4, IServo5, IServo6, ISmokeUnit, IWatchdog, ISounds, IBaseControlTheory,
        IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader, ISoundPitch,
        ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking,
        ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint,
        IConfigurationVariables, IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3,
        IConsumption1, ISoundSpeedStep, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2,
        IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {
        /// <summary>
        /// Returns and set the caiuciated periode becoming false if the speed is reached
        /// Is stored in ControlTheoryDynamicPeriodeMinimumSpeedCv
        /// </summary>
        public byte ControlTheoryDynamicPeriodeMinimumSpeed 
        {
            // A missing value in the file reads as 10, so the getter never returns null even
            // before anything has been stored.
            get => File.Behavior.MotorControlTheory.DynamicPeriodeMinimumSpeed ?? 10;
            set 
            {
                // The connected decoder is written before the file. If the decoder setter throws,
                // the file keeps its old value. With no decoder, or one without IDynamicPeriode,
                // only the file changes.
                if (DecoderInternal is IDynamicPeriode decoder)
                {
                    decoder.ControlTheoryDynamicPeriodeMinimumSpeed = value;
                }

                File.Behavior.MotorControlTheory.DynamicPeriodeMinimumSpeed = value;
            }
        }

        /// <summary>
        /// Reset to Factory Settings
        /// </summary>
        public void ControlTheoryDynamicPeriodeMinimumSpeedFactoryReset()
        {
            // The catch covers both reading the product CVs and running the setter. If the decoder
            // write throws, the setter runs a second time with the literal default.
            try
            {
                // A product that defines no factory value gets the same default as the getter, so
                // a reset on such a product gives 10.
                ControlTheoryDynamicPeriodeMinimumSpeed = File.SolderaProduct.CVs.MotorControlTheoryDynamicPeriodeMinimumSpeed ?? 10;
            }
            catch(Exception e)
            {
                ControlTheoryDynamicPeriodeMinimumSpeed = 10;
            }
            
        }

        /// <summary>
        /// Returns and set the caiuciated periode can be true as long the minimum periode time has not been reached
        /// Is stored in ControlTheoryDynamicPeriodeMaximumSpeedCv
        /// </summary>
        public byte ControlTheoryDynamicPeriodeMaximumSpeed 
        {
            // A missing value in the file reads as 150.
            get => File.Behavior.MotorControlTheory.DynamicPeriodeMaximumSpeed ?? 150;
            set 
            { 
                if (DecoderInternal is IDynamicPeriode decoder)
                {
                    decoder.ControlTheoryDynamicPeriodeMaximumSpeed = value;
                }

                File.Behavior.MotorControlTheory.DynamicPeriodeMaximumSpeed = value;
            }
        }

        /// <summary>
        /// Reset to Factory Settings
        /// </summary>
        public void ControlTheoryDynamicPeriodeMaximumSpeedFactoryReset()
        {
            try
            {
                ControlTheoryDynamicPeriodeMaximumSpeed = File.SolderaProduct.CVs.MotorControlTheoryDynamicPeriodeMaximumSpeed ?? 150;
            }
            catch (Exception e)
            {
                ControlTheoryDynamicPeriodeMaximumSpeed = 150;
            }
        }

        /// <summary>
        /// Returns and set the caiuciated periode can be true as long the minimum periode time has not been reached
        /// Is stored in ControlTheoryDynamicPeriodeMaximumDurationCv
        /// </summary>
        public byte ControlTheoryDynamicPeriodeMaximumDuration 
        {
            // A missing value in the file reads as 250.
            get => File.Behavior.MotorControlTheory.DynamicPeriodeMaximumDuration ?? 250;
            set 
            {
                if (DecoderInternal is IDynamicPeriode decoder)
                {
                    decoder.ControlTheoryDynamicPeriodeMaximumDuration = value;
                }

                File.Behavior.MotorControlTheory.DynamicPeriodeMaximumDuration = value;
            }
        }

        /// <summary>
        /// Reset to Factory Settings
        /// </summary>
        public void ControlTheoryDynamicPeriodeMaximumDurationFactoryReset()
        {
            try
            {
                ControlTheoryDynamicPeriodeMaximumDuration = File.SolderaProduct.CVs.MotorControlTheoryDynamicPeriodeMaximumDuration ?? 250;
            }
            catch (Exception e)
            {
                ControlTheoryDynamicPeriodeMaximumDuration = 250;
            }
        }

        /// <summary>
        /// Returns and set the offset
        /// Is stored in ControlTheoryOffsetCv
        /// </summary>
        public byte ControlTheoryOffset 
        { 
            // A missing value in the file reads as 6.
            get => File.Behavior.MotorControlTheory.Offset ?? 6;
            set 
            {
                // This forwards through IBaseControlTheory, not IDynamicPeriode, so a decoder
                // needs only the base interface to receive the offset.
                if (DecoderInternal is IBaseControlTheory decoder)
                {
                    decoder.ControlTheoryOffset = value;
                }

                File.Behavior.MotorControlTheory.Offset = value;
            }
        }

        /// <summary>
        /// Returns and set measurement gap EMF
        /// Is stored in ControlTheoryMeasurementGapEMFCv
        /// </summary>
        public byte ControlTheoryMeasurementGapEMF 
        { 
            // A missing value in the file reads as 8.
            get => File.Behavior.MotorControlTheory.MeasurementGapEMF ?? 8;
            set 
            {
                if (DecoderInternal is IBaseControlTheory decoder)
                {
                    decoder.ControlTheoryMeasurementGapEMF = value;
                }

                File.Behavior.MotorControlTheory.MeasurementGapEMF = value;
            }
        }

        /// <summary>
        /// Returns and set SX control theory
        /// Is invers to PID and stored in IsControlTheoryPIDEnabledCv
        /// </summary>
        public bool IsControlTheorySXEnabled 
        {
            // SX has no storage of its own. It is always the inverse of the PID flag, so both read
            // true only if the two properties are split apart.
            get => !IsControlTheoryPIDEnabled;
            set 
            {
                if (DecoderInternal is ISX decoder)
                {
                    decoder.IsControlTheorySXEnabled = value;
                }

                // This goes through the PID setter rather than the file directly, so an IPID
                // decoder also receives the inverse value. A decoder implementing both ISX and
                // IPID gets two writes for one change.
                IsControlTheoryPIDEnabled = !value;
            }
        }

        /// <summary>
        /// Reset to Factory Settings
        /// </summary>
        public void IsControlTheorySXEnabledFactoryReset()
        {
            try
            {
                // Resetting SX to true stores PID as false through the setter above. This matches
                // the PID factory reset, whose default is false.
                IsControlTheorySXEnabled = File.SolderaProduct.CVs.MotorControlTheoryIsSXEnabled ?? true;
            }
            catch (Exception e)
            {
                IsControlTheorySXEnabled = true;
            }
        }

        /// <summary>
        /// Returns and set the constant side increasing speed leg of the SX class of control theory
        /// Is stored in ControlTheorySXConstantPlusCv
        /// </summary>
        public byte ControlTheorySXConstantPlus
        {
            // The SX plus constant shares storage with the PID P constant. Reading one returns
            // whatever was last written to either.
            get => ControlTheoryPIDConstantP;
            set 
            {
                if (DecoderInternal is ISX decoder)
                {
                    decoder.ControlTheorySXConstantPlus = value;
                }

                // This also forwards the value to an IPID decoder as P. So one change can reach
                // the decoder twice, once through ISX and once through IPID.
                ControlTheoryPIDConstantP = value;
            }
        }

        /// <summary>
        /// Reset to Factory Settings
        /// </summary>
        public void ControlTheorySXConstantPlusFactoryReset()
        {
            try
            {
                // The factory value comes from the PID P entry because both properties share one
                // stored value.
                ControlTheorySXConstantPlus = File.SolderaProduct.CVs.MotorControlTheoryPIDConstantP ?? 32;
            }
            catch (Exception e)
            {
                ControlTheorySXConstantPlus = 32;
            }
        }

        /// <summary>
        /// Returns and set the constant side reducing speed of the SX class of control theory
        /// Is stored in ControlTheorySXConstantMinusCv
        /// </summary>
        public byte ControlTheorySXConstantMinus
        {
            get => ControlTheoryPIDConstantI;
            set 
            {
                if (DecoderInternal is ISX decoder)
                {
                    decoder.ControlTheorySXConstantMinus = value;
                }

                // This also forwards the value to an IPID decoder as I, in addition to the ISX
                // write above.
                ControlTheoryPIDConstantI = value;
            }
        }

        /// <summary>
        /// Reset to Factory Settings
        /// </summary>
        public void ControlTheorySXConstantMinusFactoryReset()
        {
            try
            {
                ControlTheorySXConstantMinus = File.SolderaProduct.CVs.MotorControlTheoryPIDConstantI ?? 40;
            }
            catch (Exception e)
            {
                ControlTheorySXConstantMinus = 40;
            }
        }

        /// <summary>
        /// Returns and set the PID control theory
        /// Is invers to SX and stored in IsControlTheorySXEnabledCv
        /// </summary>
        public bool IsControlTheoryPIDEnabled 
        {
            // A missing value in the file reads as true, meaning PID and therefore not SX. This
            // differs from the factory reset default of false.
            get => File.Behavior.MotorControlTheory.IsPIDEnabled ?? true;
            set 
            {
                if (DecoderInternal is IPID decoder)
                {
                    decoder.IsControlTheoryPIDEnabled = value;
                }

                File.Behavior.MotorControlTheory.IsPIDEnabled = value;
            }
        }

        /// <summary>
        /// Reset to Factory Settings
        /// </summary>
        public void IsControlTheoryPIDEnabledFactoryReset()
        {
            try
            {
                // A product without a factory value ends up with PID off, which means SX on.
                IsControlTheoryPIDEnabled = File.SolderaProduct.CVs.MotorControlTheoryIsPIDEnabled ?? false;
            }
            catch (Exception e)
            {
                IsControlTheoryPIDEnabled = false;
            }
        }

        /// <summary>
        /// Returns and set the P share of the PID control theory
        /// Is stored in ControlTheoryPIDConstantPCv
        /// </summary>
        public byte ControlTheoryPIDConstantP 
        {
            // A missing value in the file reads as 100.
            get => File.Behavior.MotorControlTheory.PIDConstantP ?? 100;
            set 
            {
                if (DecoderInternal is IPID decoder)
                {
                    decoder.ControlTheoryPIDConstantP = value;
                }

                File.Behavior.MotorControlTheory.PIDConstantP = value;
            }
        }

        /// <summary>
        /// Reset to Factory Settings
        /// </summary>
        public void ControlTheoryPIDConstantPFactoryReset()
        {
            try
            {
                ControlTheoryPIDConstantP = File.SolderaProduct.CVs.MotorControlTheoryPIDConstantP ?? 100;
            }
            catch (Exception e)
            {
                ControlTheoryPIDConstantP = 100;
            }
        }

        /// <summary>
        /// Returns and set the I share of the PID control theory
        /// Is stored in ControlTheoryPIDConstantICv
        /// </summary>
        public byte ControlTheoryPIDConstantI 
        {
            // A missing value in the file reads as 40.
            get => File.Behavior.MotorControlTheory.PIDConstantI ?? 40;
            set 
            {
                if (DecoderInternal is IPID decoder)
                {
                    decoder.ControlTheoryPIDConstantI = value;
                }

                File.Behavior.MotorControlTheory.PIDConstantI = value;
            }
        }

        /// <summary>
        /// Reset to Factory Settings
        /// </summary>
        public void ControlTheoryPIDConstantIFactoryReset()
        {
            try
            {
                ControlTheoryPIDConstantI = File.SolderaProduct.CVs.MotorControlTheoryPIDConstantI ?? 40;
            }
            catch (Exception e)
            {
                ControlTheoryPIDConstantI = 100;
            }
        }

        /// <summary>
        /// Returns and set the D share of the PID control theory
        /// Is stored in ControlTheoryPIDConstantDCv
        /// </summary>
        public byte ControlTheoryPIDConstantD 
        {
            // A missing value in the file reads as 32.
            get => File.Behavior.MotorControlTheory.PIDConstantD ?? 32;
            set 
            {
                if (DecoderInternal is IPID decoder)
                {
                    decoder.ControlTheoryPIDConstantD = value;
                }

                File.Behavior.MotorControlTheory.PIDConstantD = value;
            }
        }

        /// <summary>
        /// Reset to Factory Settings
        /// </summary>
        public void ControlTheoryPIDConstantDFactoryReset()
        {
            try
            {
                ControlTheoryPIDConstantD = File.SolderaProduct.CVs.MotorControlTheoryPIDConstantD ?? 32;
            }
            catch (Exception e)
            {
                ControlTheoryPIDConstantD = 100;
            }
        }

        /// <summary>
        /// Returns true if the decoder supports the dynamic periode
        /// </summary>
        public bool HasControlTheoryDynamicPeriode 
        { 
            // The type check runs first and short-circuits, so this is false with no decoder as
            // well as with one that lacks the interface.
            get => (DecoderInternal is IDynamicPeriode decoder) && 
                    decoder.HasControlTheoryDynamicPeriode;
        }

        /// <summary>
        /// Provides the cv for setting if the dynamic period for motor driving shall be used.
        /// But also for setting the maximum duration time which the decoders waits with output after changing backward signal.
        /// </summary>
        public ConfigurationVariable[] IsControlTheoryDynamicPeriodeEnabledCv 
        {
            get 
            {
                // Null means no decoder is attached, or the attached one lacks IDynamicPeriode.
                // Callers of every CV array property here must handle null rather than an empty
                // array.
                if(!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return null;
                }

                return decoder.IsControlTheoryDynamicPeriodeEnabledCv;
            }
        }

        /// <summary>
        /// Provides the cvs for setting the maximum duration time which the decoders waits with output after changing backward signal.
        /// </summary>
        public ConfigurationVariable[] ControlTheoryDynamicPeriodeDurationCv 
        {
            get 
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return null;
                }

                return decoder.ControlTheoryDynamicPeriodeDurationCv;
            }
        }

        /// <summary>
        /// Provides the maximum value to be set till the CV is fixed
        /// </summary>
        public uint ControlTheoryDynamicPeriodeDurationMaximum 
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    // Without a decoder that provides its own limit, the full byte range 0 to 255
                    // is offered.
                    return 255;
                }

                return decoder.ControlTheoryDynamicPeriodeDurationMaximum;
            }
        }

        /// <summary>
        /// Gives back the multiplier between the value in cvs and the real world value
        /// </summary>
        public double ControlTheoryDynamicPeriodeDurationMultiplier 
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    // A multiplier of 1 means the stored CV value equals the real-world value. For
                    // example, a CV of 40 shows as 40.
                    return 1;
                }

                return decoder.ControlTheoryDynamicPeriodeDurationMultiplier;
            }
        }

        /// <summary>
        /// Provides the cv for setting if the dynamic period for motor driving shall be used at a higher speed only.
        /// </summary>
        public ConfigurationVariable[] IsControlTheoryDynamicPeriodeSpeedDependentEnabledCv 
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return null;
                }

                return decoder.IsControlTheoryDynamicPeriodeSpeedDependentEnabledCv;
            }
        }

        /// <summary>
        /// Provides the cvs for setting the speed where the dynamic periode enabled shall take effect.
        /// </summary>
        public ConfigurationVariable[] ControlTheoryDynamicPeriodeMinimumSpeedCv 
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return null;
                }

                return decoder.ControlTheoryDynamicPeriodeMinimumSpeedCv;
            }
        }

        /// <summary>
        /// Provides the maximum value to be set till the CV is fixed
        /// </summary>
        public uint ControlTheoryDynamicPeriodeMinimumSpeedMaximum 
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return 255;
                }

                return decoder.ControlTheoryDynamicPeriodeMinimumSpeedMaximum;
            }
        }

        /// <summary>
        /// Gives back the multiplier between the value in cvs and the real world value
        /// </summary>
        public double ControlTheoryDynamicPeriodeMinimumSpeedMultiplier
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return 1;
                }

                return decoder.ControlTheoryDynamicPeriodeMinimumSpeedMultiplier;
            }
        }

        /// <summary>
        /// Provides the cvs for setting the speed where the dynamic periode enabled shall take affect.
        /// </summary>
        public ConfigurationVariable[] ControlTheoryDynamicPeriodeMaximumSpeedCv 
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return null;
                }

                return decoder.ControlTheoryDynamicPeriodeMaximumSpeedCv;
            }
        }

        /// <summary>
        /// Provides the maximum value to be set till the CV is fixed
        /// </summary>
        public uint ControlTheoryDynamicPeriodeMaximumSpeedMaximum 
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return 255;
                }

                return decoder.ControlTheoryDynamicPeriodeMaximumSpeedMaximum;
            }
        }

        /// <summary>
        /// Gives back the multiplier between the value in cvs and the real world value
        /// </summary>
        public double ControlTheoryDynamicPeriodeMaximumSpeedMultiplier
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return 1;
                }

                return decoder.ControlTheoryDynamicPeriodeMaximumSpeedMultiplier;
            }
        }

        /// <summary>
        /// Provides the cvs for setting the maximum duration time which the decoders waits with output after changing backward signal.
        /// </summary>
        public ConfigurationVariable[] ControlTheoryDynamicPeriodeMaximumDurationCv
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return null;
                }

                return decoder.ControlTheoryDynamicPeriodeMaximumDurationCv;
            }
        }

        /// <summary>
        /// Provides the maximum value to be set till the CV is fixed
        /// </summary>
        public uint ControlTheoryDynamicPeriodeMaximumDurationMaximum
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return 255;
                }

                return decoder.ControlTheoryDynamicPeriodeMaximumDurationMaximum;
            }
        }

        /// <summary>
        /// Gives back the multiplier between the value in cvs and the real world value
        /// </summary>
        public double ControlTheoryDynamicPeriodeMaximumDurationMultiplier
        {
            get
            {
                if (!(DecoderInternal is IDynamicPeriode decoder))
                {
                    return 1;
                }

                return decoder.ControlTheoryDynamicPeriodeMaximumDurationMultiplier;
            }
        }

        /// <summary>
        /// Returns true if the decoder supports the SX
        /// </summary>
        public bool HasControlTheorySX 
        {
            // This is false both with no decoder and with a decoder that does not implement ISX.
            get => (DecoderInternal is ISX decoder) && 
                    decoder.HasControlTheorySX;
        }

        /// <summary>
        /// Provides the cv for setting if the SX control theory is in use
        /// </summary>
        public ConfigurationVariable[] IsControlTheorySXEnabledCv 
        {
            get
            {
                if (!(DecoderInternal is ISX decoder))
                {
                    return null;
                }

                return decoder.IsControlTheorySXEnabledCv;
            }
        }

        /// <summary>
        /// Provides the cvs for setting the constant side increasing speed leg of the SX class of control theory
        /// </summary>
        public ConfigurationVariable[] ControlTheorySXConstantPlusCv 
        {
            get
            {
                if (!(DecoderInternal is ISX decoder))
                {
                    return null;
                }

                return decoder.ControlTheorySXConstantPlusCv;
            }
        }

        /// <summary>
        /// Provides the cvs for setting the constant side decreasing speed of the SX class of control theory
        /// </summary>
        public ConfigurationVariable[] ControlTheorySXConstantMinusCv 
        {
            get
            {
                if (!(DecoderInternal is ISX decoder))
                {
                    return null;
                }

                return decoder.ControlTheorySXConstantMinusCv;
            }
        }

        /// <summary>
        /// Provides the maximum value to be set till the CV is fixed
        /// </summary>
        public uint ControlTheorySXConstantPlusMaximum 
        {
            get
            {
                if (!(DecoderInternal is ISX decoder))
                {
                    return 255;
                }

                return decoder.ControlTheorySXConstantPlusMaximum;
            }
        }

        /// <summary>
        /// Provides the maximum value to be set till the CV is fixed
        /// </summary>
        public uint ControlTheorySXConstantMinusMaximum 
        {
            get
            {
                if (!(DecoderInternal is ISX decoder))
                {
                    return 255;
                }

                return decoder.ControlTheorySXConstantMinusMaximum;
            }
        }

        /// <summary>
        /// Returns true if the decoder supports the PID
        /// </summary>
        public bool HasControlTheoryPID 
        {
            // This is false both with no decoder and with a decoder that does not implement IPID.
            get => (DecoderInternal is IPID decoder) && 
                    decoder.HasControlTheoryPID;
        }

        /// <summary>
        /// Provides the cv for setting if the PID control theory is in use
        /// </summary>
        public ConfigurationVariable[] IsControlTheoryPIDEnabledCv 
        {
            get
            {
                if (!(DecoderInternal is IPID decoder))
                {
                    return null;
                }

                return decoder.IsControlTheoryPIDEnabledCv;
            }
        }

        /// <summary>
        /// Provides the cvs for setting the P share of the PID control theory
        /// </summary>
        public ConfigurationVariable[] ControlTheoryPIDConstantPCv 
        {
            get
            {
                if (!(DecoderInternal is IPID decoder))
                {
                    return null;
                }

                return decoder.ControlTheoryPIDConstantPCv;
            }
        }

        /// <summary>
        /// Gets the maximum value of control theory P
        /// </summary>
        public uint ControlTheoryPIDConstantPMaximum
        {
            get
            {
                if (!(DecoderInternal is IPID decoder))
                {
                    return 255;
                }

                return decoder.ControlTheoryPIDConstantPMaximum;
            }
        }

        /// <summary>
        /// Provides the cvs for setting the I share of the PID control theory
        /// </summary>
        public ConfigurationVariable[] ControlTheoryPIDConstantICv 
        {
            get
            {
                if (!(DecoderInternal is IPID decoder))
                {
                    return null;
                }

                return decoder.ControlTheoryPIDConstantICv;
            }
        }

        /// <summary>
        /// Gets the maximum value of control theory I
        /// </summary>
        public uint ControlTheoryPIDConstantIMaximum
        {
            get
            {
                if (!(DecoderInternal is IPID decoder))
                {
                    return 255;
                }

                return decoder.ControlTheoryPIDConstantIMaximum;
            }
        }

        /// <summary>
        /// Provides the cvs for setting the D share of the PID control theory
        /// </summary>
        public ConfigurationVariable[] ControlTheoryPIDConstantDCv 
        {
            get
            {
                if (!(DecoderInternal is IPID decoder))
                {
                    return null;
                }

                return decoder.ControlTheoryPIDConstantDCv;
            }
        }

        /// <summary>
        /// Gets the maximum value of control theory D
        /// </summary>
        public uint ControlTheoryPIDConstantDMaximum
        {
            get
            {
                if (!(DecoderInternal is IPID decoder))
                {
                    return 255;
                }

                return decoder.ControlTheoryPIDConstantDMaximum;
            }
        }

        /// <summary>
        /// Returns true if decoder supports lissy
        /// </summary>
        public bool HasLissy 
        {
            get
            {
                // With no decoder, or one without ILissy, Lissy is reported as unsupported.
                if (!(DecoderInternal is ILissy decoder))
                {
                    return false;
                }

                return decoder.HasLissy;
            }
        }

        /// <summary>
        /// Returns and set if lissy is enabled
        /// Is stored in the LissyCv
        /// </summary>
        public bool IsLissyEnabled 
        {
            // Enabled means only that the file holds some value. The value itself is never
            // inspected, so any non-null byte counts as enabled.
            get => File.Behavior.Lissy != null;
            set 
            {
                // Enabling stores 1 and disabling clears the value to null. Unlike the other
                // setters, the file is updated before the decoder, so the file keeps the new state
                // even if the decoder write throws.
                File.Behavior.Lissy = value ? 1 : null;

                if (DecoderInternal is ILissy decoder)
                {
                    decoder.IsLissyEnabled = value;
                }
            }
        }
    }
}
