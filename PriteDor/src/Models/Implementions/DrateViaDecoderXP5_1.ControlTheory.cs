/*
 * Exposes the decoder's motor-control tuning settings as bindable properties, each backed by a
 * ConfigurationVariable that is created lazily. For each setting, a ...ConfigurationVariable
 * accessor builds its variable on first use and caches it in a field. The typed property reads
 * Value, falling back to DefaultValue, and writes back to that same object while raising
 * PropertyChanged. A ...Cv accessor wraps the variable in a new one-element array, and a
 * ...FactoryReset method pushes the default back through the setter. Has... members gate settings
 * on the command station being a VirtualCommandStation or on the firmware version passing a
 * threshold.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;

#nullable enable

namespace PriteDor.Models.Implementions
{
	public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, INotifyPropertyChanged, IExtendedBlinkGenerators, ISoundDucking, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU,
		IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, IShuntingTango, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IWatchdog, IPowerManagement, IAutoOff, ISounds, ISoundVolumeControl, ILoadControl,
		IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
	{

		/// <summary>
		/// A new one-element array is built on every read, pairing the variable with true through
		/// the ConfigurationVariable constructor; every ...Cv accessor in this file follows the
		/// same pattern.
		/// </summary>
		public ConfigurationVariable[] IsControlTheoryKPeriodCv { get { return new ConfigurationVariable[] { new ConfigurationVariable(IsControlTheoryKPeriodConfigurationVariable, true) }; } }

		/// <summary>
		/// The reset goes through the property setter rather than the variable, so PropertyChanged
		/// fires; a default of 1 yields true and any other default yields false.
		/// </summary>
		public void IsControlTheoryKPeriodFactoryReset()
		{
			this.IsControlTheoryKPeriod = IsControlTheoryKPeriodConfigurationVariable.DefaultValue == 1;
		}

		/// <summary>
		/// Created on first access and cached in its field, so later reads return the same object
		/// and edits to its Value persist. Several flags in this file pass the same number 62 and
		/// are told apart only by their Bit type, Bit3 here.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable IsControlTheoryIsMinMaxAdaptivEnabledConfigurationVariable
		{ get { if (isControlTheoryIsMinMaxAdaptivEnabledConfigurationVariable == null) { isControlTheoryIsMinMaxAdaptivEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 62, eConfigurationVariableType.Bit3, "Reglerkonfiguration", "Min/Max Adaptiv"); }; return isControlTheoryIsMinMaxAdaptivEnabledConfigurationVariable; } }

		public bool IsControlTheoryIsMinMaxAdaptivEnabled
		{
			// When Value is null the DefaultValue decides; only exactly 1 reads as true, so a
			// stored 2 would read as false.
			get => (IsControlTheoryIsMinMaxAdaptivEnabledConfigurationVariable.Value ?? IsControlTheoryIsMinMaxAdaptivEnabledConfigurationVariable.DefaultValue) == 1;
			set
			{
				// Writes only 0 or 1, which matches the getter's test against 1.
				IsControlTheoryIsMinMaxAdaptivEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
				// The notification is raised after the write, so a listener that re-reads the
				// property sees the new value.
				this.OnPropertyChanged("IsControlTheoryIsMinMaxAdaptivEnabled");
			}
		}

		public ConfigurationVariable[] IsControlTheoryIsMinMaxAdaptivEnabledCv
		{
			// Each read yields a fresh array, so holding on to an old one does not track later
			// changes to the accessor.
			get { return new ConfigurationVariable[] { new ConfigurationVariable(IsControlTheoryIsMinMaxAdaptivEnabledConfigurationVariable, true) }; }
		}

		public void IsControlTheoryIsMinMaxAdaptivEnabledFactoryReset()
		{
			// Same reset path as the other flags: a default of 1 sets true, anything else sets
			// false, and the setter raises the change notification.
			this.IsControlTheoryIsMinMaxAdaptivEnabled = IsControlTheoryIsMinMaxAdaptivEnabledConfigurationVariable.DefaultValue == 1;
		}

		/// <summary>
		/// Byte-wide setting; the trailing 12 is the default handed to GetConfigurationVariable. It
		/// uses the same create-once-and-cache pattern as the flags above.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryMeasurementOffsetMotorBEMFConfigurationVariable
		{ get { if (controlTheoryMeasurementOffsetMotorBEMFConfigurationVariable == null) { controlTheoryMeasurementOffsetMotorBEMFConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 240, eConfigurationVariableType.Byte8, "Reglerkonfiguration", "Messung BEMF Motor Offset", 12); }; return controlTheoryMeasurementOffsetMotorBEMFConfigurationVariable; } }

		public byte ControlTheoryMeasurementOffsetMotorBEMF
		{
			// Falls back to DefaultValue when Value is null, so an untouched setting reads as the
			// default passed above.
			get => ControlTheoryMeasurementOffsetMotorBEMFConfigurationVariable.Value ?? ControlTheoryMeasurementOffsetMotorBEMFConfigurationVariable.DefaultValue;
			set
			{
				// Stored without any range check; every byte from 0 to 255 is accepted as given.
				ControlTheoryMeasurementOffsetMotorBEMFConfigurationVariable.Value = value;
				this.OnPropertyChanged("ControlTheoryMeasurementOffsetMotorBEMF");
			}
		}

		public ConfigurationVariable[] ControlTheoryMeasurementOffsetMotorBEMFCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryMeasurementOffsetMotorBEMFConfigurationVariable, true) }; }
		}

		public void ControlTheoryMeasurementOffsetMotorBEMFFactoryReset()
		{
			// Writing the default through the property, rather than directly to the variable,
			// keeps the change notification in step with the stored value.
			this.ControlTheoryMeasurementOffsetMotorBEMF = ControlTheoryMeasurementOffsetMotorBEMFConfigurationVariable.DefaultValue;
		}

		/// <summary>
		/// Unlike its neighbours, no default argument is passed here, so DefaultValue is whatever
		/// GetConfigurationVariable assigns when that argument is omitted.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryMinimumPwmPacketLengthConfigurationVariable
		{ get { if (controlTheoryMinimumPwmPacketLengthConfigurationVariable == null) { controlTheoryMinimumPwmPacketLengthConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 243, eConfigurationVariableType.Byte8, "Reglerkonfiguration", "Minimale Steuerpaketbreite, Offset, Regler, Ansteuerung"); }; return controlTheoryMinimumPwmPacketLengthConfigurationVariable; } }

		public byte ControlTheoryMinimumPwmPacketLength
		{
			// Same null-falls-back-to-default read as the other byte settings.
			get => ControlTheoryMinimumPwmPacketLengthConfigurationVariable.Value ?? ControlTheoryMinimumPwmPacketLengthConfigurationVariable.DefaultValue;
			set
			{
				// Accepted unchanged; no minimum is enforced for this packet-length value.
				ControlTheoryMinimumPwmPacketLengthConfigurationVariable.Value = value;
				this.OnPropertyChanged("ControlTheoryMinimumPwmPacketLength");
			}
		}

		public ConfigurationVariable[] ControlTheoryMinimumPwmPacketLengthCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryMinimumPwmPacketLengthConfigurationVariable, true) }; }
		}

		public void ControlTheoryMinimumPwmPacketLengthFactoryReset()
		{
			// Restores whichever default GetConfigurationVariable assigned, since none was given
			// explicitly.
			this.ControlTheoryMinimumPwmPacketLength = ControlTheoryMinimumPwmPacketLengthConfigurationVariable.DefaultValue;
		}

		/// <summary>
		/// Digital/DC rising limit with default 128; its analog counterpart below defaults to 64,
		/// so the two reset to different values.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryProportionalRisingLimitDigitalConfigurationVariable
		{ get { if (controlTheoryProportionalRisingLimitDigitalConfigurationVariable == null) { controlTheoryProportionalRisingLimitDigitalConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 241, eConfigurationVariableType.Byte8, "Reglerkonfiguration", "Proportional steigend Limit digital / DC", 128); }; return controlTheoryProportionalRisingLimitDigitalConfigurationVariable; } }

		public byte ControlTheoryProportionalRisingLimitDigital
		{
			get => ControlTheoryProportionalRisingLimitDigitalConfigurationVariable.Value ?? ControlTheoryProportionalRisingLimitDigitalConfigurationVariable.DefaultValue;
			set
			{
				// Stored as given; the analog and digital limits are independent variables, so
				// changing one leaves the other untouched.
				ControlTheoryProportionalRisingLimitDigitalConfigurationVariable.Value = value;
				this.OnPropertyChanged("ControlTheoryProportionalRisingLimitDigital");
			}
		}

		public ConfigurationVariable[] ControlTheoryProportionalRisingLimitDigitalCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryProportionalRisingLimitDigitalConfigurationVariable, true) }; }
		}

		public void ControlTheoryProportionalRisingLimitDigitalFactoryReset()
		{
			this.ControlTheoryProportionalRisingLimitDigital = ControlTheoryProportionalRisingLimitDigitalConfigurationVariable.DefaultValue;
		}

		/// <summary>
		/// Analog rising limit on number 242 with default 64, half of the digital limit's default.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryProportionalRisingLimitAnalogConfigurationVariable
		{ get { if (controlTheoryProportionalRisingLimitAnalogConfigurationVariable == null) { controlTheoryProportionalRisingLimitAnalogConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 242, eConfigurationVariableType.Byte8, "Reglerkonfiguration", "Proportional steigend Limit AC analog", 64); }; return controlTheoryProportionalRisingLimitAnalogConfigurationVariable; } }

		public byte ControlTheoryProportionalRisingLimitAnalog
		{
			get => ControlTheoryProportionalRisingLimitAnalogConfigurationVariable.Value ?? ControlTheoryProportionalRisingLimitAnalogConfigurationVariable.DefaultValue;
			set
			{
				// No clamping here, unlike the fast push-down and slip-damping setters further
				// down.
				ControlTheoryProportionalRisingLimitAnalogConfigurationVariable.Value = value;
				this.OnPropertyChanged("ControlTheoryProportionalRisingLimitAnalog");
			}
		}

		public ConfigurationVariable[] ControlTheoryProportionalRisingLimitAnalogCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryProportionalRisingLimitAnalogConfigurationVariable, true) }; }
		}

		public void ControlTheoryProportionalRisingLimitAnalogFactoryReset()
		{
			// Resets to 64, the default passed at creation.
			this.ControlTheoryProportionalRisingLimitAnalog = ControlTheoryProportionalRisingLimitAnalogConfigurationVariable.DefaultValue;
		}

		/// <summary>
		/// Falling limits mirror the rising ones on their own numbers, 244 here and 245 below; both
		/// falling limits default to 128.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryProportionalFallingLimitDigitalConfigurationVariable
		{ get { if (controlTheoryProportionalFallingLimitDigitalConfigurationVariable == null) { controlTheoryProportionalFallingLimitDigitalConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 244, eConfigurationVariableType.Byte8, "Reglerkonfiguration", "Proportional steigend Limit digital / DC", 128); }; return controlTheoryProportionalFallingLimitDigitalConfigurationVariable; } }

		public byte ControlTheoryProportionalFallingLimitDigital
		{
			get => ControlTheoryProportionalFallingLimitDigitalConfigurationVariable.Value ?? ControlTheoryProportionalFallingLimitDigitalConfigurationVariable.DefaultValue;
			set
			{
				// Written as given, with no relation enforced to the rising limit.
				ControlTheoryProportionalFallingLimitDigitalConfigurationVariable.Value = value;
				this.OnPropertyChanged("ControlTheoryProportionalFallingLimitDigital");
			}
		}

		public ConfigurationVariable[] ControlTheoryProportionalFallingLimitDigitalCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryProportionalFallingLimitDigitalConfigurationVariable, true) }; }
		}

		public void ControlTheoryProportionalFallingLimitDigitalFactoryReset()
		{
			this.ControlTheoryProportionalFallingLimitDigital = ControlTheoryProportionalFallingLimitDigitalConfigurationVariable.DefaultValue;
		}

		/// <summary>
		/// Analog falling limit, default 128, which differs from the analog rising default of 64.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryProportionalFallingLimitAnalogConfigurationVariable
		{ get { if (controlTheoryProportionalFallingLimitAnalogConfigurationVariable == null) { controlTheoryProportionalFallingLimitAnalogConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 245, eConfigurationVariableType.Byte8, "Reglerkonfiguration", "Proportional steigend Limit AC analog", 128); }; return controlTheoryProportionalFallingLimitAnalogConfigurationVariable; } }

		public byte ControlTheoryProportionalFallingLimitAnalog
		{
			get => ControlTheoryProportionalFallingLimitAnalogConfigurationVariable.Value ?? ControlTheoryProportionalFallingLimitAnalogConfigurationVariable.DefaultValue;
			set
			{
				ControlTheoryProportionalFallingLimitAnalogConfigurationVariable.Value = value;
				this.OnPropertyChanged("ControlTheoryProportionalFallingLimitAnalog");
			}
		}

		public ConfigurationVariable[] ControlTheoryProportionalFallingLimitAnalogCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryProportionalFallingLimitAnalogConfigurationVariable, true) }; }
		}

		public void ControlTheoryProportionalFallingLimitAnalogFactoryReset()
		{
			// Restores 128 through the setter, raising PropertyChanged.
			this.ControlTheoryProportionalFallingLimitAnalog = ControlTheoryProportionalFallingLimitAnalogConfigurationVariable.DefaultValue;
		}

		/// <summary>
		/// Short-circuits: with a VirtualCommandStation the firmware version is never consulted and
		/// the setting is offered. Otherwise the firmware must be strictly newer than 1.1.11, so
		/// that exact version is excluded.
		/// </summary>
		public bool HasControlTheoryOffsetFastPushDown => Decoder.Car.CommandStation is VirtualCommandStation || FirmwareVersionXP5_1 > new Version(1, 1, 11);

		/// <summary>
		/// Defaults to 0, which is the only value below 10 that the setter's clamp leaves as is.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryOffsetFastPushDownConfigurationVariable
		{ get { if (controlTheoryOffsetFastPushDownConfigurationVariable == null) { controlTheoryOffsetFastPushDownConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 246, eConfigurationVariableType.Byte8, "Differenz Schnelles Absenken des Steuerstroms", "Regelfaktor Digital / DC", 0); }; return controlTheoryOffsetFastPushDownConfigurationVariable; } }

		public byte ControlTheoryOffsetFastPushDown
		{
			get => ControlTheoryOffsetFastPushDownConfigurationVariable.Value ?? ControlTheoryOffsetFastPushDownConfigurationVariable.DefaultValue;
			set
			{
				// Nonzero values below 10 are raised to 10. Setting 5 stores 10, 0 stays 0, and 10
				// to 255 pass through, so the stored value is always either 0 or at least 10 when
				// it goes through this setter.
				if (value > 0 && value < 10)
					value = 10;

				ControlTheoryOffsetFastPushDownConfigurationVariable.Value = value;
				// The notification reports the property name even when the clamp changed the
				// value, so listeners should re-read rather than trust what they wrote.
				this.OnPropertyChanged("ControlTheoryOffsetFastPushDown");
			}
		}

		public ConfigurationVariable[] ControlTheoryOffsetFastPushDownCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryOffsetFastPushDownConfigurationVariable, true) }; }
		}

		public void ControlTheoryOffsetFastPushDownFactoryReset()
		{
			// The reset also passes through the clamp; the default of 0 goes through unchanged.
			this.ControlTheoryOffsetFastPushDown = ControlTheoryOffsetFastPushDownConfigurationVariable.DefaultValue;
		}

		/// <summary>
		/// Same gate as the fast push-down setting: a virtual station, or firmware strictly newer
		/// than 1.1.11.
		/// </summary>
		public bool HasControlTheoryDampingWhenSlipping => Decoder.Car.CommandStation is VirtualCommandStation || FirmwareVersionXP5_1 > new Version(1, 1, 11);

		/// <summary>
		/// Number 247 with default 0, created lazily like every other variable here.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryDampingWhenSlippingConfigurationVariable
		{ get { if (controlTheoryDampingWhenSlippingConfigurationVariable == null) { controlTheoryDampingWhenSlippingConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 247, eConfigurationVariableType.Byte8, "Dämpfen von Aufschwingen bei Schleudern", "Regelfaktor Digital / DC", 0); }; return controlTheoryDampingWhenSlippingConfigurationVariable; } }

		public byte ControlTheoryDampingWhenSlipping
		{
			get => ControlTheoryDampingWhenSlippingConfigurationVariable.Value ?? ControlTheoryDampingWhenSlippingConfigurationVariable.DefaultValue;
			set
			{
				// Same clamp as the fast push-down setter: writing 3 stores 10, writing 0 stores
				// 0.
				if (value > 0 && value < 10)
					value = 10;

				ControlTheoryDampingWhenSlippingConfigurationVariable.Value = value;
				this.OnPropertyChanged("ControlTheoryDampingWhenSlipping");
			}
		}

		public ConfigurationVariable[] ControlTheoryDampingWhenSlippingCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryDampingWhenSlippingConfigurationVariable, true) }; }
		}

		public void ControlTheoryDampingWhenSlippingFactoryReset()
		{
			// Resets to 0, which the clamp keeps as 0.
			this.ControlTheoryDampingWhenSlipping = ControlTheoryDampingWhenSlippingConfigurationVariable.DefaultValue;
		}

		/// <summary>
		/// Another flag on number 62, distinguished by Bit4 from the Bit3, Bit5 and Bit7 flags.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable IsControlTheoryIncreaseMinimumControlVoltageConfigurationVariable
		{ get { if (isControlTheoryIncreaseMinimumControlVoltageConfigurationVariable == null) { isControlTheoryIncreaseMinimumControlVoltageConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 62, eConfigurationVariableType.Bit4, "Reglerkonfiguration", "Erhöhte Minimale Steuerspannung"); }; return isControlTheoryIncreaseMinimumControlVoltageConfigurationVariable; } }

		public bool HasControlTheoryIncreaseMinimumControlVoltage => Decoder.Car.CommandStation is VirtualCommandStation || FirmwareVersionXP5_1 > new Version(1, 4, 6, 0);

		public bool IsControlTheoryIncreaseMinimumControlVoltage
		{
			// Reads true only when the effective value is exactly 1.
			get => (IsControlTheoryIncreaseMinimumControlVoltageConfigurationVariable.Value ?? IsControlTheoryIncreaseMinimumControlVoltageConfigurationVariable.DefaultValue) == 1;
			set
			{
				IsControlTheoryIncreaseMinimumControlVoltageConfigurationVariable.Value = (byte)(value ? 1 : 0);
				this.OnPropertyChanged("IsControlTheoryIncreaseMinimumControlVoltage");
			}
		}

		public ConfigurationVariable[] IsControlTheoryIncreaseMinimumControlVoltageCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(IsControlTheoryIncreaseMinimumControlVoltageConfigurationVariable, true) }; }
		}

		public void IsControlTheoryIncreaseMinimumControlVoltageFactoryReset()
		{
			// Sets true only when the default equals 1.
			this.IsControlTheoryIncreaseMinimumControlVoltage = IsControlTheoryIncreaseMinimumControlVoltageConfigurationVariable.DefaultValue == 1;
		}

		public BrilaTor.Models.Decoders.ConfigurationVariable IsControlTheorySlowerAutomaticAdaptationOfParameterPConfigurationVariable
		{ get { if (isControlTheorySlowerAutomaticAdaptationOfParameterPConfigurationVariable == null) { isControlTheorySlowerAutomaticAdaptationOfParameterPConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 62, eConfigurationVariableType.Bit5, "Reglerkonfiguration", "Trägere Anpassung von Parameter P"); }; return isControlTheorySlowerAutomaticAdaptationOfParameterPConfigurationVariable; } }

		public bool HasControlTheorySlowerAutomaticAdaptationOfParameterP => Decoder.Car.CommandStation is VirtualCommandStation || FirmwareVersionXP5_1 > new Version(1, 4, 6, 0);

		public bool IsControlTheorySlowerAutomaticAdaptationOfParameterP
		{
			// Null Value falls back to DefaultValue before the comparison with 1.
			get => (IsControlTheorySlowerAutomaticAdaptationOfParameterPConfigurationVariable.Value ?? IsControlTheorySlowerAutomaticAdaptationOfParameterPConfigurationVariable.DefaultValue) == 1;
			set
			{
				IsControlTheorySlowerAutomaticAdaptationOfParameterPConfigurationVariable.Value = (byte)(value ? 1 : 0);
				this.OnPropertyChanged("IsControlTheorySlowerAutomaticAdaptationOfParameterP");
			}
		}

		public ConfigurationVariable[] IsControlTheorySlowerAutomaticAdaptationOfParameterPCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(IsControlTheorySlowerAutomaticAdaptationOfParameterPConfigurationVariable, true) }; }
		}

		public void IsControlTheorySlowerAutomaticAdaptationOfParameterPFactoryReset()
		{
			// Restores the default through the setter so bound views refresh.
			this.IsControlTheorySlowerAutomaticAdaptationOfParameterP = IsControlTheorySlowerAutomaticAdaptationOfParameterPConfigurationVariable.DefaultValue == 1;
		}

		/// <summary>
		/// Bit7 flag on number 62, offered only on a virtual station or firmware newer than
		/// 1.6.6.0.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable IsControlTheoryDisableMotorConfigurationVariable
		{ get { if (isControlTheoryDisableMotorConfigurationVariable == null) { isControlTheoryDisableMotorConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 62, eConfigurationVariableType.Bit7, "Reglerkonfiguration", "Motor aus"); }; return isControlTheoryDisableMotorConfigurationVariable; } }

		public bool HasControlTheoryDisableMotor => Decoder.Car.CommandStation is VirtualCommandStation || FirmwareVersionXP5_1 > new Version(1, 6, 6, 0);

		public bool IsControlTheoryDisableMotor
		{
			// Any effective value other than 1 reads as false.
			get => (IsControlTheoryDisableMotorConfigurationVariable.Value ?? IsControlTheoryDisableMotorConfigurationVariable.DefaultValue) == 1;
			set
			{
				// true stores 1 and false stores 0.
				IsControlTheoryDisableMotorConfigurationVariable.Value = (byte)(value ? 1 : 0);
				this.OnPropertyChanged("IsControlTheoryDisableMotor");
			}
		}

		/// <summary>
		/// Exposes this flag's variable in the same one-element form as the other settings.
		/// </summary>
		public ConfigurationVariable[] IsControlTheoryDisableMotorCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(IsControlTheoryDisableMotorConfigurationVariable, true) }; }
		}

		public virtual bool HasControlTheoryFlatteningCharacteristicCurveNearTargetSpeed => FirmwareVersionXP5_1 > new Version(1, 4, 0, 0);

		/// <summary>
		/// Number 248 with no default argument, so the default comes from GetConfigurationVariable.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedConfigurationVariable
		{ get { if (controlTheoryFlatteningCharacteristicCurveNearTargetSpeedConfigurationVariable == null) { controlTheoryFlatteningCharacteristicCurveNearTargetSpeedConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 248, eConfigurationVariableType.Byte8, "Reglerkonfiguration", "Abflachen Kennlinie Nähe Sollgeschwindigkeit"); }; return controlTheoryFlatteningCharacteristicCurveNearTargetSpeedConfigurationVariable; } }

		/// <summary>
		/// Reported as 16 and overridable; nothing in this file reads it.
		/// </summary>
		public virtual uint ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedMaximum => 16;

		public virtual uint ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed
		{
			// The byte result widens implicitly to the uint property type.
			get => ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedConfigurationVariable.Value ?? ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedConfigurationVariable.DefaultValue;
			set
			{
				// An explicit cast is needed because the property is uint while Value holds a
				// byte.
				ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedConfigurationVariable.Value = (byte)value;
				this.OnPropertyChanged("ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed");
			}
		}

		public virtual ConfigurationVariable[] ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedConfigurationVariable, true) }; }
		}

		public virtual void ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedFactoryReset()
		{
			// The byte DefaultValue widens to uint, then the setter casts it back to byte.
			this.ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed = ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedConfigurationVariable.DefaultValue;
		}

		/// <summary>
		/// Built through Decoder rather than DecoderInternal, on number 53 with default 64. This
		/// override of a base member replaces the base behaviour for this decoder.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateSmoothAccelerationConfigurationVariable
		{ get { if (speedRateSmoothAccelerationConfigurationVariable == null) { speedRateSmoothAccelerationConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 53, eConfigurationVariableType.Byte8, "StartStoppSmallestAcceleration", "", 64); }; return speedRateSmoothAccelerationConfigurationVariable; } }

		public override byte SpeedRateSmoothAcceleration
		{
			// Same fallback to DefaultValue, so an untouched value reads 64.
			get => SpeedRateSmoothAccelerationConfigurationVariable.Value ?? SpeedRateSmoothAccelerationConfigurationVariable.DefaultValue;
			set
			{
				SpeedRateSmoothAccelerationConfigurationVariable.Value = value;
				this.OnPropertyChanged("SpeedRateSmoothAcceleration");
			}
		}

		public override ConfigurationVariable[] SpeedRateSmoothAccelerationCv
		{
			get { return new ConfigurationVariable[] { new ConfigurationVariable(SpeedRateSmoothAccelerationConfigurationVariable, true) }; }
		}

		public override void SpeedRateSmoothAccelerationFactoryReset()
		{
			// Writes the literal 64 instead of reading DefaultValue. It matches the default passed
			// at creation, so the two values must be changed together.
			this.SpeedRateSmoothAcceleration = 64;
		}

		/// <summary>
		/// Railcom availability tracks IsDccEnabled exactly, so disabling DCC also hides Railcom.
		/// </summary>
		public bool HasRailcom => IsDccEnabled;

		/// <summary>
		/// Number 29 as a Bit3 flag with default 0, created through Decoder like the
		/// smooth-acceleration variable and cached the same way.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomEnabledConfigurationVariable
		{ get { if (isRailcomEnabledConfigurationVariable == null) { isRailcomEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 29, eConfigurationVariableType.Bit3, "Use Railcom", "", 0); }; return isRailcomEnabledConfigurationVariable; } }
	}
}
