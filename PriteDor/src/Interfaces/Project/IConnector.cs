/*
 * Describes one connector of a decoder project as a flat set of settings, and extends
 * INotifyPropertyChanged so bindings can observe them when an implementation raises the event.
 * Most settings share one shape: a bool Has... getter, a value, and a ConfigurationVariable array
 * exposed through a ...Cv getter. Byte and uint values add a read-only ...Maximum and
 * ...Multiplier. Turn-on effects, light effects, effect parameters, blink generators, steam values
 * and auto-off appear twice, as a first set and a numbered second set with the same members.
 */
using System.ComponentModel;
using BrilaTor.Enums;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project
{
	/// <summary>
	/// The interface declares no methods beyond two factory resets and adds the PropertyChanged
	/// event through its base interface.
	/// </summary>
	public interface IConnector : INotifyPropertyChanged
	{
		/// <summary>
		/// Name is an eConnectorName enum value and NameString its string companion, both
		/// read-only; only Description is settable here.
		/// </summary>
		eConnectorName Name { get; }
		string NameString { get; }
		string Description { get; set; }

		/// <summary>
		/// The eight Has getters are read-only and sit beside eight settable Is flags of the same
		/// type names.
		/// </summary>
		bool HasConnectorTypeOff { get; }
		bool HasConnectorTypeLogic { get; }
		bool HasConnectorTypeSusi { get; }
		bool HasConnectorTypeCoupling { get; }
		bool HasConnectorTypeLight { get; }
		bool HasConnectorTypeMotor { get; }
		bool HasConnectorTypeServo { get; }
		bool HasConnectorTypeSteam { get; }

		/// <summary>
		/// Nothing in the interface ties these eight flags together; any rule that only one may be
		/// true lives in the implementation.
		/// </summary>
		bool IsConnectorTypeOff { get; set; }
		bool IsConnectorTypeLogic { get; set; }
		bool IsConnectorTypeSusi { get; set; }
		bool IsConnectorTypeCoupling { get; set; }
		bool IsConnectorTypeLight { get; set; }
		bool IsConnectorTypeMotor { get; set; }
		bool IsConnectorTypeServo { get; set; }
		bool IsConnectorTypeSteam { get; set; }

		/// <summary>
		/// These arrays are declared in a different order from the flags above, with Light before
		/// Coupling and Steam before Servo and Motor, so match them by name, not by position.
		/// </summary>
		ConfigurationVariable[] IsConnectorTypeOffCv { get; }
		ConfigurationVariable[] IsConnectorTypeLogicCv { get; }
		ConfigurationVariable[] IsConnectorTypeSusiCv { get; }
		ConfigurationVariable[] IsConnectorTypeLightCv { get; }
		ConfigurationVariable[] IsConnectorTypeCouplingCv { get; }
		ConfigurationVariable[] IsConnectorTypeSteamCv { get; }
		ConfigurationVariable[] IsConnectorTypeServoCv { get; }
		ConfigurationVariable[] IsConnectorTypeMotorCv { get; }

		/// <summary>
		/// Dim1 and Dim2 are bytes, so whatever Dim1Maximum or Dim2Maximum report, a stored value
		/// can only span 0 to 255.
		/// </summary>
		bool HasDim1 { get; }
		byte Dim1 { get; set; }
		ConfigurationVariable[] Dim1Cv { get; }
		uint Dim1Maximum { get; }
		double Dim1Multiplier { get; }
		bool HasDim2 { get; }
		byte Dim2 { get; set; }
		ConfigurationVariable[] Dim2Cv { get; }
		uint Dim2Maximum { get; }
		double Dim2Multiplier { get; }


		/// <summary>
		/// Each blink-generator set pairs a bool cross flag with a byte index, and each of the two
		/// has its own ConfigurationVariable array.
		/// </summary>
		bool HasExtendedBlinkGeneratorCross { get; }
		bool IsExtendedBlinkGeneratorCross { get; set; }
		ConfigurationVariable[] IsExtendedBlinkGeneratorCrossCv { get; }
		byte ExtendedBlinkGeneratorIndex { get; set; }
		ConfigurationVariable[] ExtendedBlinkGenertatorPickerCv { get; }

		/// <summary>
		/// The second blink-generator set mirrors the first member for member under names carrying
		/// a 2.
		/// </summary>
		bool HasExtendedBlinkGenerator2Cross { get; }
		bool IsExtendedBlinkGenerator2Cross { get; set; }
		ConfigurationVariable[] IsExtendedBlinkGenerator2CrossCv { get; }
		byte ExtendedBlinkGenerator2Index { get; set; }
		ConfigurationVariable[] ExtendedBlinkGenertator2PickerCv { get; }

		/// <summary>
		/// The chosen effect is one eConnectorTurnOnEffect, and PossibleTurnOnEffects is a separate
		/// array holding the values offered for this connector.
		/// </summary>
		bool HasTurnOnEffect { get; }
		eConnectorTurnOnEffect TurnOnEffect { get; set; }
		eConnectorTurnOnEffect[] PossibleTurnOnEffects { get; }
		ConfigurationVariable[] TurnOnEffectCv { get; }

		/// <summary>
		/// Unlike the byte settings, an effect parameter is a double with both a Minimum and a
		/// Maximum, plus a Multiplier and a read-only Translation string.
		/// </summary>
		bool HasCurrentLightEffectParameter1 { get; }
		string CurrentLightEffectParameter1Translation { get; }
		double CurrentLightEffectParameter1Minimum { get; }
		double CurrentLightEffectParameter1Maximum { get; }
		double CurrentLightEffectParameter1 { get; set; }
		double CurrentLightEffectParameter1Multiplier { get; }
		ConfigurationVariable[] CurrentLightEffectParameter1Cv { get; }
		
		/// <summary>
		/// The second parameter repeats the first parameter's getters exactly, so code handling one
		/// can be reused for the other by swapping names.
		/// </summary>
		bool HasCurrentLightEffectParameter2 { get; }
		string CurrentLightEffectParameter2Translation { get; }
		double CurrentLightEffectParameter2Minimum { get; }
		double CurrentLightEffectParameter2Maximum { get;  }
		double CurrentLightEffectParameter2 { get; set; }
		double CurrentLightEffectParameter2Multiplier { get; }
		ConfigurationVariable[] CurrentLightEffectParameter2Cv { get; }

		/// <summary>
		/// The second turn-on effect has its own list of offered values in PossibleTurnOnEffects2,
		/// separate from PossibleTurnOnEffects.
		/// </summary>
		bool HasTurnOnEffect2 { get; }
		eConnectorTurnOnEffect TurnOnEffect2 { get; set; }
		eConnectorTurnOnEffect[] PossibleTurnOnEffects2 { get; }
		ConfigurationVariable[] TurnOnEffect2Cv { get; }
		
		/// <summary>
		/// Parameters of the second effect follow the same double shape as those of the first, each
		/// with its own array.
		/// </summary>
		bool HasCurrentLightEffect2Parameter1 { get; }
		string CurrentLightEffect2Parameter1Translation { get; }
		double CurrentLightEffect2Parameter1Minimum { get; }
		double CurrentLightEffect2Parameter1Maximum { get; }
		double CurrentLightEffect2Parameter1 { get; set; }
		double CurrentLightEffect2Parameter1Multiplier { get; }
		ConfigurationVariable[] CurrentLightEffect2Parameter1Cv { get; }
		bool HasCurrentLightEffect2Parameter2 { get; }
		string CurrentLightEffect2Parameter2Translation { get; }
		double CurrentLightEffect2Parameter2Minimum { get; }
		double CurrentLightEffect2Parameter2Maximum { get; }
		double CurrentLightEffect2Parameter2 { get; set; }
		double CurrentLightEffect2Parameter2Multiplier { get; }
		ConfigurationVariable[] CurrentLightEffect2Parameter2Cv { get; }

		/// <summary>
		/// LightEffect uses the eConnectorEffect enum, a different type from the turn-on effects,
		/// with offered values in PossibleLightEffects.
		/// </summary>
		bool HasLightEffect { get; }
		eConnectorEffect LightEffect { get; set; }
		eConnectorEffect[] PossibleLightEffects { get; }
		ConfigurationVariable[] LightEffectCv { get; }

		bool HasLightEffect2 { get; }
		eConnectorEffect LightEffect2 { get; set; }
		eConnectorEffect[] PossibleLightEffects2 { get; }
		ConfigurationVariable[] LightEffect2Cv { get; }

		/// <summary>
		/// Coupling has a single PWM setting in the usual byte, Maximum, Multiplier and
		/// ConfigurationVariable array shape.
		/// </summary>
		bool HasCouplingPwmActivating { get; }
		byte CouplingPwmActivating { get; set; }
		ConfigurationVariable[] CouplingPwmActivatingCv { get; }
		uint CouplingPwmActivatingMaximum { get; }
		double CouplingPwmActivatingMultiplier { get; }

		/// <summary>
		/// The two servo positions and the servo speed each form a full byte group with their own
		/// Has guard.
		/// </summary>
		bool HasServoPositionA { get; }
		byte ServoPositionA { get; set; }
		ConfigurationVariable[] ServoPositionACv { get; }
		uint ServoPositionAMaximum { get; }
		double ServoPositionAMultiplier { get; }
		bool HasServoPositionB { get; }
		byte ServoPositionB { get; set; }
		ConfigurationVariable[] ServoPositionBCv { get; }
		uint ServoPositionBMaximum { get; }
		double ServoPositionBMultiplier { get; }
		bool HasServoSpeed { get; }
		byte ServoSpeed { get; set; }
		ConfigurationVariable[] ServoSpeedCv { get; }
		uint ServoSpeedMaximum { get; }
		double ServoSpeedMultiplier { get; }

		/// <summary>
		/// IsSteamActivityRegulated and IsSteamPwmBasedOnLoad have no second copy, while PWM
		/// activating, load, load threshold, drive and speed threshold each repeat below with a 2
		/// suffix.
		/// </summary>
		bool HasSteamActivityRegulated { get; }
		bool IsSteamActivityRegulated { get; set; }
		ConfigurationVariable[] IsSteamActivityRegulatedCv { get; }
		bool HasSteamPwmActivating { get; }
		byte SteamPwmActivating { get; set; }
		ConfigurationVariable[] SteamPwmActivatingCv { get; }
		uint SteamPwmActivatingMaximum { get; }
		double SteamPwmActivatingMultiplier { get; }
		bool HasSteamPwmLoad { get; }
		byte SteamPwmLoad { get; set; }
		ConfigurationVariable[] SteamPwmLoadCv { get; }
		uint SteamPwmLoadMaximum { get; }
		double SteamPwmLoadMultiplier { get; }
		bool HasSteamPwmBasedOnLoad { get; }
		bool IsSteamPwmBasedOnLoad { get; set; }
		ConfigurationVariable[] IsSteamPwmBasedOnLoadCv { get; }
		bool HasSteamLoadThreshold { get; }
		byte SteamLoadThreshold { get; set; }
		ConfigurationVariable[] SteamLoadThresholdCv { get; }
		uint SteamLoadThresholdMaximum { get; }
		double SteamLoadThresholdMultiplier { get; }
		bool HasSteamPwmDrive { get; }
		byte SteamPwmDrive { get; set; }
		ConfigurationVariable[] SteamPwmDriveCv { get; }
		uint SteamPwmDriveMaximum { get; }
		double SteamPwmDriveMultiplier { get; }
		bool HasSteamSpeedThreshold { get; }
		byte SteamSpeedThreshold { get; set; }
		ConfigurationVariable[] SteamSpeedThresholdCv { get; }
		uint SteamSpeedThresholdMaximum { get; }
		double SteamSpeedThresholdMultiplier { get; }
		bool HasSteamPwmActivating2 { get; }
		byte SteamPwmActivating2 { get; set; }
		ConfigurationVariable[] SteamPwmActivating2Cv { get; }
		uint SteamPwmActivating2Maximum { get; }
		double SteamPwmActivating2Multiplier { get; }
		bool HasSteamPwmLoad2 { get; }
		byte SteamPwmLoad2 { get; set; }
		ConfigurationVariable[] SteamPwmLoad2Cv { get; }
		uint SteamPwmLoad2Maximum { get; }
		double SteamPwmLoad2Multiplier { get; }
		bool HasSteamLoadThreshold2 { get; }
		byte SteamLoadThreshold2 { get; set; }
		ConfigurationVariable[] SteamLoadThreshold2Cv { get; }
		uint SteamLoadThreshold2Maximum { get; }
		double SteamLoadThreshold2Multiplier { get; }
		bool HasSteamPwmDrive2 { get; }
		byte SteamPwmDrive2 { get; set; }
		ConfigurationVariable[] SteamPwmDrive2Cv { get; }
		uint SteamPwmDrive2Maximum { get; }
		double SteamPwmDrive2Multiplier { get; }
		bool HasSteamSpeedThreshold2 { get; }
		byte SteamSpeedThreshold2 { get; set; }
		ConfigurationVariable[] SteamSpeedThreshold2Cv { get; }
		uint SteamSpeedThreshold2Maximum { get; }
		double SteamSpeedThreshold2Multiplier { get; }

		/// <summary>
		/// The motor settings are three byte groups, for PWM, start-up time and stopping time.
		/// </summary>
		bool HasMotorPwm { get; }
		byte MotorPwm { get; set; }
		ConfigurationVariable[] MotorPwmCv { get; }
		uint MotorPwmMaximum { get; }
		double MotorPwmMultiplier { get; }
		bool HasMotorStartUpTime { get; }
		byte MotorStartUpTime { get; set; }
		ConfigurationVariable[] MotorStartUpTimeCv { get; }
		uint MotorStartUpTimeMaximum { get; }
		double MotorStartUpTimeMultiplier { get; }
		bool HasMotorStoppingTime { get; }
		byte MotorStoppingTime { get; set; }
		ConfigurationVariable[] MotorStoppingTimeCv { get; }
		uint MotorStoppingTimeMaximum { get; }
		double MotorStoppingTimeMultiplier { get; }

		/// <summary>
		/// This group is guarded by a Can getter rather than a Has getter, and its factory reset
		/// returns nothing, so the reset value is read back through EnabledAtDirectCurrent.
		/// </summary>
		bool CanEnabledAtDirectCurrent { get; }
		ConfigurationVariable[] EnabledAtDirectCurrentCv { get; }
		bool EnabledAtDirectCurrent { get; set; }
		void EnabledAtDirectCurrentFactoryReset();

		/// <summary>
		/// AutoOffTimeDirectional is a nullable eDirections, so null is a valid value distinct from
		/// every direction.
		/// </summary>
		bool HasAutoOff { get; }
		bool HasAutoOffTime { get; }
		bool IsAutoOffTimeEnabled { get; set; }
		ConfigurationVariable[] IsAutoOffTimeEnabledCv { get; }
		bool HasAutoOffTimeDirectional { get; }
		eDirections? AutoOffTimeDirectional { get; set; }
		ConfigurationVariable[] AutoOffTimeDirectionalCv { get; }
		/// <summary>
		/// The Stop, Slow and Fast flags each have their own Has guard and bool value but share the
		/// one AutoOffTimeSpeedDependentCv array.
		/// </summary>
		bool HasAutoOffTimeSpeedDependentStop { get; }
		bool AutoOffTimeSpeedDependentStopEnabled { get; set; }
		bool HasAutoOffTimeSpeedDependentSlow { get; }
		bool AutoOffTimeSpeedDependentSlowEnabled { get; set; }
		bool HasAutoOffTimeSpeedDependentFast { get; }
		bool AutoOffTimeSpeedDependentFastEnabled { get; set; }
		ConfigurationVariable[] AutoOffTimeSpeedDependentCv { get; }
		bool HasAutoOffTimeReOn { get; }
		bool AutoOffTimeReOn { get; set; }
		ConfigurationVariable[] AutoOffTimeReOnCv { get; }

		/// <summary>
		/// AutoOffTime is a uint rather than a byte, so its upper bound comes from
		/// AutoOffTimeMaximum and not from a 255 limit; AutoOffTimeFactoryReset covers this value.
		/// </summary>
		uint AutoOffTime { get; set; }
		uint AutoOffTimeMaximum { get; }
		double AutoOffTimeMultiplier { get; }
		ConfigurationVariable[] AutoOffTimeCv { get; }
		void AutoOffTimeFactoryReset();

		/// <summary>
		/// The second auto-off set mirrors the first member for member, including its own uint
		/// time, nullable direction and factory reset.
		/// </summary>
		bool HasAutoOff2 { get; }
		bool HasAutoOff2Time { get; }
		bool IsAutoOff2TimeEnabled { get; set; }
		ConfigurationVariable[] IsAutoOff2TimeEnabledCv { get; }
		bool HasAutoOff2TimeDirectional { get; }
		eDirections? AutoOff2TimeDirectional { get; set; }
		ConfigurationVariable[] AutoOff2TimeDirectionalCv { get; }
		bool HasAutoOff2TimeSpeedDependentStop { get; }
		bool AutoOff2TimeSpeedDependentStopEnabled { get; set; }
		bool HasAutoOff2TimeSpeedDependentSlow { get; }
		bool AutoOff2TimeSpeedDependentSlowEnabled { get; set; }
		bool HasAutoOff2TimeSpeedDependentFast { get; }
		bool AutoOff2TimeSpeedDependentFastEnabled { get; set; }
		ConfigurationVariable[] AutoOff2TimeSpeedDependentCv { get; }
		bool HasAutoOff2TimeReOn { get; }
		bool AutoOff2TimeReOn { get; set; }
		ConfigurationVariable[] AutoOff2TimeReOnCv { get; }
		uint AutoOff2Time { get; set; }
		uint AutoOff2TimeMaximum { get; }
		double AutoOff2TimeMultiplier { get; }
		ConfigurationVariable[] AutoOff2TimeCv { get; }
		void AutoOff2TimeFactoryReset();

		/// <summary>
		/// Each input setting pairs one selected enum value with a plural array of the values
		/// offered, such as ConnectorInputUsing beside ConnectorInputUsings.
		/// </summary>
		bool HasConnectorInputUsing { get; }
		eConnectorInputUsing ConnectorInputUsing { get; set; }
		eConnectorInputUsing[] ConnectorInputUsings { get; }
		ConfigurationVariable[] ConnectorInputUsingCv { get; }

		bool HasConnectorInputPullUpPullDown { get; }
		eConnectorInputPullUpPullDown ConnectorInputPullUpPullDown { get; set; }
		eConnectorInputPullUpPullDown[] ConnectorInputPullUpPullDowns { get; }
		ConfigurationVariable[] ConnectorInputPullUpPullDownCv { get; }

		bool HasConnectorInputTrigger { get; }
		eConnectorInputTrigger ConnectorInputTrigger { get; set; }
		eConnectorInputTrigger[] ConnectorInputTriggers { get; }
		ConfigurationVariable[] ConnectorInputTriggerCv { get; }
		/// <summary>
		/// The trigger timeout is typed int, with an int Maximum, where the other numeric groups
		/// use byte or uint values with uint maximums.
		/// </summary>
		bool HasConnectorInputTriggerTimeout { get; }
		int ConnectorInputTriggerTimeout { get; set; }
		int ConnectorInputTriggerTimeoutMaximum { get; }
		double ConnectorInputTriggerTimeoutMultiplier { get; }
		ConfigurationVariable[] ConnectorInputTriggerTimeoutCv { get; }
	}
}
