/*
 * Stores one project's settings for a sixth servo's input source, the second and third
 * acceleration/deceleration rates, emergency braking deceleration and watchdog limits, and mirrors
 * each value to DecoderInternal. Each editable property reads File.Behavior and falls back to a
 * fixed number when the stored value is null. Its setter writes File.Behavior first, then passes
 * the same value on only if DecoderInternal implements the matching interface. Capability flags,
 * multipliers, maxima and CV lists come from the decoder alone, with constant or default fallbacks
 * when no capable decoder is attached. Factory-reset methods assign through the setters, so both
 * stores change together.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using PriteDor.Interfaces.Project;
using Xamarin.Essentials;
using BrilaTor.Enums;
using System.Linq.Expressions;
using System.IO;
using Xamarin.Forms;
using PriteDor.Enums;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Interfaces.Project.Effects;

namespace PriteDor.Models.Implementions
{
		public partial class ProjectFile : INotifyPropertyChanged,
		                           IProject,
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
				#region IServo6

				// Chooses the connector that drives servo 6. The getter yields
				// eConnectorPhysical.None when nothing is stored, and the setter raises no
				// property-changed notification, unlike the value-source properties below.
				public eConnectorName Servo6MappedToConnector
				{
						get => File.Behavior.Servo6MappedConnector ?? eConnectorPhysical.None;

						set
						{
								// The value is stored before it is forwarded, so the project keeps
								// the choice even when DecoderInternal does not implement IServo6.
								File.Behavior.Servo6MappedConnector = value;
								if (DecoderInternal is IServo6 decoder)
								{
										decoder.Servo6MappedToConnector = value;
								}
						}
				}

				// This is null when no IServo6 decoder is attached, so callers reading the CV list
				// must handle that case.
				public ConfigurationVariable[] Servo6MappedToConnectorCv =>
					DecoderInternal is IServo6 decoder ? decoder.Servo6MappedToConnectorCv : default(ConfigurationVariable[]);

				// Because ?? binds tighter than ?:, the empty-array fallback applies only on the
				// no-decoder branch. An array supplied by the decoder is returned as it is,
				// including null.
				public eConnectorName[] Servo6PossibleMappedToConnector =>
						DecoderInternal is IServo6 decoder ? decoder.Servo6PossibleMappedToConnector : default(eConnectorName[]) ?? new eConnectorName[0];

				// This is false when no IServo6 decoder is attached. The matching Is...Enabled
				// flag can still be set and stored in that case, because its setter only forwards
				// when a decoder exists.
				public virtual bool HasServo6ValueByConnectorState =>
						DecoderInternal is IServo6 decoder ? decoder.HasServo6ValueByConnectorState : default(bool);

				// This flag and the RailCom-consumption and DCC-analog-channel flags all read the
				// single string File.Behavior.Servo6ValueBy, so at most one of the three is true
				// at a time. Enabling one makes the other two read false.
				public virtual bool IsServo6ValueByConnectorStateEnabled
				{
						get
						{
								// The comparison calls Equals on the stored string, so
								// Servo6ValueBy must be non-null before any of the three flag
								// getters runs.
								return File.Behavior.Servo6ValueBy.Equals("connector");
						}
						set
						{
								// Only true is acted on. Assigning false leaves Servo6ValueBy and
								// the decoder untouched, so a source is switched off only by
								// enabling another one; the notification below is still raised
								// either way.
								if (value)
								{
										File.Behavior.Servo6ValueBy = "connector";
										if (DecoderInternal is IServo6 decoder)
										{
												decoder.IsServo6ValueByConnectorStateEnabled = true;
										}
								}
								// Only this flag's name is raised, so bindings to the two sibling
								// flags get no notification when this one takes over the shared
								// string.
								OnPropertyChanged("IsServo6ValueByConnectorStateEnabled");
						}
				}

				public virtual ConfigurationVariable[] IsServo6ValueByConnectorStateEnabledCv =>
						DecoderInternal is IServo6 decoder ? decoder.IsServo6ValueByConnectorStateEnabledCv : default(ConfigurationVariable[]);

				public virtual bool HasServo6ValueByRailComConsumption =>
						DecoderInternal is IServo6 decoder ? decoder.HasServo6ValueByRailComConsumption : default(bool);

				public virtual bool IsServo6ValueByRailComConsumptionEnabled
				{
						get
						{
								return File.Behavior.Servo6ValueBy.Equals("consumption");
						}
						set
						{
								if (value)
								{
										File.Behavior.Servo6ValueBy = "consumption";
										if (DecoderInternal is IServo6 decoder)
										{
												decoder.IsServo6ValueByRailComConsumptionEnabled = true;
										}
								}
								OnPropertyChanged("IsServo6ValueByRailComConsumptionEnabled");
						}
				}

				public virtual ConfigurationVariable[] IsServo6ValueByRailComConsumptionEnabledCv =>
						DecoderInternal is IServo6 decoder ? decoder.IsServo6ValueByRailComConsumptionEnabledCv : default(ConfigurationVariable[]);

				// Selects which logical connector's RailCom consumption drives the servo while the
				// consumption source is active.
				public virtual eConnectorLogical Servo6ValueByRailComConsumption
				{
						// The stored value is cast to eConnectorLogical on read, and the setter
						// assigns the enum straight back into the same field.
						get => (eConnectorLogical)File.Behavior.Servo6ValueByConsumption;
						set
						{
								File.Behavior.Servo6ValueByConsumption = value;
								if (DecoderInternal is IServo6 decoder)
								{
										decoder.Servo6ValueByRailComConsumption = value;
								}
								OnPropertyChanged("Servo6ValueByRailComConsumption");
						}
				}

				public virtual eConnectorLogical[] Servo6PossibleRailComConsumption =>
						DecoderInternal is IServo6 decoder ? decoder.Servo6PossibleRailComConsumption : default(eConnectorLogical[]);

				public virtual ConfigurationVariable[] Servo6ValueByRailComConsumptionCv =>
						DecoderInternal is IServo6 decoder ? decoder.Servo6ValueByRailComConsumptionCv : default(ConfigurationVariable[]);

				public virtual bool HasServo6ValueByDccAnalogChannel =>
						DecoderInternal is IServo6 decoder ? decoder.HasServo6ValueByDccAnalogChannel : default(bool);

				public virtual bool IsServo6ValueByDccAnalogChannelEnabled
				{
						get
						{
								return File.Behavior.Servo6ValueBy.Equals("dcc_analog_channel");
						}
						set
						{
								if (value)
								{
										File.Behavior.Servo6ValueBy = "dcc_analog_channel";
										if (DecoderInternal is IServo6 decoder)
										{
												decoder.IsServo6ValueByDccAnalogChannelEnabled = true;
										}
								}
								OnPropertyChanged("IsServo6ValueByDccAnalogChannelEnabled");
						}
				}

				public virtual ConfigurationVariable[] IsServo6ValueByDccAnalogChannelEnabledCv =>
						DecoderInternal is IServo6 decoder ? decoder.IsServo6ValueByDccAnalogChannelEnabledCv : default(ConfigurationVariable[]);

				// Gives the channel number used when the DCC analog channel source is selected. It
				// reads 0 when nothing is stored.
				public virtual byte Servo6ValueByDccAnalogChannel
				{
						get => File.Behavior.Servo6ValueByDccAnalogChannel ?? default(byte);
						set
						{
								File.Behavior.Servo6ValueByDccAnalogChannel = value;
								if (DecoderInternal is IServo6 decoder)
								{
										decoder.Servo6ValueByDccAnalogChannel = value;
								}
								OnPropertyChanged("Servo6ValueByDccAnalogChannel");
						}
				}

				public virtual ConfigurationVariable[] Servo6ValueByDccAnalogChannelCv =>
						DecoderInternal is IServo6 decoder ? decoder.Servo6ValueByDccAnalogChannelCv : default(ConfigurationVariable[]);

				#endregion

				#region IBaseAccelerationDeceleration2

				// The second acceleration/deceleration pair uses the same store-then-forward
				// scheme as the servo settings, but these setters raise no property-changed
				// notification.
				public virtual bool HasSpeedRateAcceleration2 =>
						DecoderInternal is IEngineSpeedRate2 decoder ? decoder.HasSpeedRateAcceleration2 : default;

				public byte SpeedRateAcceleration2
				{
						// Falls back to 12 when the project has no stored value, which is the same
						// number the factory reset uses as its last resort.
						get => File.Behavior.SpeedRateAcceleration2 ?? 12;
						set
						{
								File.Behavior.SpeedRateAcceleration2 = value;
								if (DecoderInternal is IEngineSpeedRate2 decoder)
								{
										decoder.SpeedRateAcceleration2 = value;
								}
						}
				}

				// With no IEngineSpeedRate2 decoder, the multiplier is 0.3922 and the maximum is
				// 255, so an editor still gets a range to offer.
				public double SpeedRateAcceleration2Multiplier =>
						DecoderInternal is IEngineSpeedRate2 decoder ? decoder.SpeedRateAcceleration2Multiplier : 0.3922;

				public uint SpeedRateAcceleration2Maximum =>
						DecoderInternal is IEngineSpeedRate2 decoder ? decoder.SpeedRateAcceleration2Maximum : 255u;

				public ConfigurationVariable[] SpeedRateAcceleration2Cv =>
						DecoderInternal is IEngineSpeedRate2 decoder ? decoder.SpeedRateAcceleration2Cv : default;

				// Prefers the product's own CV default and uses 12 when that is null. If reading
				// the chain throws, the catch also sets 12. For example, a product default of 40
				// sets both File.Behavior and any IEngineSpeedRate2 decoder to 40, while a null
				// default sets both to 12, because the assignment goes through the setter.
				public void SpeedRateAcceleration2FactoryReset()
				{
						try
						{
								SpeedRateAcceleration2 = File.SolderaProduct.CVs.SpeedRateAcceleration2 ?? 12;
						}
						catch (Exception)
						{
								SpeedRateAcceleration2 = 12;
						}
				}

				public virtual bool HasSpeedRateDeceleration2 =>
						DecoderInternal is IEngineSpeedRate2 decoder ? decoder.HasSpeedRateDeceleration2 : default;

				public byte SpeedRateDeceleration2
				{
						get => File.Behavior.SpeedRateDeceleration2 ?? 12;
						set
						{
								File.Behavior.SpeedRateDeceleration2 = value;
								if (DecoderInternal is IEngineSpeedRate2 decoder)
								{
										decoder.SpeedRateDeceleration2 = value;
								}
						}
				}

				public double SpeedRateDeceleration2Multiplier =>
						DecoderInternal is IEngineSpeedRate2 decoder ? decoder.SpeedRateDeceleration2Multiplier : 0.3922;

				public uint SpeedRateDeceleration2Maximum =>
						DecoderInternal is IEngineSpeedRate2 decoder ? decoder.SpeedRateDeceleration2Maximum : 255u;

				public ConfigurationVariable[] SpeedRateDeceleration2Cv =>
						DecoderInternal is IEngineSpeedRate2 decoder ? decoder.SpeedRateDeceleration2Cv : default;

				// Follows the same pattern as the acceleration reset, with 12 as both the null
				// fallback and the exception fallback.
				public void SpeedRateDeceleration2FactoryReset()
				{
						try
						{
								SpeedRateDeceleration2 = File.SolderaProduct.CVs.SpeedRateDeceleration2 ?? 12;
						}
						catch (Exception)
						{
								SpeedRateDeceleration2 = 12;
						}
				}
				#endregion

				#region IBaseAccelerationDeceleration3

				// The third pair mirrors the second, but it is gated on IEngineSpeedRate3 and uses
				// 24 instead of 12 as the read and reset fallback.
				public virtual bool HasSpeedRateAcceleration3 =>
						DecoderInternal is IEngineSpeedRate3 decoder ? decoder.HasSpeedRateAcceleration3 : default;

				public byte SpeedRateAcceleration3
				{
						get => File.Behavior.SpeedRateAcceleration3 ?? 24;
						set
						{
								File.Behavior.SpeedRateAcceleration3 = value;
								if (DecoderInternal is IEngineSpeedRate3 decoder)
								{
										decoder.SpeedRateAcceleration3 = value;
								}
						}
				}

				public double SpeedRateAcceleration3Multiplier =>
						DecoderInternal is IEngineSpeedRate3 decoder ? decoder.SpeedRateAcceleration3Multiplier : 0.3922;

				public uint SpeedRateAcceleration3Maximum =>
						DecoderInternal is IEngineSpeedRate3 decoder ? decoder.SpeedRateAcceleration3Maximum : 255u;

				public ConfigurationVariable[] SpeedRateAcceleration3Cv =>
						DecoderInternal is IEngineSpeedRate3 decoder ? decoder.SpeedRateAcceleration3Cv : default;

				// Resets to the product default, or to 24 when that default is null or its lookup
				// throws.
				public void SpeedRateAcceleration3FactoryReset()
				{
						try
						{
								SpeedRateAcceleration3 = File.SolderaProduct.CVs.SpeedRateAcceleration3 ?? 24;
						}
						catch (Exception)
						{
								SpeedRateAcceleration3 = 24;
						}
				}

				public virtual bool HasSpeedRateDeceleration3 =>
						DecoderInternal is IEngineSpeedRate3 decoder ? decoder.HasSpeedRateDeceleration3 : default;

				public byte SpeedRateDeceleration3
				{
						get => File.Behavior.SpeedRateDeceleration3 ?? 24;
						set
						{
								File.Behavior.SpeedRateDeceleration3 = value;
								if (DecoderInternal is IEngineSpeedRate3 decoder)
								{
										decoder.SpeedRateDeceleration3 = value;
								}
						}
				}

				public double SpeedRateDeceleration3Multiplier =>
						DecoderInternal is IEngineSpeedRate3 decoder ? decoder.SpeedRateDeceleration3Multiplier : 0.3922;

				public uint SpeedRateDeceleration3Maximum =>
						DecoderInternal is IEngineSpeedRate3 decoder ? decoder.SpeedRateDeceleration3Maximum : 255u;

				public ConfigurationVariable[] SpeedRateDeceleration3Cv =>
						DecoderInternal is IEngineSpeedRate3 decoder ? decoder.SpeedRateDeceleration3Cv : default;

				// Works like the third acceleration reset: the product default, otherwise 24 on
				// null or on an exception.
				public void SpeedRateDeceleration3FactoryReset()
				{
						try
						{
								SpeedRateDeceleration3 = File.SolderaProduct.CVs.SpeedRateDeceleration3 ?? 24;
						}
						catch (Exception)
						{
								SpeedRateDeceleration3 = 24;
						}
				}
				#endregion

				#region IEmergencyBrakeDeceleration1

				// Emergency braking deceleration is gated on IEmergencyBrakeDeceleration. With no
				// stored value, the getter below reads 0 rather than a nonzero default.
				public virtual bool HasEmergencyBrakeDeceleration =>
						DecoderInternal is IEmergencyBrakeDeceleration decoder ? decoder.HasEmergencyBrakeDeceleration : default;

				public byte EmergencyBrakeDeceleration
				{
						get => File.Behavior.EmergencyBrakeDeceleration ?? default;
						set
						{
								File.Behavior.EmergencyBrakeDeceleration = value;
								if (DecoderInternal is IEmergencyBrakeDeceleration decoder)
								{
										decoder.EmergencyBrakeDeceleration = value;
								}
						}
				}

				public double EmergencyBrakeDecelerationMultiplier =>
						DecoderInternal is IEmergencyBrakeDeceleration decoder ? decoder.EmergencyBrakeDecelerationMultiplier : 0.3922;

				public uint EmergencyBrakeDecelerationMaximum =>
						DecoderInternal is IEmergencyBrakeDeceleration decoder ? decoder.EmergencyBrakeDecelerationMaximum : 255u;

				public ConfigurationVariable[] EmergencyBrakeDecelerationCv =>
						DecoderInternal is IEmergencyBrakeDeceleration decoder ? decoder.EmergencyBrakeDecelerationCv : default;

				// The two fallbacks differ here. A null product default resets the value to 0,
				// while an exception during the lookup resets it to 24.
				public void EmergencyBrakeDecelerationFactoryReset()
				{
						try
						{
								EmergencyBrakeDeceleration = File.SolderaProduct.CVs.EmergencyBrakeDeceleration ?? default(byte);
						}
						catch (Exception)
						{
								EmergencyBrakeDeceleration = 24;
						}
				}

				#endregion

				#region IWatchdog

				// Watchdog limits are gated on IWatchdog, and each one is stored in File.Behavior
				// before it is forwarded.
				public virtual bool HasWatchdog =>
						DecoderInternal is IWatchdog decoder ? decoder.HasWatchdog : default;

				public virtual bool HasWatchdogTemperature =>
						DecoderInternal is IWatchdog decoder ? decoder.HasWatchdogTemperature : default;

				public virtual byte WatchdogTemperature
				{
						// 165 is both the read fallback and the value
						// WatchdogTemperatureFactoryReset assigns.
						get => File.Behavior.WatchdogTemperature ?? 165;
						set
						{
								File.Behavior.WatchdogTemperature = value;
								if (DecoderInternal is IWatchdog decoder)
								{
										decoder.WatchdogTemperature = value;
								}
						}
				}

				// Without an IWatchdog decoder, the temperature range falls back to a maximum of
				// 1, a multiplier of 1 and an offset of 0. This differs from the 255 maximum used
				// for the speed rates.
				public virtual uint WatchdogTemperatureMaximum =>
						DecoderInternal is IWatchdog decoder ? decoder.WatchdogTemperatureMaximum : 1u;

				public virtual double WatchdogTemperatureMultiplier =>
						DecoderInternal is IWatchdog decoder ? decoder.WatchdogTemperatureMultiplier : 1d;

				public virtual double WatchdogTemperatureOffset =>
						DecoderInternal is IWatchdog decoder ? decoder.WatchdogTemperatureOffset : default;

				public virtual ConfigurationVariable[] WatchdogTemperatureCv =>
						DecoderInternal is IWatchdog decoder ? decoder.WatchdogTemperatureCv : default;

				// Unlike the speed-rate resets, this reset consults no product default. It sets
				// 165 through the setter, which also updates an IWatchdog decoder.
				public virtual void WatchdogTemperatureFactoryReset()
				{
						WatchdogTemperature = 165;
				}

				public virtual bool HasWatchdogAuxiliaryCurrent =>
						DecoderInternal is IWatchdog decoder ? decoder.HasWatchdogAuxiliaryCurrent : default;

				// Holds the auxiliary-current limit. It reads 15 when unset and has no
				// factory-reset method in this section.
				public virtual byte WatchdogAuxiliaryCurrent
				{
						get => File.Behavior.WatchdogAuxiliaryCurrent ?? 15;
						set
						{
								File.Behavior.WatchdogAuxiliaryCurrent = value;
								if (DecoderInternal is IWatchdog decoder)
								{
										decoder.WatchdogAuxiliaryCurrent = value;
								}
						}
				}

				// Without an IWatchdog decoder, this uses the same fallback maximum of 1 as the
				// temperature limit.
				public virtual uint WatchdogAuxiliaryCurrentMaximum =>
						DecoderInternal is IWatchdog decoder ? decoder.WatchdogAuxiliaryCurrentMaximum : 1u;
				#endregion
		}
}
