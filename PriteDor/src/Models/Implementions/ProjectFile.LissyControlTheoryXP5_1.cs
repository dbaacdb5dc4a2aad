/*
 * Maps the Lissy and motor control theory settings of a project onto the project file's behavior
 * section and onto whatever decoder model is attached. Each value property reads from
 * File.Behavior and substitutes a fixed default when the stored value is null. Its setter writes
 * the file first, then forwards the same value to DecoderInternal when that object implements the
 * matching interface. Capability flags, CV arrays, maxima and multipliers are pure pass-throughs
 * to the decoder. They fall back to false, null, 0 or 1 when the decoder lacks the interface. The
 * FactoryReset methods assign through the setters, so a reset updates the file and, when
 * supported, the decoder.
 */
using System;
using System.ComponentModel;
using System.IO;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using EffectsInterfaces = PriteDor.Interfaces.Project.Effects;
using SoundInterfaces = PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
	public partial class ProjectFile :
		INotifyPropertyChanged,
		IProject,
		IProjectInformation,
		IDecoder,
		IDccCommandStationImprovments,
		IDcc,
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
		/// Lissy category stored on the project file. While nothing has been stored, the getter
		/// yields 1, so a fresh file reports category 1 rather than 0.
		/// </summary>
		public byte LissyCategory
		{
			get => File.Behavior.Lissy ?? 1;
			set
			{
				// The file is written unconditionally, so the value is kept even when no decoder
				// is attached or the attached one does not implement ILissy.
				File.Behavior.Lissy = value;

				// The type pattern also fails for a null DecoderInternal, so in that case only the
				// file receives the value and no exception is raised.
				if (DecoderInternal is ILissy decoder)
				{
					decoder.LissyCategory = value;
				}
			}
		}
		/// <summary>
		/// CV list for the Lissy enable switch. There is no local fallback array, so callers get
		/// null whenever the decoder does not implement ILissy and must check before indexing.
		/// </summary>
		public ConfigurationVariable[] IsLissyEnabledCv
		{
			get
			{
				// A null DecoderInternal also takes this branch, because a null reference never
				// matches a type pattern.
				if (DecoderInternal is not ILissy decoder)
				{
					return null;
				}

				return decoder.IsLissyEnabledCv;
			}
		}
		public ConfigurationVariable[] LissyCategoryCv
		{
			get
			{
				if (DecoderInternal is not ILissy decoder)
				{
					return null;
				}

				return decoder.LissyCategoryCv;
			}
		}

		/// <summary>
		/// Capability flag that is false both when no decoder is attached and when the decoder
		/// lacks IControlTheoryXP5_1; otherwise the decoder decides. Every Has property below
		/// follows the same rule.
		/// </summary>
		public bool HasControlTheoryXP5_1
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryXP5_1;
			}
		}
		public bool HasControlTheoryMotorType
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryMotorType;
			}
		}
		/// <summary>
		/// The motor type is persisted as the enum member's name text rather than as a number, so a
		/// stored name that no longer matches a member falls back to the default below.
		/// </summary>
		public eControlTheoryMotorType ControlTheoryMotorType
		{
			get
			{
				// Enum.TryParse is case-sensitive in this overload and also accepts numeric text,
				// so a stored digit string parses even when it matches no named member.
				if (Enum.TryParse(
					File.Behavior.MotorControlTheory.MotorType,
					out eControlTheoryMotorType result))
				{
					return result;
				}

				// A null, empty or unrecognised stored string lands here, which makes DcMotor the
				// effective default.
				return eControlTheoryMotorType.DcMotor;
			}
			set
			{
				// ToString writes the member name, the same form the getter parses back, so a
				// value written here round-trips through the getter.
				File.Behavior.MotorControlTheory.MotorType = value.ToString();

				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					decoder.ControlTheoryMotorType = value;
				}
			}
		}
		/// <summary>
		/// Choices offered for the motor type. Without the XP5.1 interface the list holds just
		/// DcMotor, the same value the getter falls back to.
		/// </summary>
		public eControlTheoryMotorType[] PossibleControlTheoryMotorTypes
		{
			get
			{
				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					return decoder.PossibleControlTheoryMotorTypes;
				}

				// A new one-element array is built on every read, so callers may modify it without
				// affecting later reads.
				return new eControlTheoryMotorType[1] { eControlTheoryMotorType.DcMotor };
			}
		}
		/// <summary>
		/// Null without decoder support, like every other CV accessor in this class.
		/// </summary>
		public ConfigurationVariable[] ControlTheoryMotorTypeCv
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return null;
				}

				return decoder.ControlTheoryMotorTypeCv;
			}
		}
		/// <summary>
		/// Resets through the property setter, so the file stores the name "DcMotor" and a
		/// supporting decoder receives the same enum value.
		/// </summary>
		public void ControlTheoryMotorTypeFactoryReset()
		{
			ControlTheoryMotorType = eControlTheoryMotorType.DcMotor;
		}

		public bool HasControlTheoryControlPackageWidth
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryControlPackageWidth;
			}
		}
		/// <summary>
		/// Switch for the control package width. Unlike the sibling switches, an unset file reads
		/// as true here.
		/// </summary>
		public bool IsControlTheoryControlPackageWidth
		{
			get => File.Behavior.MotorControlTheory.IsPackageWidthEnabled ?? true;
			set
			{
				File.Behavior.MotorControlTheory.IsPackageWidthEnabled = value;

				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					decoder.IsControlTheoryControlPackageWidth = value;
				}
			}
		}
		public ConfigurationVariable[] IsControlTheoryControlPackageWidthCv
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return null;
				}

				return decoder.IsControlTheoryControlPackageWidthCv;
			}
		}
		/// <summary>
		/// After this reset the stored value is no longer null, so the getter's true fallback stops
		/// applying and the switch reads false.
		/// </summary>
		public void IsControlTheoryControlPackageWidthFactoryReset()
		{
			IsControlTheoryControlPackageWidth = false;
		}

		public bool HasControlTheoryKPeriod
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryKPeriod;
			}
		}
		/// <summary>
		/// K-period switch. An unset file reads as false, the same value the reset writes.
		/// </summary>
		public bool IsControlTheoryKPeriod
		{
			get => File.Behavior.MotorControlTheory.IsKPeriodEnabled ?? false;
			set
			{
				File.Behavior.MotorControlTheory.IsKPeriodEnabled = value;

				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					decoder.IsControlTheoryKPeriod = value;
				}
			}
		}
		public ConfigurationVariable[] IsControlTheoryKPeriodCv
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return null;
				}

				return decoder.IsControlTheoryKPeriodCv;
			}
		}
		/// <summary>
		/// Writing false makes the stored value non-null, so later reads come from the file rather
		/// than from the fallback.
		/// </summary>
		public void IsControlTheoryKPeriodFactoryReset()
		{
			IsControlTheoryKPeriod = false;
		}

		public bool HasControlTheoryIsMinMaxAdaptivEnabled
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryIsMinMaxAdaptivEnabled;
			}
		}
		/// <summary>
		/// Adaptive min/max switch, stored in the file and forwarded like the others. Null reads as
		/// false.
		/// </summary>
		public bool IsControlTheoryIsMinMaxAdaptivEnabled
		{
			get => File.Behavior.MotorControlTheory.IsMinMaxAdaptivEnabled ?? false;
			set
			{
				File.Behavior.MotorControlTheory.IsMinMaxAdaptivEnabled = value;

				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					decoder.IsControlTheoryIsMinMaxAdaptivEnabled = value;
				}
			}
		}
		public ConfigurationVariable[] IsControlTheoryIsMinMaxAdaptivEnabledCv
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return null;
				}

				return decoder.IsControlTheoryIsMinMaxAdaptivEnabledCv;
			}
		}
		public void IsControlTheoryIsMinMaxAdaptivEnabledFactoryReset()
		{
			IsControlTheoryIsMinMaxAdaptivEnabled = false;
		}

		public bool HasControlTheoryMeasurementOffsetMotorBEMF
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryMeasurementOffsetMotorBEMF;
			}
		}
		/// <summary>
		/// BEMF measurement offset as a raw byte. A missing value reads as 12, the same number the
		/// factory reset writes, so reset and fresh files agree.
		/// </summary>
		public byte ControlTheoryMeasurementOffsetMotorBEMF
		{
			get => File.Behavior.MotorControlTheory.MeasurementOffsetMotorBEMF ?? 12;
			set
			{
				File.Behavior.MotorControlTheory.MeasurementOffsetMotorBEMF = value;

				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					decoder.ControlTheoryMeasurementOffsetMotorBEMF = value;
				}
			}
		}
		public ConfigurationVariable[] ControlTheoryMeasurementOffsetMotorBEMFCv
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return null;
				}

				return decoder.ControlTheoryMeasurementOffsetMotorBEMFCv;
			}
		}
		/// <summary>
		/// Upper bound for the offset, as reported by the decoder. It is 0 without XP5.1 support.
		/// The setter never checks against this value and stores any byte.
		/// </summary>
		public uint ControlTheoryMeasurementOffsetMotorBEMFMaximum
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 0;
				}

				return decoder.ControlTheoryMeasurementOffsetMotorBEMFMaximum;
			}
		}
		/// <summary>
		/// Scale factor reported with the raw offset. Without decoder support it falls back to 1,
		/// the neutral factor, so a raw 12 multiplied by it stays 12.
		/// </summary>
		public double ControlTheoryMeasurementOffsetMotorBEMFMultiplier
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 1;
				}

				return decoder.ControlTheoryMeasurementOffsetMotorBEMFMultiplier;
			}
		}
		/// <summary>
		/// Writes 12 through the setter, matching the getter's fallback.
		/// </summary>
		public void ControlTheoryMeasurementOffsetMotorBEMFFactoryReset()
		{
			ControlTheoryMeasurementOffsetMotorBEMF = 12;
		}

		public bool HasControlTheoryMinimumPwmPacketLength
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryMinimumPwmPacketLength;
			}
		}
		/// <summary>
		/// Minimum PWM packet length. Null reads as 0, which is also what the reset writes.
		/// </summary>
		public byte ControlTheoryMinimumPwmPacketLength
		{
			get => File.Behavior.MotorControlTheory.MinimumPwmPacketLength ?? 0;
			set
			{
				File.Behavior.MotorControlTheory.MinimumPwmPacketLength = value;

				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					decoder.ControlTheoryMinimumPwmPacketLength = value;
				}
			}
		}
		public ConfigurationVariable[] ControlTheoryMinimumPwmPacketLengthCv
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return null;
				}

				return decoder.ControlTheoryMinimumPwmPacketLengthCv;
			}
		}
		/// <summary>
		/// Decoder-reported bound that falls back to 0; the setter does not clamp the byte against
		/// it.
		/// </summary>
		public uint ControlTheoryMinimumPwmPacketLengthMaximum
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 0;
				}

				return decoder.ControlTheoryMinimumPwmPacketLengthMaximum;
			}
		}
		public double ControlTheoryMinimumPwmPacketLengthMultiplier
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 1;
				}

				return decoder.ControlTheoryMinimumPwmPacketLengthMultiplier;
			}
		}
		/// <summary>
		/// Resets to 0 through the setter, so the decoder copy is cleared as well when supported.
		/// </summary>
		public void ControlTheoryMinimumPwmPacketLengthFactoryReset()
		{
			ControlTheoryMinimumPwmPacketLength = 0;
		}

		public bool HasControlTheoryProportionalRisingLimitDigital
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryProportionalRisingLimitDigital;
			}
		}
		/// <summary>
		/// Digital rising limit. It reads as 128 when unset and resets to 128.
		/// </summary>
		public byte ControlTheoryProportionalRisingLimitDigital
		{
			get => File.Behavior.MotorControlTheory.ProportionalRisingLimitDigital ?? 128;
			set
			{
				File.Behavior.MotorControlTheory.ProportionalRisingLimitDigital = value;

				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					decoder.ControlTheoryProportionalRisingLimitDigital = value;
				}
			}
		}
		public ConfigurationVariable[] ControlTheoryProportionalRisingLimitDigitalCv
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return null;
				}

				return decoder.ControlTheoryProportionalRisingLimitDigitalCv;
			}
		}
		/// <summary>
		/// Without decoder support the maximum is 0 and the multiplier 1, the same fallbacks used
		/// by every limit in this class.
		/// </summary>
		public uint ControlTheoryProportionalRisingLimitDigitalMaximum
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 0;
				}

				return decoder.ControlTheoryProportionalRisingLimitDigitalMaximum;
			}
		}
		public double ControlTheoryProportionalRisingLimitDigitalMultiplier
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 1;
				}

				return decoder.ControlTheoryProportionalRisingLimitDigitalMultiplier;
			}
		}
		public void ControlTheoryProportionalRisingLimitDigitalFactoryReset()
		{
			ControlTheoryProportionalRisingLimitDigital = 128;
		}

		public bool HasControlTheoryProportionalRisingLimitAnalog
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryProportionalRisingLimitAnalog;
			}
		}
		/// <summary>
		/// The analog rising limit defaults to 64, so digital and analog rising limits start from
		/// different values.
		/// </summary>
		public byte ControlTheoryProportionalRisingLimitAnalog
		{
			get => File.Behavior.MotorControlTheory.ProportionalRisingLimitAnalog ?? 64;
			set
			{
				File.Behavior.MotorControlTheory.ProportionalRisingLimitAnalog = value;

				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					decoder.ControlTheoryProportionalRisingLimitAnalog = value;
				}
			}
		}
		public ConfigurationVariable[] ControlTheoryProportionalRisingLimitAnalogCv
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return null;
				}

				return decoder.ControlTheoryProportionalRisingLimitAnalogCv;
			}
		}
		public uint ControlTheoryProportionalRisingLimitAnalogMaximum
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 0;
				}

				return decoder.ControlTheoryProportionalRisingLimitAnalogMaximum;
			}
		}
		public double ControlTheoryProportionalRisingLimitAnalogMultiplier
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 1;
				}

				return decoder.ControlTheoryProportionalRisingLimitAnalogMultiplier;
			}
		}
		public void ControlTheoryProportionalRisingLimitAnalogFactoryReset()
		{
			// Resets to 64, matching this property's own fallback rather than the digital limit's
			// 128.
			ControlTheoryProportionalRisingLimitAnalog = 64;
		}

		public bool HasControlTheoryProportionalFallingLimitDigital
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryProportionalFallingLimitDigital;
			}
		}
		/// <summary>
		/// Digital falling limit. It uses 128 as both its null fallback and its reset value.
		/// </summary>
		public byte ControlTheoryProportionalFallingLimitDigital
		{
			get => File.Behavior.MotorControlTheory.ProportionalFallingLimitDigital ?? 128;
			set
			{
				File.Behavior.MotorControlTheory.ProportionalFallingLimitDigital = value;

				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					decoder.ControlTheoryProportionalFallingLimitDigital = value;
				}
			}
		}
		public ConfigurationVariable[] ControlTheoryProportionalFallingLimitDigitalCv
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return null;
				}

				return decoder.ControlTheoryProportionalFallingLimitDigitalCv;
			}
		}
		public uint ControlTheoryProportionalFallingLimitDigitalMaximum
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 0;
				}

				return decoder.ControlTheoryProportionalFallingLimitDigitalMaximum;
			}
		}
		public double ControlTheoryProportionalFallingLimitDigitalMultiplier
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 1;
				}

				return decoder.ControlTheoryProportionalFallingLimitDigitalMultiplier;
			}
		}
		public void ControlTheoryProportionalFallingLimitDigitalFactoryReset()
		{
			ControlTheoryProportionalFallingLimitDigital = 128;
		}

		public bool HasControlTheoryProportionalFallingLimitAnalog
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return false;
				}

				return decoder.HasControlTheoryProportionalFallingLimitAnalog;
			}
		}
		/// <summary>
		/// The analog falling limit falls back to 128, unlike the analog rising limit's 64.
		/// </summary>
		public byte ControlTheoryProportionalFallingLimitAnalog
		{
			get => File.Behavior.MotorControlTheory.ProportionalFallingLimitAnalog ?? 128;
			set
			{
				File.Behavior.MotorControlTheory.ProportionalFallingLimitAnalog = value;

				if (DecoderInternal is IControlTheoryXP5_1 decoder)
				{
					decoder.ControlTheoryProportionalFallingLimitAnalog = value;
				}
			}
		}
		public ConfigurationVariable[] ControlTheoryProportionalFallingLimitAnalogCv
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return null;
				}

				return decoder.ControlTheoryProportionalFallingLimitAnalogCv;
			}
		}
		/// <summary>
		/// Maximum for the analog falling limit, 0 when the decoder lacks IControlTheoryXP5_1. Like
		/// the other maxima it is only reported and is never enforced by the setter above.
		/// </summary>
		public uint ControlTheoryProportionalFallingLimitAnalogMaximum
		{
			get
			{
				if (DecoderInternal is not IControlTheoryXP5_1 decoder)
				{
					return 0;
				}

				return decoder.ControlTheoryProportionalFallingLimitAnalogMaximum;
			}
		}
	}
}
