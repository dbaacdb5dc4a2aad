/*
 * Maps the decoder's ABC, HLU and DC brake options onto configuration variables from
 * Decoder.GetConfigurationVariable and exposes them as typed properties. Most options follow one
 * pattern: a lazily cached configuration variable, a property whose getter reads Value and falls
 * back to DefaultValue when Value is null, a Cv member that wraps the variable in a fresh array,
 * and a FactoryReset method. Several options are single bits that share the same leading
 * arguments, so they live in one configuration variable. A few properties combine or decode two
 * bits. Others are gated on FirmwareVersionXP5_1 or fixed to constant results.
 */
using BrilaTor.Enums;
using BrilaTor.Exceptions;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.ComponentModel;
using System.Text;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom,
        IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio,
        ISusi, IExtendedBlinkGenerators, ISoundDucking, ISoundNoiseGate, IFirmware, IReset, IDC,
        IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2,
        IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade,
        IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2,
        IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog,
        IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl,
        IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing,
        IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        #region ABC Sensor settings

        #region Is ABC Right Track Positiv
        /// <summary>
        /// The variable is created on first access and kept in the backing field, so later reads
        /// return the same object. Arguments 0, 0, 27 with Bit0 are shared with the HLU and DC
        /// brake flags further down, which use Bit2, Bit4 and Bit5 of the same 27.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsAbcRightTrackPositivConfigurationVariable => isAbcRightTrackPositivConfigurationVariable ?? (isAbcRightTrackPositivConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 27, eConfigurationVariableType.Bit0, "Use Abc Right Track Positiv"));
        public bool IsAbcRightTrackPositiv
        {
            // Only a stored 1 reads as true. Any other value, including a missing Value whose
            // DefaultValue is 0, reads as false.
            get => (IsAbcRightTrackPositivConfigurationVariable.Value ?? IsAbcRightTrackPositivConfigurationVariable.DefaultValue) == 1;
            set
            {
                // The bit is written before the check below, so IsAbcRightTrackPositiv already
                // returns the new value when it is combined with IsAbcLeftTrackPositiv.
                IsAbcRightTrackPositivConfigurationVariable.Value = (byte)(value ? 1 : 0);
                // When both track sides are marked positive, the brake-control-in-direction flag
                // is turned off. With this class's version of that property, the assignment only
                // raises its change notification.
                if (IsAbcLeftTrackPositiv && IsAbcRightTrackPositiv)
                {
                    IsAbcBrakeControlInDirectionEnabled = false;
                }

                // The notification raised here is for HasAbcBrakeControlInDirection, not for
                // IsAbcRightTrackPositiv itself.
                OnPropertyChanged(nameof(HasAbcBrakeControlInDirection));
            }
        }
        /// <summary>
        /// A new array and a new wrapper are built on every read, so callers should not expect the
        /// same array instance twice.
        /// </summary>
        public ConfigurationVariable[] IsAbcRightTrackPositivCv => new ConfigurationVariable[] { new ConfigurationVariable(IsAbcRightTrackPositivConfigurationVariable, true) };

        /// <summary>
        /// Writes DefaultValue straight into the variable without going through the property
        /// setter, so no change notification is raised. The both-sides-positive rule is still
        /// applied afterwards.
        /// </summary>
        public virtual void IsAbcRightTrackPositivFactoryReset()
        {
            IsAbcRightTrackPositivConfigurationVariable.Value = IsAbcRightTrackPositivConfigurationVariable.DefaultValue;
            if (IsAbcLeftTrackPositiv && IsAbcRightTrackPositiv)
            {
                IsAbcBrakeControlInDirectionEnabled = false;
            }
        }
        #endregion
        #region Is ABC Brake Control In Direction Enabled Control
        /// <summary>
        /// Constant false here, so the in-direction ABC brake control is reported as not available
        /// regardless of any configuration value.
        /// </summary>
        public bool HasAbcBrakeControlInDirection => false;

        /// <summary>
        /// Reads always return false and the setter discards its value. Assigning only raises
        /// PropertyChanged, which is what the track-polarity code above relies on.
        /// </summary>
        public bool IsAbcBrakeControlInDirectionEnabled
        {
            get { return false; }
            set
            {
                OnPropertyChanged(nameof(IsAbcBrakeControlInDirectionEnabled));
            }
        }
        public ConfigurationVariable[] IsAbcBrakeControlInDirectionEnabledCv { get; }
        public void AbcBrakeControlInDirectionFactoryReset()
        {
        }
        #endregion
        #region Abc Brake Voltage Difference Control
        /// <summary>
        /// Byte8 marks this as a whole byte at 0, 0, 48, unlike the bit flags. The trailing 8 is
        /// passed through to GetConfigurationVariable as given.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable AbcBrakeVoltageDifferenceConfigurationVariable => abcBrakeVoltageDifferenceConfigurationVariable ?? (abcBrakeVoltageDifferenceConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 48, eConfigurationVariableType.Byte8, "Abc Brake", "Voltage Difference", 8));
        public byte AbcBrakeVoltageDifference
        {
            get => AbcBrakeVoltageDifferenceConfigurationVariable.Value ?? AbcBrakeVoltageDifferenceConfigurationVariable.DefaultValue;
            // The setter stores any byte as given and raises no notification.
            // AbcBrakeVoltageDifferenceMaximum is only exposed and is not enforced here.
            set => AbcBrakeVoltageDifferenceConfigurationVariable.Value = value;
        }
        public ConfigurationVariable[] AbcBrakeVoltageDifferenceCv => new ConfigurationVariable[] { new ConfigurationVariable(AbcBrakeVoltageDifferenceConfigurationVariable, true) };

        /// <summary>
        /// These three constants are published with the raw byte for consumers. This file does not
        /// combine them with AbcBrakeVoltageDifference anywhere.
        /// </summary>
        public uint AbcBrakeVoltageDifferenceMaximum => 64;
        public double AbcBrakeVoltageDifferenceBaseVoltage => 1.6;
        public double AbcBrakeVoltageDifferenceMultiplier => 0.1;
        public virtual void AbcBrakeVoltageDifferenceFactoryReset()
        {
            AbcBrakeVoltageDifferenceConfigurationVariable.Value = AbcBrakeVoltageDifferenceConfigurationVariable.DefaultValue;
        }
        #endregion
        #region Abv connector selection
        /// <summary>
        /// The two connector bits are Bit4 and Bit5 of the same 0, 0, 49 variable. Together they
        /// encode one of three connector choices through AbcUseAbv.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable AbcUseAbv1ConfigurationVariable => abcUseAbv1ConfigurationVariable ?? (abcUseAbv1ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit4, "Abc Brake", "Use ABV 1"));
        public BrilaTor.Models.Decoders.ConfigurationVariable AbcUseAbv2ConfigurationVariable => abcUseAbv2ConfigurationVariable ?? (abcUseAbv2ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit5, "Abc Brake", "Use ABV 1"));
        public virtual eConnectorLogical AbcUseAbv
        {
            get
            {
                // Bit4 is checked first, so if both bits are 1 the result is ABV2. With both bits
                // 0 the result is ABV1. Only Bit5 alone yields ABV3.
                if ((AbcUseAbv1ConfigurationVariable.Value ?? AbcUseAbv1ConfigurationVariable.DefaultValue) == 1)
                {
                    return eConnectorLogical.ABV2;
                }
                else if ((AbcUseAbv2ConfigurationVariable.Value ?? AbcUseAbv2ConfigurationVariable.DefaultValue) == 1)
                {
                    return eConnectorLogical.ABV3;
                }
                else
                {
                    return eConnectorLogical.ABV1;
                }
            }
            set
            {
                // Each branch writes both bits so that no stale bit from an earlier choice
                // survives. Any value other than ABV2 or ABV3 falls into the last branch and
                // clears both, which reads back as ABV1.
                if (value.Equals(eConnectorLogical.ABV2))
                {
                    AbcUseAbv1ConfigurationVariable.Value = 1;
                    AbcUseAbv2ConfigurationVariable.Value = 0;
                }
                else if (value.Equals(eConnectorLogical.ABV3))
                {
                    AbcUseAbv1ConfigurationVariable.Value = 0;
                    AbcUseAbv2ConfigurationVariable.Value = 1;
                }
                else
                {
                    AbcUseAbv1ConfigurationVariable.Value = 0;
                    AbcUseAbv2ConfigurationVariable.Value = 0;
                }

                OnPropertyChanged(nameof(AbcUseAbv));
            }
        }
        /// <summary>
        /// Both connector bits are returned together, since one logical setting spans two
        /// variables.
        /// </summary>
        public virtual ConfigurationVariable[] AbcUseAbvCv =>
            new ConfigurationVariable[] { new ConfigurationVariable(AbcUseAbv1ConfigurationVariable, true),
                new ConfigurationVariable(AbcUseAbv2ConfigurationVariable, true) };

        public virtual void AbcUseAbvFactoryReset()
        {
            // Resets through the setter rather than DefaultValue, so both bits end up 0 and a
            // change notification is raised.
            AbcUseAbv = eConnectorLogical.ABV1;
        }
        #endregion
        #region Is ABC Shuttle Train Control Enabled
        /// <summary>
        /// Bits of the 0, 0, 49 variable in this file are Bit0 and Bit1 for the slow-speed sides,
        /// Bit2 for slow in the stop track, Bit3 here, Bit4 and Bit5 for the connector, and Bit6
        /// and Bit7 for the direction-of-travel flags.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsAbcShuttleTrainControlEnabledConfigurationVariable => isAbcShuttleTrainControlEnabledConfigurationVariable ?? (isAbcShuttleTrainControlEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit3, "Abc Brake", "ABC Pendelbetrieb"));
        public virtual bool IsAbcShuttleTrainControlEnabled
        {
            get => (IsAbcShuttleTrainControlEnabledConfigurationVariable.Value ?? IsAbcShuttleTrainControlEnabledConfigurationVariable.DefaultValue) == 1;
            set
            {
                IsAbcShuttleTrainControlEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsAbcShuttleTrainControlEnabled));
            }
        }

        public virtual ConfigurationVariable[] IsAbcShuttleTrainControlEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsAbcShuttleTrainControlEnabledConfigurationVariable, true) };

        public virtual void IsAbcShuttleTrainControlEnabledFactoryReset()
        {
            // Goes through the setter, so the bit becomes 0 whatever DefaultValue holds, and
            // listeners are notified.
            IsAbcShuttleTrainControlEnabled = false;
        }
        #endregion
        #region Is ABC Drive Slow Step At Stop Track
        public BrilaTor.Models.Decoders.ConfigurationVariable IsAbcDriveSlowAtStopTrackConfigurationVariable => isAbcDriveSlowAtStopTrackConfigurationVariable ?? (isAbcDriveSlowAtStopTrackConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit2, "Abc Brake", "Langsam im Stoppbereich"));
        public virtual bool IsAbcDriveSlowAtStopTrack
        {
            get => (IsAbcDriveSlowAtStopTrackConfigurationVariable.Value ?? IsAbcDriveSlowAtStopTrackConfigurationVariable.DefaultValue) == 1; set
            {
                IsAbcDriveSlowAtStopTrackConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsAbcDriveSlowAtStopTrack));
            }
        }
        /// <summary>
        /// This reset always writes false through the setter and ignores the configuration
        /// variable's DefaultValue.
        /// </summary>
        public virtual ConfigurationVariable[] IsAbcDriveSlowAtStopTrackCv => new ConfigurationVariable[] { new ConfigurationVariable(IsAbcDriveSlowAtStopTrackConfigurationVariable, true) }; public virtual void IsAbcDriveSlowStStopTrackFactoryReset()
        {
            IsAbcDriveSlowAtStopTrack = false;
        }
        #endregion
        #region Is ABC Slow Speed Left Track Positiv
        public BrilaTor.Models.Decoders.ConfigurationVariable IsAbcSlowSpeedLeftTrackPositivConfigurationVariable => isAbcSlowSpeedLeftTrackPositivConfigurationVariable ?? (isAbcSlowSpeedLeftTrackPositivConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit1, "Abc Brake", "Langsam links pos."));
        public virtual bool IsAbcSlowSpeedLeftTrackPositiv
        {
            get => (IsAbcSlowSpeedLeftTrackPositivConfigurationVariable.Value ?? IsAbcSlowSpeedLeftTrackPositivConfigurationVariable.DefaultValue) == 1; set
            {
                IsAbcSlowSpeedLeftTrackPositivConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsAbcSlowSpeedLeftTrackPositiv));
            }
        }
        public virtual ConfigurationVariable[] IsAbcSlowSpeedLeftTrackPositivCv => new ConfigurationVariable[] { new ConfigurationVariable(IsAbcSlowSpeedLeftTrackPositivConfigurationVariable, true) }; public virtual void IsAbcSlowSpeedLeftTrackPositivFactoryReset()
        {
            // As with the other slow-speed reset, false is written through the setter, which also
            // raises the property change.
            IsAbcSlowSpeedLeftTrackPositiv = false;
        }
        #endregion
        #region Is ABC Slow Speed Right Track Positiv
        public BrilaTor.Models.Decoders.ConfigurationVariable IsAbcSlowSpeedRightTrackPositivConfigurationVariable => isAbcSlowSpeedRightTrackPositivConfigurationVariable ?? (isAbcSlowSpeedRightTrackPositivConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit0, "Abc Brake", "Langsam rechts pos."));
        public virtual bool IsAbcSlowSpeedRightTrackPositiv
        {
            get => (IsAbcSlowSpeedRightTrackPositivConfigurationVariable.Value ?? IsAbcSlowSpeedRightTrackPositivConfigurationVariable.DefaultValue) == 1; set
            {
                IsAbcSlowSpeedRightTrackPositivConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsAbcSlowSpeedRightTrackPositiv));
            }
        }
        public virtual ConfigurationVariable[] IsAbcSlowSpeedRightTrackPositivCv => new ConfigurationVariable[] { new ConfigurationVariable(IsAbcSlowSpeedRightTrackPositivConfigurationVariable, true) }; public virtual void IsAbcSlowSpeedRightTrackPositivFactoryReset()
        {
            IsAbcSlowSpeedRightTrackPositiv = false;
        }
        #endregion
        #region ABC Brake Speed
        /// <summary>
        /// Byte8 at 0, 0, 50. The trailing 30 is passed to GetConfigurationVariable as given.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable AbcBrakeSpeedConfigurationVariable => abcBrakeSpeedConfigurationVariable ?? (abcBrakeSpeedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 50, eConfigurationVariableType.Byte8, "Abc Brake", "Speed", 30));
        public byte AbcBrakeSpeed
        {
            get => AbcBrakeSpeedConfigurationVariable.Value ?? AbcBrakeSpeedConfigurationVariable.DefaultValue;
            // The raw byte is stored unchanged. Unlike AbcBrakeVoltageDifference, this setter
            // raises a change notification.
            set
            {
                AbcBrakeSpeedConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(AbcBrakeSpeed));
            }
        }
        public ConfigurationVariable[] AbcBrakeSpeedCv => new ConfigurationVariable[] { new ConfigurationVariable(AbcBrakeSpeedConfigurationVariable, true) };

        public uint AbcBrakeSpeedMaximum => 255;
        /// <summary>
        /// Scales the raw byte. For example, 255 × 0.39215686 ≈ 100.0 and 30 × 0.39215686 ≈ 11.76.
        /// The scaling is exposed here but not applied by this file.
        /// </summary>
        public double AbcBrakeSpeedMultiplier => 0.39215686;
        public virtual void AbcBrakeSpeedFactoryReset()
        {
            AbcBrakeSpeedConfigurationVariable.Value = AbcBrakeSpeedConfigurationVariable.DefaultValue;
        }
        #endregion
        #region ABC Wait time on direction change
        /// <summary>
        /// Byte8 at 0, 0, 51, stored and returned as a raw byte with no scaling constant of its
        /// own.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable AbcWaitTimeOnDirectionChangeConfigurationVariable => abcWaitTimeOnDirectionChangeConfigurationVariable ?? (abcWaitTimeOnDirectionChangeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 51, eConfigurationVariableType.Byte8, "Abc Brake", "Stopp-Zeit bei Richtungswechsel", 30));
        public virtual byte AbcWaitTimeOnDirectionChange
        {
            get => AbcWaitTimeOnDirectionChangeConfigurationVariable.Value ?? AbcWaitTimeOnDirectionChangeConfigurationVariable.DefaultValue;
            set
            {
                AbcWaitTimeOnDirectionChangeConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(AbcWaitTimeOnDirectionChange));
            }
        }
        public virtual ConfigurationVariable[] AbcWaitTimeOnDirectionChangeCv => new ConfigurationVariable[] { new ConfigurationVariable(AbcWaitTimeOnDirectionChangeConfigurationVariable, true) };
        /// <summary>
        /// Restores DefaultValue directly, so unlike the setter no change notification is raised.
        /// </summary>
        public virtual void AbcWaitTimeOnDirectionChangeFactoryReset()
        {
            AbcWaitTimeOnDirectionChangeConfigurationVariable.Value = AbcWaitTimeOnDirectionChangeConfigurationVariable.DefaultValue;
        }
        #endregion
        #region Is Abc disabled in direction of travel
        /// <summary>
        /// Uses System.Version ordering. For example, firmware 1.6.5 gives false, while 1.6.6 and
        /// 1.7.0 give true. The value is computed on each read from the current firmware version.
        /// </summary>
        public bool HasAbcDisabledInDirectionOfTravel => FirmwareVersionXP5_1 >= new Version(1, 6, 6);

        public BrilaTor.Models.Decoders.ConfigurationVariable IsAbcDisabledInDirectionOfTravelConfigurationVariable => isAbcDisabledInDirectionOfTravelConfigurationVariable ?? (isAbcDisabledInDirectionOfTravelConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit6, "Abc Brake", "Disabled In Direction Of Travel"));
        public bool IsAbcDisabledInDirectionOfTravel
        {
            // Uses > 0 rather than == 1, so any nonzero stored value reads as enabled.
            get => (IsAbcDisabledInDirectionOfTravelConfigurationVariable.Value ?? IsAbcDisabledInDirectionOfTravelConfigurationVariable.DefaultValue) > 0; set
            {
                IsAbcDisabledInDirectionOfTravelConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsAbcDisabledInDirectionOfTravel));
            }
        }
        /// <summary>
        /// Restores DefaultValue without going through the setter, so no notification is raised.
        /// </summary>
        public ConfigurationVariable[] IsAbcDisabledInDirectionOfTravelCv => new ConfigurationVariable[] { new ConfigurationVariable(IsAbcDisabledInDirectionOfTravelConfigurationVariable, true) }; public void IsAbcDisabledInDirectionOfTravelFactoryReset()
        {
            IsAbcDisabledInDirectionOfTravelConfigurationVariable.Value = IsAbcDisabledInDirectionOfTravelConfigurationVariable.DefaultValue;
        }
        #endregion
        #region Is Abc disabled against direction of travel
        /// <summary>
        /// Same firmware threshold as the in-direction flag, so both direction-of-travel options
        /// become available together.
        /// </summary>
        public bool HasAbcDisabledAgainstDirectionOfTravel => FirmwareVersionXP5_1 >= new Version(1, 6, 6);

        /// <summary>
        /// Bit7 of the 0, 0, 49 variable. Unlike its Bit6 neighbour, it passes a trailing 1 to
        /// GetConfigurationVariable.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsAbcDisabledAgainstDirectionOfTravelConfigurationVariable => isAbcDisabledAgainstDirectionOfTravelConfigurationVariable ?? (isAbcDisabledAgainstDirectionOfTravelConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Bit7, "Abc Brake", "Disabled Against Direction Of Travel", 1));
        public bool IsAbcDisabledAgainstDirectionOfTravel
        {
            get => (IsAbcDisabledAgainstDirectionOfTravelConfigurationVariable.Value ?? IsAbcDisabledAgainstDirectionOfTravelConfigurationVariable.DefaultValue) > 0; set
            {
                IsAbcDisabledAgainstDirectionOfTravelConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsAbcDisabledAgainstDirectionOfTravel));
            }
        }
        public ConfigurationVariable[] IsAbcDisabledAgainstDirectionOfTravelCv => new ConfigurationVariable[] { new ConfigurationVariable(IsAbcDisabledAgainstDirectionOfTravelConfigurationVariable, true) }; public void IsAbcDisabledAgainstDirectionOfTravelFactoryReset()
        {
            IsAbcDisabledAgainstDirectionOfTravelConfigurationVariable.Value = IsAbcDisabledAgainstDirectionOfTravelConfigurationVariable.DefaultValue;
        }
        #endregion
        #region Is Hlu enabled
        /// <summary>
        /// Constant false, but the HLU flag below can still be read and written through
        /// IsHluBrakeEnabled.
        /// </summary>
        public bool HasHluBrake => false;

        /// <summary>
        /// Bit2 of the same 0, 0, 27 variable used by the right-track polarity and the two DC brake
        /// flags.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsHluBrakeEnabledConfigurationVariable => isHluBrakeEnabledConfigurationVariable ?? (isHluBrakeEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 27, eConfigurationVariableType.Bit2, "Use HLU Brake"));
        public bool IsHluBrakeEnabled
        {
            get => (IsHluBrakeEnabledConfigurationVariable.Value ?? IsHluBrakeEnabledConfigurationVariable.DefaultValue) > 0; set
            {
                IsHluBrakeEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsHluBrakeEnabled));
            }
        }
        public ConfigurationVariable[] IsHluBrakeEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsHluBrakeEnabledConfigurationVariable, true) }; public void IsHluBrakeEnabledFactoryReset()
        {
            // Resets through the setter by turning DefaultValue into a bool. Any nonzero default
            // is written back as 1, and a change notification is raised.
            IsHluBrakeEnabled = IsHluBrakeEnabledConfigurationVariable.DefaultValue > 0;
        }
        #endregion
        #region Dc Brake
        /// <summary>
        /// A combined view over two independent bits. It reads true if either direction is enabled.
        /// For example, in-direction true and contrariwise false gives true.
        /// </summary>
        public bool IsDcBrakeEnabled
        {
            get
            {
                return IsDcBrakeInDirection || IsDcBrakeContrariwiseDirection;
            }

            // Writes the same value to both direction bits, so setting false clears both even if
            // only one was on before.
            set
            {
                IsDcBrakeInDirection = value;
                IsDcBrakeContrariwiseDirection = value;
                // The two direction setters raise no notifications, so this is the only change
                // event produced by a write here.
                OnPropertyChanged(nameof(IsDcBrakeEnabled));
            }
        }

        /// <summary>
        /// Lists the contrariwise bit first and the in-direction bit second, since the combined
        /// setting spans both variables.
        /// </summary>
        public ConfigurationVariable[] IsDcBrakeEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsDcBrakeContrariwiseDirectionConfigurationVariable, true), new ConfigurationVariable(IsDcBrakeInDirectionConfigurationVariable, true) };

        /// <summary>
        /// Writes false to both bits through their setters rather than restoring DefaultValue, then
        /// raises the combined notification.
        /// </summary>
        public virtual void IsDcBrakeEnabledFactoryReset()
        {
            IsDcBrakeInDirection = false;
            IsDcBrakeContrariwiseDirection = false;
            OnPropertyChanged(nameof(IsDcBrakeEnabled));
        }
        #region Is Dc Brake In Direction
        /// <summary>
        /// Bit5 of the 0, 0, 27 variable. Its counterpart for the contrariwise direction is Bit4 of
        /// the same variable.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsDcBrakeInDirectionConfigurationVariable => isDcBrakeInDirectionConfigurationVariable ?? (isDcBrakeInDirectionConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 27, eConfigurationVariableType.Bit5, "Use DC Brake in Direction"));
        public bool IsDcBrakeInDirection
        {
            get => (IsDcBrakeInDirectionConfigurationVariable.Value ?? IsDcBrakeInDirectionConfigurationVariable.DefaultValue) == 1;
            // Raises no change notification on its own. Listeners only hear about changes made
            // through IsDcBrakeEnabled.
            set => IsDcBrakeInDirectionConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }
        public ConfigurationVariable[] IsDcBrakeInDirectionCv => new ConfigurationVariable[] { new ConfigurationVariable(IsDcBrakeInDirectionConfigurationVariable, true) }; public virtual void IsDcBrakeInDirectionFactoryReset()
        {
            IsDcBrakeInDirectionConfigurationVariable.Value = IsDcBrakeInDirectionConfigurationVariable.DefaultValue;
        }
        #endregion
        #region Is Dc Brake in ContrariwiseDirection
        /// <summary>
        /// Bit4 of the 0, 0, 27 variable, the contrariwise counterpart to the Bit5 in-direction
        /// flag above.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsDcBrakeContrariwiseDirectionConfigurationVariable => isDcBrakeContrariwiseDirectionConfigurationVariable ?? (isDcBrakeContrariwiseDirectionConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 27, eConfigurationVariableType.Bit4, "Use DC Brake in Contrariwise Direction"));
        public bool IsDcBrakeContrariwiseDirection
        {
            get => (IsDcBrakeContrariwiseDirectionConfigurationVariable.Value ?? IsDcBrakeContrariwiseDirectionConfigurationVariable.DefaultValue) == 1;
            set => IsDcBrakeContrariwiseDirectionConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }
        /// <summary>
        /// Unlike IsDcBrakeEnabledFactoryReset, this reset restores DefaultValue for this bit alone
        /// and raises no notification.
        /// </summary>
        public ConfigurationVariable[] IsDcBrakeContrariwiseDirectionCv => new ConfigurationVariable[] { new ConfigurationVariable(IsDcBrakeContrariwiseDirectionConfigurationVariable, true) }; public virtual void IsDcBrakeContrariwiseDirectionFactoryReset()
        {
            IsDcBrakeContrariwiseDirectionConfigurationVariable.Value = IsDcBrakeContrariwiseDirectionConfigurationVariable.DefaultValue;
        }
        #endregion
        #endregion
        #endregion
    }
}
