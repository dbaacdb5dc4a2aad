/*
 * Exposes the braking-distance, HLU brake, power-management, Intellimatic and train-bus settings
 * of a project, with the stored project file as the source of values and the attached decoder as
 * an optional second target. Each value getter reads a nullable field from File.Behavior and falls
 * back to a fixed default when the field is unset. Each setter writes File.Behavior first and then
 * forwards the value to DecoderInternal only when that object implements the matching interface.
 * Capability flags, CV arrays, maxima, bases and multipliers come from the decoder alone, with
 * fallbacks when it lacks the interface. Factory resets take their value from
 * File.SolderaProduct.CVs and apply it through the setters, and Intellimatic programs are handed
 * out as ProjectFileIntellimaticProgram wrappers over the File.Intellimatic list.
 */
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

using BrilaTor.Models.DataStore;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile :
        INotifyPropertyChanged,
        IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments,
        IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent,
        IEngineBase, IAnalog, IEngineDirectCurrent,
        IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings,
        IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango,
        IIntellimatic,
        IConnectors,
        IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit,
        IWatchdog,
        ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing,
        IPrint,
        IConfigurationVariables,
        IPowerManagement,
        ISimulation,
        IEngineSpeedRate2, IEngineSpeedRate3,
        IConsumption1,
        ISoundSpeedStep,
        IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2,
        IControlTheoryXP5_1,
        IEquipments,
        ITrainBusMapping
    {
        #region Properties

        #region Interface IConstantBrakingDistance

        /// <summary>
        /// ushort ConstantBrakingDistanceSlowSpeedDistance { get; set; } = 10;
        /// </summary>
        public ushort ConstantBrakingDistanceSlowSpeedDistance
        {
            // An unset field reads as 10 here without anything being written back, so the stored
            // value stays null until the setter runs; a stored 0 is returned as 0, because
            // HasValue is true for it.
            get =>
                File.Behavior.ConstantBrakingDistanceSlowSpeedDistance.HasValue ?
                    File.Behavior.ConstantBrakingDistanceSlowSpeedDistance.GetValueOrDefault()
                    :
                    (ushort)10;

            // The file is written before the decoder is touched, so the project keeps the value
            // even when no decoder is attached or the decoder does not support constant braking
            // distance.
            set
            {
                File.Behavior.ConstantBrakingDistanceSlowSpeedDistance = value;
                // The pattern match is false when DecoderInternal is null or lacks
                // IConstantBrakingDistance, and in that case the value lives only in the project
                // file.
                if (this.DecoderInternal is IConstantBrakingDistance _Temp0) _Temp0.ConstantBrakingDistanceSlowSpeedDistance = value;
            }
        }

        /// <summary>
        /// ConfigurationVariable[] ConstantBrakingDistanceSlowSpeedDistanceCv { get; }
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceSlowSpeedDistanceCv =>
            this.DecoderInternal is IConstantBrakingDistance _ConstantBrakingDistance ?
                _ConstantBrakingDistance.ConstantBrakingDistanceSlowSpeedDistanceCv
                :
                default;

        /// <summary>
        /// double ConstantBrakingDistanceSlowSpeedDistanceMultiplier { get; }
        /// </summary>
        public double ConstantBrakingDistanceSlowSpeedDistanceMultiplier =>
            this.DecoderInternal is IConstantBrakingDistance _ConstantBrakingDistance ?
                _ConstantBrakingDistance.ConstantBrakingDistanceSlowSpeedDistanceMultiplier
                :
                0.1098;

        /// <summary>
        /// uint ConstantBrakingDistanceSlowSpeedDistanceMaximum { get; }
        /// </summary>
        public uint ConstantBrakingDistanceSlowSpeedDistanceMaximum =>
            this.DecoderInternal is IConstantBrakingDistance _ConstantBrakingDistance ?
                _ConstantBrakingDistance.ConstantBrakingDistanceSlowSpeedDistanceMaximum
                :
                255;

        /// <summary>
        /// void ConstantBrakingDistanceSlowSpeedDistanceFactoryReset();
        /// </summary>
        public void ConstantBrakingDistanceSlowSpeedDistanceFactoryReset()
        {
            // The reset assigns through the property rather than the File.Behavior field, so the
            // value also reaches a supporting decoder.
            try
            {
                // Uses the product's CV value when it has one, otherwise 10; for example, a
                // product CV holding 25 makes the setter receive 25, and an empty one makes it
                // receive 10.
                ConstantBrakingDistanceSlowSpeedDistance =
                    File.SolderaProduct.CVs.ConstantBrakingDistanceSlowSpeedDistance.HasValue ?
                        File.SolderaProduct.CVs.ConstantBrakingDistanceSlowSpeedDistance.GetValueOrDefault()
                        :
                        Convert.ToByte(10);
            }
            catch (Exception)
            {
                // Any exception raised while reading the product data, for example a null
                // SolderaProduct or CVs, ends here and falls back to 10. Because the assignment is
                // inside the try, an exception thrown by the setter also lands here and the setter
                // then runs a second time with 10.
                ConstantBrakingDistanceSlowSpeedDistance = 10;
            }
        }


        /// <summary>
        /// bool HasConstantBrakingDistanceCalibrationSlowSpeed { get; }
        /// </summary>
        public bool HasConstantBrakingDistanceCalibrationSlowSpeed =>
            this.DecoderInternal is IConstantBrakingDistance _ConstantBrakingDistance ?
                _ConstantBrakingDistance.HasConstantBrakingDistanceCalibrationSlowSpeed
                :
                false;


        /// <summary>
        /// ushort ConstantBrakingDistanceCalibrationSlowSpeed { get; set; }
        /// </summary>
        public ushort ConstantBrakingDistanceCalibrationSlowSpeed
        {
            // Same fallback of 10 as the slow-speed distance: a null field reads as 10 and a
            // stored value is returned unchanged.
            get =>
                File.Behavior.ConstantBrakingDistanceCalibrationSlowSpeed.HasValue ?
                    File.Behavior.ConstantBrakingDistanceCalibrationSlowSpeed.GetValueOrDefault()
                    :
                    (ushort)10;

            // The setter stores the value in the project file first, whether or not a decoder is
            // present.
            set
            {
                File.Behavior.ConstantBrakingDistanceCalibrationSlowSpeed = value;
                // The value is forwarded only to decoders that implement IConstantBrakingDistance;
                // for any other decoder, the project file is the only copy.
                if (this.DecoderInternal is IConstantBrakingDistance _Temp1) _Temp1.ConstantBrakingDistanceCalibrationSlowSpeed = value;
            }
        }


        /// <summary>
        /// ConfigurationVariable[] ConstantBrakingDistanceCalibrationSlowSpeedCv { get; }
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceCalibrationSlowSpeedCv =>
            this.DecoderInternal is IConstantBrakingDistance _ConstantBrakingDistance ?
                _ConstantBrakingDistance.ConstantBrakingDistanceCalibrationSlowSpeedCv
                :
                default;

        /// <summary>
        /// uint ConstantBrakingDistanceCalibrationSlowSpeedMaximum { get; }
        /// </summary>
        public uint ConstantBrakingDistanceCalibrationSlowSpeedMaximum =>
            this.DecoderInternal is IConstantBrakingDistance _ConstantBrakingDistance ?
                _ConstantBrakingDistance.ConstantBrakingDistanceCalibrationSlowSpeedMaximum
                :
                255;

        /// <summary>
        /// void ConstantBrakingDistanceCalibrationSlowSpeedFactoryReset();
        /// </summary>
        public void ConstantBrakingDistanceCalibrationSlowSpeedFactoryReset()
        {
            // The reset follows the same rule as the slow-speed distance reset: the product CV if
            // present, otherwise 10, and always applied through the property setter.
            try
            {
                // A product CV that has a value wins over the constant 10.
                ConstantBrakingDistanceCalibrationSlowSpeed =
                    File.SolderaProduct.CVs.ConstantBrakingDistanceCalibrationSlowSpeed.HasValue ?
                        File.SolderaProduct.CVs.ConstantBrakingDistanceCalibrationSlowSpeed.GetValueOrDefault()
                        :
                        Convert.ToByte(10);
            }
            catch (Exception)
            {
                // Reached when reading the product data or applying the value throws; the setter
                // is then called again with 10.
                ConstantBrakingDistanceCalibrationSlowSpeed = 10;
            }
        }


        /// <summary>
        /// bool HasConstantBrakingDistanceCalibrationHighSpeed { get; }
        /// </summary>
        public bool HasConstantBrakingDistanceCalibrationHighSpeed =>
            this.DecoderInternal is IConstantBrakingDistance _ConstantBrakingDistance ?
                _ConstantBrakingDistance.HasConstantBrakingDistanceCalibrationHighSpeed
                :
                false;


        /// <summary>
        /// ushort ConstantBrakingDistanceCalibrationHighSpeed { get; set; }
        /// </summary>
        public ushort ConstantBrakingDistanceCalibrationHighSpeed
        {
            // Reads the high-speed calibration from the file and returns 10 while the field is
            // null.
            get =>
                File.Behavior.ConstantBrakingDistanceCalibrationHighSpeed.HasValue ?
                    File.Behavior.ConstantBrakingDistanceCalibrationHighSpeed.GetValueOrDefault()
                    :
                    (ushort)10;

            // The write order is the same as for the other values: project file first, then the
            // decoder if it supports the interface.
            set
            {
                File.Behavior.ConstantBrakingDistanceCalibrationHighSpeed = value;
                // When DecoderInternal is null or does not implement IConstantBrakingDistance,
                // nothing is sent to a decoder.
                if (this.DecoderInternal is IConstantBrakingDistance _Temp2) _Temp2.ConstantBrakingDistanceCalibrationHighSpeed = value;
            }
        }


        /// <summary>
        /// ConfigurationVariable[] ConstantBrakingDistanceCalibrationHighSpeedCv { get; }
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceCalibrationHighSpeedCv =>
            this.DecoderInternal is IConstantBrakingDistance _ConstantBrakingDistance ?
                _ConstantBrakingDistance.ConstantBrakingDistanceCalibrationHighSpeedCv
                :
                default;

        /// <summary>
        /// uint ConstantBrakingDistanceCalibrationHighSpeedMaximum { get; }
        /// </summary>
        public uint ConstantBrakingDistanceCalibrationHighSpeedMaximum =>
            this.DecoderInternal is IConstantBrakingDistance _ConstantBrakingDistance ?
                _ConstantBrakingDistance.ConstantBrakingDistanceCalibrationHighSpeedMaximum
                :
                255;

        /// <summary>
        /// void ConstantBrakingDistanceCalibrationHighSpeedFactoryReset();
        /// </summary>
        public void ConstantBrakingDistanceCalibrationHighSpeedFactoryReset()
        {
            // Resets to the product's high-speed calibration CV when it is set, otherwise to 10.
            try
            {
                // The chosen value goes through the property setter, so the file and any
                // supporting decoder are updated together.
                ConstantBrakingDistanceCalibrationHighSpeed =
                    File.SolderaProduct.CVs.ConstantBrakingDistanceCalibrationHighSpeed.HasValue ?
                        File.SolderaProduct.CVs.ConstantBrakingDistanceCalibrationHighSpeed.GetValueOrDefault()
                        :
                        Convert.ToByte(10);
            }
            catch (Exception)
            {
                // The fallback used when any step of the reset throws.
                ConstantBrakingDistanceCalibrationHighSpeed = 10;
            }
        }

        #endregion Interface IConstantBrakingDistance


        #region Interface IHLU


        /// <summary>
        /// bool HasHluBrake { get; }
        /// </summary>
        public bool HasHluBrake =>
            this.DecoderInternal is PriteDor.Interfaces.Project.BrakeControl.IHLU _HLU ?
                _HLU.HasHluBrake
                :
                false;


        /// <summary>
        /// bool IsHluBrakeEnabled { get; set; }
        /// </summary>
        public bool IsHluBrakeEnabled
        {
            // Unlike the power-management and Intellimatic switches in this file, this switch
            // reads as true when the file holds no value, so a new project reports the HLU brake
            // as enabled.
            get =>
                File.Behavior.IsHluBrake.HasValue ?
                    File.Behavior.IsHluBrake.GetValueOrDefault()
                    :
                    true;

            // Writes the stored IsHluBrake field first, so the choice persists in the project
            // without a decoder.
            set
            {
                File.Behavior.IsHluBrake = value;
                // The interface is qualified with its full namespace, so the check targets the
                // BrakeControl IHLU; decoders without it receive nothing.
                if (this.DecoderInternal is PriteDor.Interfaces.Project.BrakeControl.IHLU _Temp0) _Temp0.IsHluBrakeEnabled = value;
            }
        }

        /// <summary>
        /// ConfigurationVariable[] IsHluBrakeEnabledCv { get; }
        /// </summary>
        public ConfigurationVariable[] IsHluBrakeEnabledCv =>
            this.DecoderInternal is PriteDor.Interfaces.Project.BrakeControl.IHLU _HLU ?
                _HLU.IsHluBrakeEnabledCv
                :
                default;

        /// <summary>
        /// void IsHluBrakeEnabledFactoryReset();
        /// </summary>
        public void IsHluBrakeEnabledFactoryReset()
        {
            // A reset writes true through the setter, so the project file and any supporting
            // decoder both receive it.
            IsHluBrakeEnabled = true;
        }


        #endregion Interface IHLU


        #region Interface IPowerManagement


        /// <summary>
        /// bool HasPowerManagement { get; }
        /// </summary>
        public bool HasPowerManagement =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.HasPowerManagement
                :
                false;


        /// <summary>
        /// bool HasPowerLostSpeedRecover { get; }
        /// </summary>
        public bool HasPowerLostSpeedRecover =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.HasPowerLostSpeedRecover
                :
                false;


        /// <summary>
        /// bool IsPowerLostSpeedRecoverEnabled { get; set; }
        /// </summary>
        public bool IsPowerLostSpeedRecoverEnabled
        {
            // An unset field reads as false, so speed recovery after power loss counts as disabled
            // until it is explicitly stored.
            get =>
                File.Behavior.IsPowerLostSpeedRecoverEnabled.HasValue ?
                    File.Behavior.IsPowerLostSpeedRecoverEnabled.GetValueOrDefault()
                    :
                   false;

            // The file field is written before the decoder, so the value persists even when no
            // decoder is attached.
            set
            {
                File.Behavior.IsPowerLostSpeedRecoverEnabled = value;
                // The value is forwarded only when the decoder implements IPowerManagement; this
                // setter does not check HasPowerLostSpeedRecover first.
                if (this.DecoderInternal is IPowerManagement _Temp0) _Temp0.IsPowerLostSpeedRecoverEnabled = value;
            }
        }

        /// <summary>
        /// ConfigurationVariable[] IsPowerLostSpeedRecoverEnabledCv { get; }
        /// </summary>
        public ConfigurationVariable[] IsPowerLostSpeedRecoverEnabledCv =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.IsPowerLostSpeedRecoverEnabledCv
                :
                default;


        /// <summary>
        /// bool HasPowerLostFunctionStateRecover { get; }
        /// </summary>
        public bool HasPowerLostFunctionStateRecover =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.HasPowerLostFunctionStateRecover
                :
                false;


        /// <summary>
        /// bool IsPowerLostFunctionStateRecoverEnabled { get; set; }
        /// </summary>
        public bool IsPowerLostFunctionStateRecoverEnabled
        {
            // Defaults to false while the file field is null.
            get =>
                File.Behavior.IsPowerLostFunctionStateRecoverEnabled.HasValue ?
                    File.Behavior.IsPowerLostFunctionStateRecoverEnabled.GetValueOrDefault()
                    :
                   false;

            // The order is the same as for the other switches: store in File.Behavior, then
            // forward to a power-management-capable decoder.
            set
            {
                File.Behavior.IsPowerLostFunctionStateRecoverEnabled = value;
                // Forwarded regardless of HasPowerLostFunctionStateRecover, as long as the decoder
                // implements IPowerManagement.
                if (this.DecoderInternal is IPowerManagement _Temp1) _Temp1.IsPowerLostFunctionStateRecoverEnabled = value;
            }
        }

        /// <summary>
        /// ConfigurationVariable[] IsPowerLostFunctionStateRecoverEnabledCv { get; }
        /// </summary>
        public ConfigurationVariable[] IsPowerLostFunctionStateRecoverEnabledCv =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.IsPowerLostFunctionStateRecoverEnabledCv
                :
                default;


        /// <summary>
        /// bool HasPowerLostDataTimeout { get; }
        /// </summary>
        public bool HasPowerLostDataTimeout =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.HasPowerLostDataTimeout
                :
                false;


        /// <summary>
        /// byte PowerLostDataTimeout { get; set; }
        /// </summary>
        public byte PowerLostDataTimeout
        {
            // This value is stored in the file's PacketTimeout field, not in a field named after
            // the property, and an unset field reads as 0 (the default for byte).
            get =>
                File.Behavior.PacketTimeout.HasValue ?
                    File.Behavior.PacketTimeout.GetValueOrDefault()
                    :
                    default;

            // The file field is updated unconditionally, before any decoder check.
            set
            {
                File.Behavior.PacketTimeout = value;
                // This is the only setter in this file that also requires the decoder to report
                // the capability: an IPowerManagement decoder with HasPowerLostDataTimeout false
                // keeps its own value while the file still changes.
                if (this.DecoderInternal is IPowerManagement _PowerManagement && _PowerManagement.HasPowerLostDataTimeout) _PowerManagement.PowerLostDataTimeout = value;
            }
        }

        /// <summary>
        /// ConfigurationVariable[] PowerLostDataTimeoutCv { get; }
        /// </summary>
        public ConfigurationVariable[] PowerLostDataTimeoutCv =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.PowerLostDataTimeoutCv
                :
                default;

        /// <summary>
        /// uint PowerLostDataTimeoutMaximum { get; }
        /// </summary>
        public uint PowerLostDataTimeoutMaximum =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.PowerLostDataTimeoutMaximum
                :
                255;

        /// <summary>
        /// double PowerLostDataTimeoutMultiplier { get; }
        /// </summary>
        public double PowerLostDataTimeoutMultiplier =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.PowerLostDataTimeoutMultiplier
                :
                0.5;


        /// <summary>
        /// bool HasPowerLostBatteryTimeout { get; }
        /// </summary>
        public bool HasPowerLostBatteryTimeout =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.HasPowerLostBatteryTimeout
                :
                false;


        /// <summary>
        /// byte PowerLostBatteryTimeout { get; set; }
        /// </summary>
        public byte PowerLostBatteryTimeout
        {
            // An unset battery timeout reads as 20.
            get =>
                File.Behavior.PowerLostBatteryTimeout.HasValue ?
                    File.Behavior.PowerLostBatteryTimeout.GetValueOrDefault()
                    :
                    Convert.ToByte(20);

            // The value is stored in the project file first, then passed on to the decoder.
            set
            {
                File.Behavior.PowerLostBatteryTimeout = value;
                // Forwarded to any IPowerManagement decoder without checking
                // HasPowerLostBatteryTimeout.
                if (this.DecoderInternal is IPowerManagement _Temp2) _Temp2.PowerLostBatteryTimeout = value;
            }
        }

        /// <summary>
        /// ConfigurationVariable[] PowerLostBatteryTimeoutCv { get; }
        /// </summary>
        public ConfigurationVariable[] PowerLostBatteryTimeoutCv =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.PowerLostBatteryTimeoutCv
                :
                default;

        /// <summary>
        /// uint PowerLostBatteryTimeoutMaximum { get; }
        /// </summary>
        public uint PowerLostBatteryTimeoutMaximum =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.PowerLostBatteryTimeoutMaximum
                :
                255;

        /// <summary>
        /// double PowerLostBatteryTimeoutBase { get; }
        /// </summary>
        public double PowerLostBatteryTimeoutBase =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.PowerLostBatteryTimeoutBase
                :
                default;

        /// <summary>
        /// double PowerLostBatteryTimeoutMultiplier { get; }
        /// </summary>
        public double PowerLostBatteryTimeoutMultiplier =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.PowerLostBatteryTimeoutMultiplier
                :
                0.5;


        /// <summary>
        /// bool HasPowerBatteryChargingOffset { get; }
        /// </summary>
        public bool HasPowerBatteryChargingOffset =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.HasPowerBatteryChargingOffset
                :
                false;


        /// <summary>
        /// byte PowerBatteryChargingOffset { get; set; }
        /// </summary>
        public byte PowerBatteryChargingOffset
        {
            // An unset charging offset reads as 3.
            get =>
                File.Behavior.PowerBatteryChargingOffset.HasValue ?
                    File.Behavior.PowerBatteryChargingOffset.GetValueOrDefault()
                    :
                    Convert.ToByte(3);

            // The write order is the same as for the other power values, so a project without a
            // decoder still records the offset.
            set
            {
                File.Behavior.PowerBatteryChargingOffset = value;
                // Only IPowerManagement decoders receive the offset; HasPowerBatteryChargingOffset
                // is not consulted here.
                if (this.DecoderInternal is IPowerManagement _Temp3) _Temp3.PowerBatteryChargingOffset = value;
            }
        }

        /// <summary>
        /// ConfigurationVariable[] PowerBatteryChargingOffsetCv { get; }
        /// </summary>
        public ConfigurationVariable[] PowerBatteryChargingOffsetCv =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.PowerBatteryChargingOffsetCv
                :
                default;

        /// <summary>
        /// uint PowerBatteryChargingOffsetMaximum { get; }
        /// </summary>
        public uint PowerBatteryChargingOffsetMaximum =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.PowerBatteryChargingOffsetMaximum
                :
                255;

        /// <summary>
        /// double PowerBatteryChargingOffsetMultiplier { get; }
        /// </summary>
        public double PowerBatteryChargingOffsetMultiplier =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.PowerBatteryChargingOffsetMultiplier
                :
                0.5;


        /// <summary>
        /// bool HasPowerBatteryChargingEnabled { get; }
        /// </summary>
        public bool HasPowerBatteryChargingEnabled =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.HasPowerBatteryChargingEnabled
                :
                false;


        /// <summary>
        /// bool IsPowerBatteryChargingEnabled { get; set; }
        /// </summary>
        public bool IsPowerBatteryChargingEnabled
        {
            // Battery charging reads as disabled when the file has no stored value.
            get =>
                File.Behavior.IsPowerBatteryChargingEnabled.HasValue ?
                    File.Behavior.IsPowerBatteryChargingEnabled.GetValueOrDefault()
                    :
                   false;

            // The file is written first, so the setting survives without a decoder.
            set
            {
                File.Behavior.IsPowerBatteryChargingEnabled = value;
                // Forwarded to the decoder whenever it implements IPowerManagement, regardless of
                // HasPowerBatteryChargingEnabled.
                if (this.DecoderInternal is IPowerManagement _Temp6) _Temp6.IsPowerBatteryChargingEnabled = value;
            }
        }

        /// <summary>
        /// ConfigurationVariable[] IsPowerBatteryChargingEnabledCv { get; }
        /// </summary>
        public ConfigurationVariable[] IsPowerBatteryChargingEnabledCv =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.IsPowerBatteryChargingEnabledCv
                :
                default;


        /// <summary>
        /// bool HasPowerBatteryFastChargingEnabled { get; }
        /// </summary>
        public bool HasPowerBatteryFastChargingEnabled =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.HasPowerBatteryFastChargingEnabled
                :
                false;


        /// <summary>
        /// bool IsPowerBatteryFastChargingEnabled { get; set; }
        /// </summary>
        public bool IsPowerBatteryFastChargingEnabled
        {
            // Fast charging also reads as false while unset.
            get =>
                File.Behavior.IsPowerBatteryFastChargingEnabled.HasValue ?
                    File.Behavior.IsPowerBatteryFastChargingEnabled.GetValueOrDefault()
                    :
                   false;

            // The project file is updated before the decoder, matching every other setter in this
            // file.
            set
            {
                File.Behavior.IsPowerBatteryFastChargingEnabled = value;
                // Decoders without IPowerManagement are skipped, and the value then exists only in
                // File.Behavior.
                if (this.DecoderInternal is IPowerManagement _Temp7) _Temp7.IsPowerBatteryFastChargingEnabled = value;
            }
        }

        /// <summary>
        /// ConfigurationVariable[] IsPowerBatteryFastChargingEnabledCv { get; }
        /// </summary>
        public ConfigurationVariable[] IsPowerBatteryFastChargingEnabledCv =>
            this.DecoderInternal is IPowerManagement _PowerManagement ?
                _PowerManagement.IsPowerBatteryFastChargingEnabledCv
                :
                default;

        #endregion Interface IPowerManagement


        #region Interface IIntellimatic


        /// <summary>
        /// bool HasIntellimatic { get; }
        /// </summary>
        public bool HasIntellimatic =>
            this.DecoderInternal is IIntellimatic _Intellimatic ?
                _Intellimatic.HasIntellimatic
                :
                false;


        /// <summary>
        /// bool IsIntellimaticEnabled { get; set; }
        /// </summary>
        public bool IsIntellimaticEnabled
        {
            // The value is backed by the file's IntellimaticEnabled field and reads as false when
            // that field is null.
            get =>
                File.Behavior.IntellimaticEnabled.HasValue ?
                    File.Behavior.IntellimaticEnabled.GetValueOrDefault()
                    :
                    false;

            // Stores the flag in the project file first, independent of decoder support.
            set
            {
                File.Behavior.IntellimaticEnabled = value;
                // Passed to the decoder only when it implements IIntellimatic; HasIntellimatic is
                // not checked before writing.
                if (this.DecoderInternal is IIntellimatic _Temp0) _Temp0.IsIntellimaticEnabled = value;
            }
        }

        /// <summary>
        /// ConfigurationVariable[] IsIntellimaticEnabledCv { get; }
        /// </summary>
        public ConfigurationVariable[] IsIntellimaticEnabledCv =>
            this.DecoderInternal is IIntellimatic _Intellimatic ?
                _Intellimatic.IsIntellimaticEnabledCv
                :
                default;

        /// <summary>
        /// IIntellimaticProgram[] GetIntellimaticPrograms();
        /// </summary>
        public IIntellimaticProgram[] GetIntellimaticPrograms()
        {
            // Each call builds new wrapper instances around the stored programs, so callers get a
            // fresh array in file order every time.
            List<ProjectFileIntellimaticProgram> _Temp0 = new List<ProjectFileIntellimaticProgram>();
            // A project that has never had a program added can have a null list, and the result is
            // then an empty array rather than null.
            if (File.Intellimatic != null)
            {
                foreach (BrilaTor.Files.LocomotiveProgrammingFile.IntellimaticProgram _Temp1 in File.Intellimatic)
                {
                    // Each wrapper is constructed around the file's own program object, and
                    // RemoveIntellimaticProgram later relies on that object to find the entry.
                    _Temp0.Add(new ProjectFileIntellimaticProgram(_Temp1));
                }
            }
            // The returned array is separate from File.Intellimatic, so adding to or removing from
            // the array does not change the project's list.
            return _Temp0.ToArray();
        }

        /// <summary>
        /// IIntellimaticProgram AddIntellimaticProgram();
        /// </summary>
        public IIntellimaticProgram AddIntellimaticProgram()
        {
            // Creates the file-level program first; the list is created lazily on the first add.
            BrilaTor.Files.LocomotiveProgrammingFile.IntellimaticProgram _Temp0 = new BrilaTor.Files.LocomotiveProgrammingFile.IntellimaticProgram();
            if (File.Intellimatic == null)
                File.Intellimatic = new List<BrilaTor.Files.LocomotiveProgrammingFile.IntellimaticProgram>();
            // The program is added before it is named, so Count already includes it: the first
            // program becomes "Programm 1" and the third "Programm 3". After removals, names can
            // repeat; for example, add three, remove the first, add one more, and Count is 3
            // again, giving a second "Programm 3".
            File.Intellimatic.Add(_Temp0);
            _Temp0.Name = $"Programm {File.Intellimatic.Count}";
            // The wrapper returned here holds the same program instance that was just added to
            // File.Intellimatic.
            return new ProjectFileIntellimaticProgram(_Temp0);
        }

        /// <summary>
        /// Removes the file-level program held by the given wrapper; the list is searched for that
        /// object.
        /// </summary>
        public void RemoveIntellimaticProgram(IIntellimaticProgram intellimaticProgram)
        {
            // Only ProjectFileIntellimaticProgram arguments are handled; null or any other
            // IIntellimaticProgram implementation makes the call do nothing, and List.Remove
            // simply returns false when the program is no longer in the list.
            if (intellimaticProgram is ProjectFileIntellimaticProgram program)
                File.Intellimatic.Remove(program.FileIntellimaticProgram);
        }
        #endregion Interface IIntellimatic


        #region Interface ITrainBusMapping

        /// <summary>
        /// Train-bus support is decided by the article information rather than the decoder, and it
        /// is false when no article information is available.
        /// </summary>
        public bool HasTrainBus => SolderaArticleInformation == null ? false : SolderaArticleInformation.HasTrainBusController;


        /// <summary>
        /// Reports true for every project, independent of the decoder or the article information.
        /// </summary>
        public bool HasTrainBusMappingAlternativeFunctionKeys => true;
        public IFunctionKey[] GetTrainBusMappingAlternativeFunctionKey1PossibleFunctionKeys()
        {
            return default;
        }
        #endregion Interface ITrainBusMapping

        #endregion Properties
    }
}
