/*
 * Exposes the smoke-unit and first-servo settings of a project, with each setting built from two
 * kinds of member. Capability, limit and configuration-variable members forward to DecoderInternal
 * when it implements ISmokeUnit or IServo1, and otherwise return fixed fallbacks. Value properties
 * read from File.Behavior and substitute a default while the stored value is unset. Their setters
 * write File.Behavior first and then copy the same value to the decoder only if it supports the
 * matching interface, so the project keeps the setting even when no suitable decoder is attached.
 * The two Servo1 value-source switches share the single string field Servo1ValueBy.
 */
namespace PriteDor.Models.Implementions
{
    using BrilaTor;
    using BrilaTor.Enums;
    using PriteDor.Interfaces;
    using PriteDor.Interfaces.Project;
    using PriteDor.Interfaces.Project.BrakeControl;
    using PriteDor.Interfaces.Project.Effects;
    using PriteDor.Interfaces.Project.MotorControlTheory;
    using PriteDor.Interfaces.Project.Protocol;
    using PriteDor.Interfaces.Project.Sound;
    using System;
    using System.ComponentModel;
    using System.IO;
    using Xamarin.Essentials;

    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder,
        IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent,
        IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings,
        IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic, IConnectors, IExtendedBlinkGenerators,
        IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade,
        IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit,
        IWatchdog, ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader,
        ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking,
        ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint, IConfigurationVariables, IPowerManagement,
        ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep,
        IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {
        #region IDecoder

        #region ISmokeUnit

        /// <summary>
        /// Falls back to 1 when DecoderInternal is null or is not an ISmokeUnit; the `is` pattern
        /// fails in both cases, so no null check is needed. The sibling Maximum members fall back
        /// to 255 in the same way.
        /// </summary>
        public double SmokeUnitWaitingTimeMultiplier => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitWaitingTimeMultiplier : 1;

        public uint SmokeUnitWaitingTimeMaximum => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitWaitingTimeMaximum : 255;

        /// <summary>
        /// The `&amp;&amp;` short-circuits, so the decoder's flag is read only after the type test
        /// succeeds; a missing or unsupporting decoder yields false.
        /// </summary>
        public bool HasSmokeUnitStartingTime => DecoderInternal is ISmokeUnit aSmokeUnit && aSmokeUnit.HasSmokeUnitStartingTime;

        public ushort SmokeUnitStartingTime
        {
            // An unset stored value reads as 30 without being written back; File.Behavior stays
            // null until the setter runs.
            get => File.Behavior.SmokeUnitStartingTime ?? 30;
            set
            {
                // The file is written before the decoder, so the project holds the value even when
                // no ISmokeUnit decoder exists and only the file is updated.
                File.Behavior.SmokeUnitStartingTime = value;
                if (DecoderInternal is ISmokeUnit aSmokeUnit)
                    aSmokeUnit.SmokeUnitStartingTime = value;
            }
        }

        /// <summary>
        /// Unsupported decoders give null here rather than an empty array, so callers must check
        /// for null; the possible-connector list below uses an empty array instead.
        /// </summary>
        public ConfigurationVariable[] SmokeUnitStartingTimeCv => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitStartingTimeCv : null;

        public double SmokeUnitStartingTimeMultiplier => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitStartingTimeMultiplier : 1;

        public uint SmokeUnitStartingTimeMaximum => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitStartingTimeMaximum : 255;

        public bool HasSmokeUnitLoadThreshold => DecoderInternal is ISmokeUnit aSmokeUnit && aSmokeUnit.HasSmokeUnitLoadThreshold;

        public byte SmokeUnitLoadThreshold
        {
            // The default is 5 while the stored threshold is unset.
            get => File.Behavior.SmokeUnitLoadThreshold ?? 5;
            set
            {
                File.Behavior.SmokeUnitLoadThreshold = value;
                if (DecoderInternal is ISmokeUnit aSmokeUnit)
                    aSmokeUnit.SmokeUnitLoadThreshold = value;
            }
        }

        public ConfigurationVariable[] SmokeUnitLoadThresholdCv => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitLoadThresholdCv : null;

        public uint SmokeUnitLoadThresholdMaximum => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitLoadThresholdMaximum : 255;

        public bool HasSmokeUnitPwmDrivingMode => DecoderInternal is ISmokeUnit aSmokeUnit && aSmokeUnit.HasSmokeUnitPwmDrivingMode;

        public byte SmokeUnitPwmDrivingMode
        {
            // The default is 16 while the stored driving mode is unset.
            get => File.Behavior.SmokeUnitPwmDrivingMode ?? 16;
            set
            {
                File.Behavior.SmokeUnitPwmDrivingMode = value;
                if (DecoderInternal is ISmokeUnit aSmokeUnit)
                    aSmokeUnit.SmokeUnitPwmDrivingMode = value;
            }
        }

        public ConfigurationVariable[] SmokeUnitPwmDrivingModeCv => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitPwmDrivingModeCv : null;

        public double SmokeUnitPwmDrivingModeMultiplier => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitPwmDrivingModeMultiplier : 1;

        public uint SmokeUnitPwmDrivingModeMaximum => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitPwmDrivingModeMaximum : 255;

        public bool HasSmokeUnitPwmIdleMode => DecoderInternal is ISmokeUnit aSmokeUnit && aSmokeUnit.HasSmokeUnitPwmIdleMode;

        public byte SmokeUnitPwmIdleMode
        {
            // The default is 2 while the stored idle mode is unset.
            get => File.Behavior.SmokeUnitPwmIdleMode ?? 2;
            set
            {
                File.Behavior.SmokeUnitPwmIdleMode = value;
                if (DecoderInternal is ISmokeUnit aSmokeUnit)
                    aSmokeUnit.SmokeUnitPwmIdleMode = value;
            }
        }

        public ConfigurationVariable[] SmokeUnitPwmIdleModeCv => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitPwmIdleModeCv : null;

        public double SmokeUnitPwmIdleModeMultiplier => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitPwmIdleModeMultiplier : 1;

        public uint SmokeUnitPwmIdleModeMaximum => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitPwmIdleModeMaximum : 255;

        public eConnectorName SmokeUnitConnector
        {
            // An unset connector reads as eConnectorPhysical.None.
            get => File.Behavior.SmokeUnitConnector ?? eConnectorPhysical.None;
            set
            {
                File.Behavior.SmokeUnitConnector = value;
                if (DecoderInternal is ISmokeUnit aSmokeUnit)
                    aSmokeUnit.SmokeUnitConnector = value;
            }
        }

        public ConfigurationVariable[] SmokeUnitConnectorCv => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitConnectorCv : null;

        /// <summary>
        /// Unsupported decoders yield a new empty array on every call, so callers can enumerate it
        /// without a null check.
        /// </summary>
        public eConnectorName[] SmokeUnitPossibleConnector => DecoderInternal is ISmokeUnit aSmokeUnit ? aSmokeUnit.SmokeUnitPossibleConnector : new eConnectorName[] { };

        #endregion

        #region IServo1

        /// <summary>
        /// False unless the decoder implements IServo1 and itself reports the servo as present.
        /// </summary>
        public bool HasServo1 => DecoderInternal is IServo1 aServo1 && aServo1.HasServo1;

        public byte Servo1PositionA
        {
            // Position A defaults to 20 and position B defaults to 200 while their stored values
            // are unset.
            get => File.Behavior.Servo1PositionA ?? 20;
            set
            {
                File.Behavior.Servo1PositionA = value;
                if (DecoderInternal is IServo1 aServo1)
                    aServo1.Servo1PositionA = value;
            }
        }

        public ConfigurationVariable[] Servo1PositionACv => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1PositionACv : null;

        public uint Servo1PositionAMaximum => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1PositionAMaximum : 255;

        public byte Servo1PositionB
        {
            get => File.Behavior.Servo1PositionB ?? 200;
            set
            {
                File.Behavior.Servo1PositionB = value;
                if (DecoderInternal is IServo1 aServo1)
                    aServo1.Servo1PositionB = value;
            }
        }

        public ConfigurationVariable[] Servo1PositionBCv => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1PositionBCv : null;

        public uint Servo1PositionBMaximum => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1PositionBMaximum : 255;

        public byte Servo1Speed
        {
            get => File.Behavior.Servo1Speed ?? 30;
            set
            {
                File.Behavior.Servo1Speed = value;
                if (DecoderInternal is IServo1 aServo1)
                    aServo1.Servo1Speed = value;
            }
        }

        public ConfigurationVariable[] Servo1SpeedCv => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1SpeedCv : null;

        /// <summary>
        /// The fallback here is .1, not the 1 that the smoke-unit multipliers use.
        /// </summary>
        public double Servo1SpeedMultiplier => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1SpeedMultiplier : .1;

        public uint Servo1SpeedMaximum => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1SpeedMaximum : 255;

        public bool HasServo1PositionsSwapped => DecoderInternal is IServo1 aServo1 && aServo1.HasServo1PositionsSwapped;

        public bool IsServo1PositionsSwapped
        {
            // Comparing the nullable value with true makes both unset and false read as false.
            get => File.Behavior.Servo1PositionsSwapped == true;
            set
            {
                File.Behavior.Servo1PositionsSwapped = value;
                if (DecoderInternal is IServo1 aServo1)
                    aServo1.IsServo1PositionsSwapped = value;
            }
        }

        public ConfigurationVariable[] IsServo1PositionsSwappedCv => DecoderInternal is IServo1 aServo1 ? aServo1.IsServo1PositionsSwappedCv : null;

        public bool HasServo1MappedToFunctionKey => DecoderInternal is IServo1 aServo1 && aServo1.HasServo1MappedToFunctionKey;

        public IFunctionKey Servo1MappedToFunctionKey
        {
            get
            {
                // Scans GetFunctionKeys linearly for the key whose Number equals the stored key
                // number, or 9 when none is stored. For example, with nothing stored it returns
                // the key numbered 9 if one exists. It returns null if no key matches.
                foreach (var aFunctionKey in GetFunctionKeys())
                    if (aFunctionKey.Number.Equals(File.Behavior.Servo1FunctionKey ?? 9))
                        return aFunctionKey;
                return null;
            }
            set
            {
                // A null value clears the stored number, so a later read looks for key 9 again.
                // The decoder still receives the null value unchanged.
                if (value is null)
                    File.Behavior.Servo1FunctionKey = null;
                else
                    File.Behavior.Servo1FunctionKey = value.Number;
                if (DecoderInternal is IServo1 aServo1)
                    aServo1.Servo1MappedToFunctionKey = value;
            }
        }

        public ConfigurationVariable[] Servo1MappedToFunctionKeyCv => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1MappedToFunctionKeyCv : null;

        public bool HasServo1MappedToConnector => DecoderInternal is IServo1 aServo1 && aServo1.HasServo1MappedToConnector;

        public eConnectorName Servo1MappedToConnector
        {
            // An unset mapped connector reads as eConnectorPhysical.None.
            get => File.Behavior.Servo1MappedConnector ?? eConnectorPhysical.None;
            set
            {
                File.Behavior.Servo1MappedConnector = value;
                if (DecoderInternal is IServo1 aServo1)
                    aServo1.Servo1MappedToConnector = value;
            }
        }

        public ConfigurationVariable[] Servo1MappedToConnectorCv => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1MappedToConnectorCv : null;

        public eConnectorName[] Servo1PossibleMappedToConnector => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1PossibleMappedToConnector : new eConnectorName[] { };

        public virtual bool HasServo1ValueByConnectorState => DecoderInternal is IServo1 aServo1 && aServo1.HasServo1ValueByConnectorState;
        /// <summary>
        /// This switch and the consumption switch below both read Servo1ValueBy, so at most one of
        /// them reads true at a time.
        /// </summary>
        public virtual bool IsServo1ValueByConnectorStateEnabled
        {
            // Equals is called on the literal, so an unset Servo1ValueBy reads as false.
            get => "connector".Equals(File.Behavior.Servo1ValueBy);
            set
            {
                // Only true writes the shared string. Passing false leaves Servo1ValueBy and the
                // decoder untouched, so the mode stays selected until another mode overwrites the
                // string.
                if (value is true)
                {
                    File.Behavior.Servo1ValueBy = "connector";
                    if (DecoderInternal is IServo1 aServo1)
                        aServo1.IsServo1ValueByConnectorStateEnabled = true;
                }
                // Raised for true and false alike, but only for this property. When setting true
                // replaces "consumption", no notification is raised for
                // IsServo1ValueByRailComConsumptionEnabled.
                OnPropertyChanged(nameof(IsServo1ValueByConnectorStateEnabled));
            }
        }

        public virtual ConfigurationVariable[] IsServo1ValueByConnectorStateEnabledCv => DecoderInternal is IServo1 aServo1 ? aServo1.IsServo1ValueByConnectorStateEnabledCv : null;

        public virtual bool HasServo1ValueByRailComConsumption => DecoderInternal is IServo1 aServo1 && aServo1.HasServo1ValueByRailComConsumption;
        public virtual bool IsServo1ValueByRailComConsumptionEnabled
        {
            // Reads true only when the shared string is exactly "consumption"; selecting the
            // connector mode overwrites it and turns this off.
            get => "consumption".Equals(File.Behavior.Servo1ValueBy);
            set
            {
                if (value is true)
                {
                    // Setting this replaces any "connector" value, which makes
                    // IsServo1ValueByConnectorStateEnabled read false.
                    File.Behavior.Servo1ValueBy = "consumption";
                    if (DecoderInternal is IServo1 aServo1)
                        aServo1.IsServo1ValueByRailComConsumptionEnabled = true;
                }
                OnPropertyChanged(nameof(IsServo1ValueByRailComConsumptionEnabled));
            }
        }

        public virtual ConfigurationVariable[] IsServo1ValueByRailComConsumptionEnabledCv => DecoderInternal is IServo1 aServo1 ? aServo1.IsServo1ValueByRailComConsumptionEnabledCv : null;

        public virtual eConnectorLogical Servo1ValueByRailComConsumption
        {
            // Casts the stored value straight back to eConnectorLogical with no default, unlike
            // the other getters in this file.
            get => (eConnectorLogical)File.Behavior.Servo1ValueByConsumption;
            set
            {
                // Stored as eConnectorName; the decoder gets the eConnectorLogical
                // value unchanged.
                File.Behavior.Servo1ValueByConsumption = value;
                if (DecoderInternal is IServo1 aServo1)
                    aServo1.Servo1ValueByRailComConsumption = value;
                // Raised after every assignment, even if the value did not change and even without
                // an IServo1 decoder.
                OnPropertyChanged(nameof(Servo1ValueByRailComConsumption));
            }
        }

        /// <summary>
        /// Unsupported decoders give null here, not the empty array that the connector lists
        /// return.
        /// </summary>
        public virtual eConnectorLogical[] Servo1PossibleRailComConsumption => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1PossibleRailComConsumption : null;

        public virtual ConfigurationVariable[] Servo1ValueByRailComConsumptionCv => DecoderInternal is IServo1 aServo1 ? aServo1.Servo1ValueByRailComConsumptionCv : null;

        /// <summary>
        /// Like the other Has flags, this is false without an IServo1 decoder and otherwise mirrors
        /// the decoder's own flag.
        /// </summary>
        public virtual bool HasServo1ValueByDccAnalogChannel => DecoderInternal is IServo1 aServo1 && aServo1.HasServo1ValueByDccAnalogChannel;

        #endregion
        #endregion
    }
}
