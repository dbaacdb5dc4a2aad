/*
 * Holds one record of configuration values as plain auto-properties with no logic, so reading or
 * writing any value has no side effects and no member depends on another. Nearly every scalar is a
 * nullable byte, ushort, uint or bool, so a missing value (null) stays distinct from a stored zero
 * or false. Setters keep whatever they are given. Any range, length or consistency rule between
 * related values, such as minimum against maximum, has to be enforced by the code that fills or
 * consumes the record.
 */
using System.Collections.Generic;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// A new instance is not all-null. SpeedSteps starts as an empty list, and LocomotiveName and
    /// TrainBusFirmwareId start as empty strings. Several text fields start with fixed words:
    /// "None", "Actual", "Desired", "Default", and "none" in lower case for
    /// DirectCurrentEngineControlUnit. UseAnalog, UseRailCom and
    /// IsAbcDisabledAgainstDirectionOfTravel start true, and the other initialized bools start
    /// false. LoadControlConfiguration, SoundSettingsSoundSpeedSteps, LocoPicInvertedFunctionKeys
    /// and RequestedSoundFirmware have no initializer and start null, so readers must check them
    /// before enumerating or indexing.
    /// </summary>
    public class CV
    {
        /// <summary>
        /// Gets or sets the locomotive name in UTF8 with a length of 64 characters.
        /// </summary>
        public string LocomotiveName { get; set; } = string.Empty;
        /// <summary>
        /// Gets or sets is DCC enabled.
        /// </summary>
        public bool? IsDccEnabled { get; set; }
        /// <summary>
        /// Gets or sets is Motorola enabled.
        /// </summary>
        public bool? IsMotorolaEnabled { get; set; }
        /// <summary>
        /// Gets or sets is Selectrix enabled.
        /// </summary>
        public bool? IsSelectrixEnabled { get; set; }
        /// <summary>
        /// Gets or sets is MFX enabled.
        /// </summary>
        public bool? IsMfxEnabled { get; set; }
        /// <summary>
        /// Gets or sets is Radio enabled.
        /// </summary>
        public bool? IsRadioEnabled { get; set; }
        /// <summary>
        /// Gets or sets is RailCom channel 1 enabled.
        /// </summary>
        public bool? IsRailComChannel1 { get; set; }
        /// <summary>
        /// Gets or sets is RailCom channel 2 enabled.
        /// </summary>
        public bool? IsRailComChannel2 { get; set; }
        /// <summary>
        /// Gets or sets is RailCom channel 1 automatically off.
        /// </summary>
        public bool? IsRailComChannel1AutoOff { get; set; }
        /// <summary>
        /// Gets or sets is DCC program address 3 used.
        /// </summary>
        public bool? UseDccProgAddress3 { get; set; }
        /// <summary>
        /// Gets or sets is to accept a DCC programming command without repetition.
        /// </summary>
        public bool? AcceptDccProgramingCommandWithoutRepeat { get; set; }
        /// <summary>
        /// Gets or sets is to use RailCom plus.
        /// </summary>
        public bool? UseRailComPlus { get; set; }
        /// <summary>
        /// Gets or sets the RailCom real speed factor.
        /// </summary>
        public byte? RailcomRealSpeedFactor { get; set; }
        /// <summary>
        /// Gets or sets is direct current enabled in general.
        /// </summary>
        public bool? IsDirectCurrentEnabled { get; set; }
        /// <summary>
        /// Gets or sets is alternating current enabled in general.
        /// </summary>
        public bool? IsAlternatingCurrentEnabled { get; set; }
        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        public ushort? Address { get; set; }
        /// <summary>
        /// Gets or sets is the Motorola address used.
        /// </summary>
        public bool? UseMotorolaAddressSecond { get; set; }
        /// <summary>
        /// Gets or sets is the third Motorola address used.
        /// </summary>
        public bool? UseMotorolaAddressThird { get; set; }
        /// <summary>
        /// Gets or sets the consist address.
        /// </summary>
        public byte? ConsistAddress { get; set; }
        /// <summary>
        /// Gets or sets the engine voltage minimum.
        /// </summary>
        public byte? EngineVoltageMinimum { get; set; }
        /// <summary>
        /// Gets or sets the engine voltage medium.
        /// </summary>
        public byte? EngineVoltageMedium { get; set; }
        /// <summary>
        /// Gets or sets the maximum engine voltage on reverse for secondary driving direction speed table (e.g. double-pole double-throw switch controlled shunting engines).
        /// </summary>
        public byte? EngineVoltageMaximumAlternativeForward { get; set; }
        /// <summary>
        /// Gets or sets the maximum engine voltage on reverse for first driving direction speed table (e.g. double-pole double-throw switch controlled shunting engines).
        /// </summary>
        public byte? EngineVoltageMaximumAlternativeBackward { get; set; }
        /// <summary>
        /// Gets or sets the analog current voltage minimum.
        /// </summary>
        public byte? AlternatingCurrentVoltageMinimum { get; set; }
        /// <summary>
        /// Gets or sets the analog current voltage maximum.
        /// </summary>
        public byte? AlternatingCurrentVoltageMaximum { get; set; }
        /// <summary>
        /// Gets or sets the analog current hysteresis.
        /// </summary>
        public byte? AlternatingCurrentHysteresis { get; set; }
        /// <summary>
        /// Gets or sets the analog current speed maximum.
        /// </summary>
        public byte? AlternatingCurrentSpeedMaximum { get; set; }
        /// <summary>
        /// Gets or sets is the DC engine control unit dynamic repeat rate used.
        /// </summary>
        public bool? UseDirectCurrentIsEngineControlUnitDynamicRepeatRate { get; set; }
        /// <summary>
        /// Gets or sets the packet timeout.
        /// </summary>
        public byte? PacketTimeout { get; set; }
        /// <summary>
        /// Gets or sets the acknowledger pulse length.
        /// </summary>
        public byte? AckPulseLength { get; set; }
        /// <summary>
        /// Gets or sets the power management start up time.
        /// </summary>
        public byte? PowerManagementStartUpTime { get; set; }
        /// <summary>
        /// Gets or sets the power management maximum time.
        /// </summary>
        public byte? PowerManagementMaxTime { get; set; }
        /// <summary>
        /// Gets or sets is the power battery charging enabled.
        /// </summary>
        public bool? IsPowerBatteryChargingEnabled { get; set; }
        /// <summary>
        /// Gets or sets is the power battery fast charging enabled.
        /// </summary>
        public bool? IsPowerBatteryFastChargingEnabled { get; set; }
        /// <summary>
        /// Gets or sets the engine voltage maximum.
        /// </summary>
        public byte? EngineVoltageMaximum { get; set; }
        /// <summary>
        /// Gets or sets the speed rate acceleration.
        /// </summary>
        public byte? SpeedRateAcceleration { get; set; }
        /// <summary>
        /// Gets or sets the speed rate acceleration 2.
        /// </summary>
        public byte? SpeedRateAcceleration2 { get; set; }
        /// <summary>
        /// Gets or sets the speed rate acceleration 3.
        /// </summary>
        public byte? SpeedRateAcceleration3 { get; set; }
        /// <summary>
        /// Gets or sets the speed rate deceleration.
        /// </summary>
        public byte? SpeedRateDeceleration { get; set; }
        /// <summary>
        /// Gets or sets the speed rate deceleration 2.
        /// </summary>
        public byte? SpeedRateDeceleration2 { get; set; }
        /// <summary>
        /// Gets or sets the speed rate deceleration 3.
        /// </summary>
        public byte? SpeedRateDeceleration3 { get; set; }
        /// <summary>
        /// Gets or sets the emergency brake deceleration.
        /// </summary>
        public byte? EmergencyBrakeDeceleration { get; set; }
        /// <summary>
        /// Gets or sets the analog ABC brake voltage difference.
        /// </summary>
        public byte? AbcBrakeVoltageDifference { get; set; }
        /// <summary>
        /// Gets or sets the analog ABC brake pause on direction change.
        /// </summary>
        public byte? AbcBrakePauseOnDirectionChange { get; set; }
        /// <summary>
        /// Gets or sets the analog ABC brake speed.
        /// </summary>
        public byte? AbcBrakeSpeed { get; set; }
        /// <summary>
        /// Gets or sets the wait time on direction change.
        /// </summary>
        public byte? WaitTimeOnDirectionChange { get; set; }
        /// <summary>
        /// Gets or sets is the NCE DCC 28 stop at DCC 128 Mode.
        /// </summary>
        public bool? NceAcceptDcc28StopAtDcc128Mode { get; set; }
        /// <summary>
        /// Gets or sets is the NCE DCC legacy command registrymode and paged mode.
        /// </summary>
        public bool? NceDccLegacyCommandRegistrymodeAndPagedMode { get; set; }
        /// <summary>
        /// Gets or sets the start stopp smallest acceleration.
        /// </summary>
        public byte? StartStoppSmallestAcceleration { get; set; }
        /// <summary>
        /// Gets or sets the constant braking distance speed threshold.
        /// </summary>
        public byte? ConstantBrakingDistanceSpeedThreshold { get; set; }
        /// <summary>
        /// Gets or sets the constant braking distance stopping distance.
        /// </summary>
        public byte? ConstantBrakingDistanceStoppingDistance { get; set; }
        /// <summary>
        /// Gets or sets the constant braking distance test function key.
        /// </summary>
        public byte? ConstantBrakingDistanceTestFunctionKey { get; set; }
        /// <summary>
        /// Gets or sets the constant braking distance speed.
        /// </summary>
        public byte? ConstantBrakingDistanceSpeed { get; set; }
        /// <summary>
        /// Gets or sets the constant braking distance calibration high speed.
        /// </summary>
        public byte? ConstantBrakingDistanceCalibrationHighSpeed { get; set; }
        /// <summary>
        /// Gets or sets the constant braking distance calibration slow speed.
        /// </summary>
        public byte? ConstantBrakingDistanceCalibrationSlowSpeed { get; set; }
        /// <summary>
        /// Gets or sets is the constant braking distance enabled at ABC.
        /// </summary>
        public bool? IsConstantBrakingDistanceEnabledAtABC { get; set; }
        /// <summary>
        /// Gets or sets is the constant braking distance enabled at DC.
        /// </summary>
        public bool? IsConstantBrakingDistanceEnabledAtDC { get; set; }
        /// <summary>
        /// Gets or sets is the constant braking distance enabled at DCC global.
        /// </summary>
        public bool? IsConstantBrakingDistanceEnabledAtDccGlobal { get; set; }
        /// <summary>
        /// Gets or sets is the constant braking distance enabled at DCC address.
        /// </summary>
        public bool? IsConstantBrakingDistanceEnabledAtDccAddress { get; set; }
        /// <summary>
        /// Gets or sets the constant braking distance alternative stopping distance.
        /// </summary>
        public byte? ConstantBrakingDistanceAlternativeStoppingDistance { get; set; }
        /// <summary>
        /// Gets or sets the constant braking distance maximum speed distance.
        /// </summary>
        public ushort? ConstantBrakingDistanceMaxSpeedDistance { get; set; }
        /// <summary>
        /// Gets or sets the constant braking distance slow speed distance.
        /// </summary>
        public ushort? ConstantBrakingDistanceSlowSpeedDistance { get; set; }
        /// <summary>
        /// Gets or sets the speed adjust acceleration.
        /// </summary>
        public byte? SpeedAdjustAcceleration { get; set; }
        /// <summary>
        /// Gets or sets the speed adjust deceleration.
        /// </summary>
        public byte? SpeedAdjustDeceleration { get; set; }
        /// <summary>
        /// Gets or sets the speed table.
        /// </summary>
        public byte? SpeedTable { get; set; }
        /// <summary>
        /// Gets or sets the speed step values.
        /// </summary>
        public List<byte?> SpeedSteps { get; set; } = new List<byte?>();
        /// <summary>
        /// Gets or sets the speed trim forward.
        /// </summary>
        public byte? SpeedTrimForward { get; set; }
        /// <summary>
        /// Gets or sets the speed trim reverse.
        /// </summary>
        public byte? SpeedTrimReverse { get; set; }
        /// <summary>
        /// Gets or sets is the analog convertion from 14 steps to 28 steps used.
        /// </summary>
        public bool? HasSpeedSteps28 { get; set; } = false;
        /// <summary>
        /// Gets or sets the load control zero offset slow.
        /// </summary>
        public byte? LoadControlZeroOffsetSlow { get; set; }
        /// <summary>
        /// Gets or sets the load control zero offset fast.
        /// </summary>
        public byte? LoadControlZeroOffsetFast { get; set; }
        /// <summary>
        /// Gets or sets is the load control used.
        /// </summary>
        public bool? UseLoadControl { get; set; }
        /// <summary>
        /// Gets or sets the load control zero hysteresis.
        /// </summary>
        public byte? LoadControlZeroHysteresis { get; set; }
        /// <summary>
        /// Gets or sets the load control sensitivity gradient.
        /// </summary>
        public byte? LoadControlSensitivityGradient { get; set; }
        /// <summary>
        /// Gets or sets the load control peak load threshold.
        /// </summary>
        public byte? LoadControlPeakloadThreshold { get; set; }
        /// <summary>
        /// Gets or sets the load control drive duration with peak load.
        /// </summary>
        public byte? LoadControlDriveDurationWithPeakload { get; set; }
        /// <summary>
        /// Gets or sets the load control configuration.
        /// </summary>
        public byte[] LoadControlConfiguration { get; set; }
        /// <summary>
        /// Gets or sets is the high PWM frequency used.
        /// </summary>
        public bool? UseHighPwmFrequency { get; set; }
        /// <summary>
        /// Gets or sets the blink generator on time.
        /// </summary>
        public byte? BlinkGeneratorOnTime { get; set; }
        /// <summary>
        /// Gets or sets the blink generator off time.
        /// </summary>
        public byte? BlinkGeneratorOffTime { get; set; }
        /// <summary>
        /// Gets or sets the blink generator2 on time.
        /// </summary>
        public byte? BlinkGenerator2OnTime { get; set; }
        /// <summary>
        /// Gets or sets the blink generator2 off time.
        /// </summary>
        public byte? BlinkGenerator2OffTime { get; set; }
        /// <summary>
        /// Gets or sets the blink generator3 on time.
        /// </summary>
        public byte? BlinkGenerator3OnTime { get; set; }
        /// <summary>
        /// Gets or sets the blink generator3 off time.
        /// </summary>
        public byte? BlinkGenerator3OffTime { get; set; }
        /// <summary>
        /// Gets or sets the blink generator4 on time.
        /// </summary>
        public byte? BlinkGenerator4OnTime { get; set; }
        /// <summary>
        /// Gets or sets the blink generator4 off time.
        /// </summary>
        public byte? BlinkGenerator4OffTime { get; set; }
        /// <summary>
        /// Gets or sets the fade time.
        /// </summary>
        public byte? FadeTime { get; set; }
        /// <summary>
        /// Gets or sets the fade on time.
        /// </summary>
        public byte? FadeOnTime { get; set; }
        /// <summary>
        /// Gets or sets the fade off time.
        /// </summary>
        public byte? FadeOffTime { get; set; }
        /// <summary>
        /// Gets or sets the energy saving lamp effect brightness.
        /// </summary>
        public byte? EnergySavingLampEffectBrightness { get; set; }
        /// <summary>
        /// Gets or sets the energy saving lamp effect on time.
        /// </summary>
        public byte? EnergySavingLampEffectOnTime { get; set; }
        /// <summary>
        /// Gets or sets the neon light flash time.
        /// </summary>
        public byte? NeonLightFlashTime { get; set; }
        /// <summary>
        /// Gets or sets the neon light flash count.
        /// </summary>
        public byte? NeonLightFlashCount { get; set; }
        /// <summary>
        /// Gets or sets the fireboxes flicker rhythm.
        /// </summary>
        public byte? FireboxesFlickerRhythm { get; set; }
        /// <summary>
        /// Gets or sets the fireboxes flicker brightness.
        /// </summary>
        public byte? FireboxesFlickerBrightness { get; set; }
        /// <summary>
        /// Gets or sets is the fireboxes flicker maximum brightness.
        /// </summary>
        public bool? IsFireboxesFlickerMaxBrightness { get; set; }
        /// <summary>
        /// Gets or sets the AUX auto off time.
        /// </summary>
        public byte? AuxAutoOffTime { get; set; }
        /// <summary>
        /// Gets or sets the coupling repeat.
        /// </summary>
        public byte? CouplingRepeat { get; set; }
        /// <summary>
        /// Gets or sets the coupling time activating.
        /// </summary>
        public byte? CouplingTimeActivating { get; set; }
        /// <summary>
        /// Gets or sets the coupling time holding.
        /// </summary>
        public byte? CouplingTimeHolding { get; set; }
        /// <summary>
        /// Gets or sets the coupling time break.
        /// </summary>
        public byte? CouplingTimeBreak { get; set; }
        /// <summary>
        /// Gets or sets the coupling pwm activating.
        /// </summary>
        public byte? CouplingPwmActivating { get; set; }
        /// <summary>
        /// Gets or sets the coupling pwm holding.
        /// </summary>
        public byte? CouplingPwmHolding { get; set; }
        /// <summary>
        /// Gets or sets the coupling current holding.
        /// </summary>
        public byte? CouplingCurrentHolding { get; set; }
        /// <summary>
        /// Gets or sets the shunting tango speed.
        /// </summary>
        public byte? ShuntingTangoSpeed { get; set; }
        /// <summary>
        /// Gets or sets the shunting tango time push.
        /// </summary>
        public byte? ShuntingTangoTimePush { get; set; }
        /// <summary>
        /// Gets or sets the shunting tango time pull connect.
        /// </summary>
        public byte? ShuntingTangoTimePullConnect { get; set; }
        /// <summary>
        /// Gets or sets the shunting tango time pull disconnect.
        /// </summary>
        public byte? ShuntingTangoTimePullDisconnect { get; set; }
        /// <summary>
        /// Gets or sets the shunting tango time pull.
        /// </summary>
        public byte? ShuntingTangoTimePull { get; set; }
        /// <summary>
        /// Gets or sets the smoke unit waiting time.
        /// </summary>
        public ushort? SmokeUnitWaitingTime { get; set; }
        /// <summary>
        /// Gets or sets the smoke unit starting time.
        /// </summary>
        public byte? SmokeUnitStartingTime { get; set; }
        /// <summary>
        /// Gets or sets the smoke unit load threshold.
        /// </summary>
        public byte? SmokeUnitLoadThreshold { get; set; }
        /// <summary>
        /// Gets or sets the connector used by the smoke unit.
        /// </summary>
        public string SmokeUnitConnector { get; set; } = "None";
        /// <summary>
        /// Gets or sets the smoke unit power management is PWM or stepped.
        /// </summary>
        public byte? SmokeUnitPwmDrivingMode { get; set; }
        /// <summary>
        /// Gets or sets the smoke unit power management in idle mode is PWM or stepped.
        /// </summary>
        public byte? SmokeUnitPwmIdleMode { get; set; }
        /// <summary>
        /// Gets or sets the smoke unit calibration wheel trigger in interval of N x 0.53 meters.
        /// </summary>
        public byte? SmokeUnitCalibrationWheelTrigger { get; set; }
        /// <summary>
        /// Gets or sets the time when the locomotive is going stop at the consumption marker in seconds.
        /// </summary>
        public byte? Consumption1Time { get; set; }
        /// <summary>
        /// Gets or sets the consumption1 train detector speed to imitate the locomotive is stopping at the detector.
        /// </summary>
        public byte? Consumption1EmptySpeed { get; set; }
        /// <summary>
        /// Gets or sets the servo1 position a value.
        /// </summary>
        public byte? Servo1PositionA { get; set; }
        /// <summary>
        /// Gets or sets the servo1 position b value.
        /// </summary>
        public byte? Servo1PositionB { get; set; }
        /// <summary>
        /// Gets or sets the servo1 speed value.
        /// </summary>
        public byte? Servo1Speed { get; set; }
        /// <summary>
        /// Gets or sets is position b the start position.
        /// </summary>
        public bool? Servo1PositionsSwapped { get; set; }
        /// <summary>
        /// Gets or sets the servo1 mapped connector.
        /// </summary>
        public string Servo1MappedConnector { get; set; } = "None";
        /// <summary>
        /// Gets or sets the servo1 mapped function key.
        /// </summary>
        public byte? Servo1MappedFunctionKey { get; set; }
        /// <summary>
        /// Gets or sets the servo1 value by rail com consumption mapping.
        /// </summary>
        public byte? Servo1ValueByRailComConsumption { get; set; }
        /// <summary>
        /// Gets or sets the servo1 value by DCC Anyalog channel mapping
        /// </summary>
        public byte? Servo1ValueByDccAnalogChannel { get; set; }
        /// <summary>
        /// Gets or sets is servo1 value by RailCom mapping enabled.
        /// </summary>
        public bool? IsServo1ValueByRailComConsumptionEnabled { get; set; }
        /// <summary>
        /// Gets or sets is servo1 value by DCC Analog channel mapping enabled.
        /// </summary>
        public bool? IsServo1ValueByDccAnalogChannelEnabled { get; set; }
        /// <summary>
        /// Gets or sets the servo2 position a value.
        /// </summary>
        public byte? Servo2PositionA { get; set; }
        /// <summary>
        /// Gets or sets the servo2 position b value.
        /// </summary>
        public byte? Servo2PositionB { get; set; }
        /// <summary>
        /// Gets or sets the servo2 speed value.
        /// </summary>
        public byte? Servo2Speed { get; set; }
        /// <summary>
        /// Gets or sets is position b the start position.
        /// </summary>
        public bool? Servo2PositionsSwapped { get; set; }
        /// <summary>
        /// Gets or sets the servo2 mapped connector.
        /// </summary>
        public string Servo2MappedConnector { get; set; } = "None";
        /// <summary>
        /// Gets or sets the servo2 mapped function key.
        /// </summary>
        public byte? Servo2MappedFunctionKey { get; set; }
        /// <summary>
        /// Gets or sets the servo2 value by rail com consumption mapping.
        /// </summary>
        public byte? Servo2ValueByRailComConsumption { get; set; }
        /// <summary>
        /// Gets or sets the servo2 value by DCC Analog channel mapping
        /// </summary>
        public byte? Servo2ValueByDccAnalogChannel { get; set; }
        /// <summary>
        /// Gets or sets is servo2 value by RailCom mapping enabled.
        /// </summary>
        public bool? IsServo2ValueByRailComConsumptionEnabled { get; set; }
        /// <summary>
        /// Gets or sets is servo2 value by DCC Analog channel mapping enabled.
        /// </summary>
        public bool? IsServo2ValueByDccAnalogChannelEnabled { get; set; }
        /// <summary>
        /// Gets or sets the servo3 position a value.
        /// </summary>
        public byte? Servo3PositionA { get; set; }
        /// <summary>
        /// Gets or sets the servo3 position b value.
        /// </summary>
        public byte? Servo3PositionB { get; set; }
        /// <summary>
        /// Gets or sets the servo3 speed value.
        /// </summary>
        public byte? Servo3Speed { get; set; }
        /// <summary>
        /// Gets or sets is position b the start position.
        /// </summary>
        public bool? Servo3PositionsSwapped { get; set; }
        /// <summary>
        /// Gets or sets the servo3 mapped connector.
        /// </summary>
        public string Servo3MappedConnector { get; set; } = "None";
        /// <summary>
        /// Gets or sets the servo3 mapped function key.
        /// </summary>
        public byte? Servo3MappedFunctionKey { get; set; }
        /// <summary>
        /// Gets or sets the servo3 value by rail com consumption mapping.
        /// </summary>
        public byte? Servo3ValueByRailComConsumption { get; set; }
        /// <summary>
        /// Gets or sets the servo3 value by DCC Analog channel mapping
        /// </summary>
        public byte? Servo3ValueByDccAnalogChannel { get; set; }
        /// <summary>
        /// Gets or sets is servo3 value by RailCom mapping enabled.
        /// </summary>
        public bool? IsServo3ValueByRailComConsumptionEnabled { get; set; }
        /// <summary>
        /// Gets or sets is servo3 value by DCC Analog channel mapping enabled.
        /// </summary>
        public bool? IsServo3ValueByDccAnalogChannelEnabled { get; set; }
        /// <summary>
        /// Gets or sets the servo4 position a value.
        /// </summary>
        public byte? Servo4PositionA { get; set; }
        /// <summary>
        /// Gets or sets the servo4 position b value.
        /// </summary>
        public byte? Servo4PositionB { get; set; }
        /// <summary>
        /// Gets or sets the servo4 speed value.
        /// </summary>
        public byte? Servo4Speed { get; set; }
        /// <summary>
        /// Gets or sets is position b the start position.
        /// </summary>
        public bool? Servo4PositionsSwapped { get; set; }
        /// <summary>
        /// Gets or sets the servo4 mapped connector.
        /// </summary>
        public string Servo4MappedConnector { get; set; } = "None";
        /// <summary>
        /// Gets or sets the servo4 mapped function key.
        /// </summary>
        public byte? Servo4MappedFunctionKey { get; set; }
        /// <summary>
        /// Gets or sets the servo4 value by rail com consumption mapping.
        /// </summary>
        public byte? Servo4ValueByRailComConsumption { get; set; }
        /// <summary>
        /// Gets or sets the servo4 value by DCC Analog channel mapping
        /// </summary>
        public byte? Servo4ValueByDccAnalogChannel { get; set; }
        /// <summary>
        /// Gets or sets is servo4 value by RailCom mapping enabled.
        /// </summary>
        public bool? IsServo4ValueByRailComConsumptionEnabled { get; set; }
        /// <summary>
        /// Gets or sets is servo4 value by DCC Analog channel mapping enabled.
        /// </summary>
        public bool? IsServo4ValueByDccAnalogChannelEnabled { get; set; }
        /// <summary>
        /// Gets or sets the servo5 position a value.
        /// </summary>
        public byte? Servo5PositionA { get; set; }
        /// <summary>
        /// Gets or sets the servo5 position b value.
        /// </summary>
        public byte? Servo5PositionB { get; set; }
        /// <summary>
        /// Gets or sets the servo5 speed value.
        /// </summary>
        public byte? Servo5Speed { get; set; }
        /// <summary>
        /// Gets or sets is position b the start position.
        /// </summary>
        public bool? Servo5PositionsSwapped { get; set; }
        /// <summary>
        /// Gets or sets the servo5 mapped connector.
        /// </summary>
        public string Servo5MappedConnector { get; set; } = "None";
        /// <summary>
        /// Gets or sets the servo5 mapped function key.
        /// </summary>
        public byte? Servo5MappedFunctionKey { get; set; }
        /// <summary>
        /// Gets or sets the servo5 value by rail com consumption mapping.
        /// </summary>
        public byte? Servo5ValueByRailComConsumption { get; set; }
        /// <summary>
        /// Gets or sets the servo5 value by DCC Analog channel mapping
        /// </summary>
        public byte? Servo5ValueByDccAnalogChannel { get; set; }
        /// <summary>
        /// Gets or sets is servo5 value by RailCom mapping enabled.
        /// </summary>
        public bool? IsServo5ValueByRailComConsumptionEnabled { get; set; }
        /// <summary>
        /// Gets or sets is servo5 value by DCC Analog channel mapping enabled.
        /// </summary>
        public bool? IsServo5ValueByDccAnalogChannelEnabled { get; set; }
        /// <summary>
        /// Gets or sets the servo6 position a value.
        /// </summary>
        public byte? Servo6PositionA { get; set; }
        /// <summary>
        /// Gets or sets the servo6 position b value.
        /// </summary>
        public byte? Servo6PositionB { get; set; }
        /// <summary>
        /// Gets or sets the servo6 speed value.
        /// </summary>
        public byte? Servo6Speed { get; set; }
        /// <summary>
        /// Gets or sets is position b the start position.
        /// </summary>
        public bool? Servo6PositionsSwapped { get; set; }
        /// <summary>
        /// Gets or sets the servo6 mapped connector.
        /// </summary>
        public string Servo6MappedConnector { get; set; } = "None";
        /// <summary>
        /// Gets or sets the servo6 mapped function key.
        /// </summary>
        public byte? Servo6MappedFunctionKey { get; set; }
        /// <summary>
        /// Gets or sets the servo6 value by rail com consumption mapping.
        /// </summary>
        public byte? Servo6ValueByRailComConsumption { get; set; }
        /// <summary>
        /// Gets or sets the servo6 value by DCC Analog channel mapping
        /// </summary>
        public byte? Servo6ValueByDccAnalogChannel { get; set; }
        /// <summary>
        /// Gets or sets is servo6 value by RailCom mapping enabled.
        /// </summary>
        public bool? IsServo6ValueByRailComConsumptionEnabled { get; set; }
        /// <summary>
        /// Gets or sets is servo6 value by DCC Analog channel mapping enabled.
        /// </summary>
        public bool? IsServo6ValueByDccAnalogChannelEnabled { get; set; }
        /// <summary>
        /// Gets or sets the speed detection identifier.
        /// </summary>
        public string LocoPicSpeedDetectionIdentifier { get; set; } = "Actual";
        /// <summary>
        /// Gets or sets the blink generator speed.
        /// </summary>
        public byte? BlinkGeneratorSpeed { get; set; }
        /// <summary>
        /// Gets or sets the kick pulse.
        /// </summary>
        public byte? KickPulse { get; set; }
        /// <summary>
        /// Gets or sets is the motor control theory enabled.
        /// </summary>
        public bool? MotorControlTheoryEnabled { get; set; }
        /// <summary>
        /// Gets or sets the source of the 100 % as value.
        /// </summary>
        public string MotorControlTheoryAnalogMaxSpeedRegulation { get; set; } = "None";
        /// <summary>
        /// Gets or sets is the min max adaptiv enabled.
        /// </summary>
        public bool? MotorControlTheoryIsMinMaxAdaptivEnabled { get; set; }
        /// <summary>
        /// Gets or sets is the MCT dynamic periode enabled.
        /// </summary>
        public bool? MotorControlTheoryIsDynamicPeriodeEnabled { get; set; }
        /// <summary>
        /// Gets or sets the MCT dynamic periode duration.
        /// </summary>
        public byte? MotorControlTheoryDynamicPeriodeDuration { get; set; }
        /// <summary>
        /// Gets or sets the MCT dynamic periode minimum speed.
        /// </summary>
        public byte? MotorControlTheoryDynamicPeriodeMinimumSpeed { get; set; }
        /// <summary>
        /// Gets or sets the MCT dynamic periode maximum speed.
        /// </summary>
        public byte? MotorControlTheoryDynamicPeriodeMaximumSpeed { get; set; }
        /// <summary>
        /// Gets or sets the MCT dynamic periode maximum duration.
        /// </summary>
        public byte? MotorControlTheoryDynamicPeriodeMaximumDuration { get; set; }
        /// <summary>
        /// Gets or sets the MCT offset.
        /// </summary>
        public byte? MotorControlTheoryOffset { get; set; }
        /// <summary>
        /// Gets or sets the MCT measurement gap EMF.
        /// </summary>
        public byte? MotorControlTheoryMeasurementGapEMF { get; set; }
        /// <summary>
        /// Gets or sets the MCT measurement offset BEMF.
        /// </summary>
        public byte? MotorControlTheoryMeasurementOffsetMotorBEMF { get; set; }
        /// <summary>
        /// Gets or sets the MCT proportional rising limit n-th degree digital.
        /// </summary>
        public byte? MotorControlTheoryProportionalRisingLimitDigital { get; set; }
        /// <summary>
        /// Gets or sets the MCT proportional rising limit n-th degree analog.
        /// </summary>
        public byte? MotorControlTheoryProportionalRisingLimitAnalog { get; set; }
        /// <summary>
        /// Gets or sets the minimum MCT PWM packet length.
        /// </summary>
        public byte? MotorControlTheoryMinimumPwmPacketLength { get; set; }
        /// <summary>
        /// Gets or sets the MCT proportional falling limit n-th degree digital.
        /// </summary>
        public byte? MotorControlTheoryProportionalFallingLimitDigital { get; set; }
        /// <summary>
        /// Gets or sets the MCT proportional falling limit n-th degree analog.
        /// </summary>
        public byte? MotorControlTheoryProportionalFallingLimitAnalog { get; set; }
        /// <summary>
        /// Gets or sets the MCT offset fast push down.
        /// </summary>
        public byte? MotorControlTheoryOffsetFastPushDown { get; set; }
        /// <summary>
        /// Gets or sets the MCT damping when slipping.
        /// </summary>
        public byte? MotorControlTheoryDampingWhenSlipping { get; set; }
        /// <summary>
        /// Gets or sets is the MCT SX enabled.
        /// </summary>
        public bool? MotorControlTheoryIsSXEnabled { get; set; }
        /// <summary>
        /// Gets or sets is the MCT PID enabled.
        /// </summary>
        public bool? MotorControlTheoryIsPIDEnabled { get; set; }
        /// <summary>
        /// Gets or sets the MCT pid constant P.
        /// </summary>
        public byte? MotorControlTheoryPIDConstantP { get; set; }
        /// <summary>
        /// Gets or sets the MCT pid constant I.
        /// </summary>
        public byte? MotorControlTheoryPIDConstantI { get; set; }
        /// <summary>
        /// Gets or sets the MCT pid constant D.
        /// </summary>
        public byte? MotorControlTheoryPIDConstantD { get; set; }
        /// <summary>
        /// Gets or sets is to increase the minimum control voltage in the MCT control.
        /// </summary>
        public bool? MotorControlTheoryIncreaseMinimumControlVoltage { get; set; }
        /// <summary>
        /// Gets or sets is the MCT slower automatic adaptation of parameter P enabled.
        /// </summary>
        public bool? MotorControlSlowerAutomaticAdaptationOfParameterP { get; set; }
        /// <summary>
        /// Gets or sets is the motor disabled.
        /// </summary>
        public bool? MotorControlDisableMotor { get; set; }
        /// <summary>
        /// Gets or sets the MCT flattening characteristic curve near target speed.
        /// </summary>
        public byte? MotorControlFlatteningCharacteristicCurveNearTargetSpeed { get; set; }
        /// <summary>
        /// Gets or sets the lissy.
        /// </summary>
        public byte? Lissy { get; set; }
        /// <summary>
        /// Gets or sets the RailCom locomotive type.
        /// </summary>
        public uint? RailComLocomotiveType { get; set; }
        /// <summary>
        /// Gets or sets the RailCom locomotive icon.
        /// </summary>
        public uint? RailComLocomotiveIcon { get; set; }
        /// <summary>
        /// Gets or sets the programing lock.
        /// </summary>
        public byte? ProgramingLock { get; set; }
        /// <summary>
        /// Gets or sets the MFX locomotive icon.
        /// </summary>
        public uint? MfxLocomotiveIcon { get; set; }
        /// <summary>
        /// Gets or sets the sound settings volume default.
        /// </summary>
        public byte? SoundSettingsVolumeDefault { get; set; }
        /// <summary>
        /// Gets or sets the sound settings volume minimum.
        /// </summary>
        public byte? SoundSettingsVolumeMinimum { get; set; }
        /// <summary>
        /// Gets or sets the sound settings volume step1.
        /// </summary>
        public byte? SoundSettingsVolumeStep1 { get; set; }
        /// <summary>
        /// Gets or sets the sound settings volume step2.
        /// </summary>
        public byte? SoundSettingsVolumeStep2 { get; set; }
        /// <summary>
        /// Gets or sets the sound settings volume step3.
        /// </summary>
        public byte? SoundSettingsVolumeStep3 { get; set; }
        /// <summary>
        /// Gets or sets the sound settings volume maximum.
        /// </summary>
        public byte? SoundSettingsVolumeMaximum { get; set; }
        /// <summary>
        /// Gets or sets the sound settings randomizer minimum.
        /// </summary>
        public byte? SoundSettingsRandomizerMinimum { get; set; }
        /// <summary>
        /// Gets or sets the sound settings randomizer maximum.
        /// </summary>
        public byte? SoundSettingsRandomizerMaximum { get; set; }
        /// <summary>
        /// Gets or sets the sound settings sound trigger offset.
        /// </summary>
        public byte? SoundSettingsSoundTriggerOffset { get; set; }
        /// <summary>
        /// Gets or sets the sound settings sound trigger gain.
        /// </summary>
        public byte? SoundSettingsSoundTriggerGain { get; set; }
        /// <summary>
        /// Gets or sets the sound settings pitch minimum.
        /// </summary>
        public byte? SoundSettingsPitchMinimum { get; set; }
        /// <summary>
        /// Gets or sets the sound settings pitch maximum.
        /// </summary>
        public byte? SoundSettingsPitchMaximum { get; set; }
        /// <summary>
        /// Gets or sets the sound settings noise gate threshold close.
        /// </summary>
        public byte? SoundSettingsNoiseGateThresholdClose { get; set; }
        /// <summary>
        /// Gets or sets the sound settings noise gate threshold open.
        /// </summary>
        public byte? SoundSettingsNoiseGateThresholdOpen { get; set; }
        /// <summary>
        /// Gets or sets the sound settings noise gate attack.
        /// </summary>
        public byte? SoundSettingsNoiseGateAttack { get; set; }
        /// <summary>
        /// Gets or sets the sound settings noise gate release.
        /// </summary>
        public byte? SoundSettingsNoiseGateRelease { get; set; }
        /// <summary>
        /// Gets or sets the sound settings ducking attack.
        /// </summary>
        public byte? SoundSettingsDuckingAttack { get; set; }
        /// <summary>
        /// Gets or sets the sound settings ducking release.
        /// </summary>
        public byte? SoundSettingsDuckingRelease { get; set; }
        /// <summary>
        /// Gets or sets is the sound settings enable drive stop.
        /// </summary>
        public bool? IsSoundSettingsEnableDriveStop { get; set; }
        /// <summary>
        /// Gets or sets is the sound settings enable drive slow.
        /// </summary>
        public bool? IsSoundSettingsEnableDriveSlow { get; set; }
        /// <summary>
        /// Gets or sets is the sound settings enable drive hold.
        /// </summary>
        public bool? IsSoundSettingsEnableDriveHold { get; set; }
        /// <summary>
        /// Gets or sets is the sound settings enable drive lock.
        /// </summary>
        public bool? IsSoundSettingsEnableDriveLock { get; set; }
        /// <summary>
        /// Gets or sets is the sound settings enable coupling.
        /// </summary>
        public bool? IsSoundSettingsEnableCoupling { get; set; }
        /// <summary>
        /// Gets or sets is the sound settings enable drive lock analog.
        /// </summary>
        public bool? IsSoundSettingsEnableDriveLockAnalog { get; set; }
        /// <summary>
        /// Gets or sets the sound settings speed curve squeal.
        /// </summary>
        public byte? SoundSettingsSpeedCurveSqueal { get; set; }
        /// <summary>
        /// Gets or sets the sound settings speed brake noise.
        /// </summary>
        public byte? SoundSettingsSpeedBrakeNoise { get; set; }
        /// <summary>
        /// Gets or sets the sound settings sound speed steps.
        /// </summary>
        public List<byte> SoundSettingsSoundSpeedSteps { get; set; }
        /// <summary>
        /// Gets or sets the sound setting function key for sound fader.
        /// </summary>
        public ushort? SoundSettingsFunctionKeyForSoundFader { get; set; }
        /// <summary>
        /// Gets or sets the sound setting function key for volume control.
        /// </summary>
        public ushort? SoundSettingsFunctionKeyForVolumeControl { get; set; }
        /// <summary>
        /// Gets or sets the sound settings count gears.
        /// </summary>
        public byte? SoundSettingsCountGears { get; set; }
        /// <summary>
        /// Gets or sets the sound settings count cylinders.
        /// </summary>
        public byte? SoundSettingsCountCylinders { get; set; }
        /// <summary>
        /// Gets or sets is the intellimatic enabled.
        /// </summary>
        public bool? IntellimaticEnabled { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI addtionaly used as auxiliaries.
        /// </summary>
        public bool? UseSusiAsAuxiliaries { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI as sensor interface used.
        /// </summary>
        public bool? UseSusiAsSensor { get; set; }
        /// <summary>
        /// Gets or sets the firmware string.
        /// </summary>
        public string RequestedSoundFirmware { get; set; }
        /// <summary>
        /// Gets or sets the custom variable.
        /// </summary>
        public byte? SoundSettingsCustomerVariable { get; set; }
        /// <summary>
        /// Gets or sets is the locomotive has a A7 sound.
        /// </summary>
        public bool? LocoPicHasA7 { get; set; }
        /// <summary>
        /// Gets or sets is the locomotive has inverted function keys.
        /// </summary>
        public bool? LocoPicHasInvertedFunctionKeys { get; set; }
        /// <summary>
        /// Gets or sets the inverted function keys.
        /// </summary>       
        public string[] LocoPicInvertedFunctionKeys { get; set; }
        /// <summary>
        /// Gets or sets the function key event trigger1.
        /// </summary>
        public byte? FunctionKeyEventTrigger1 { get; set; }
        /// <summary>
        /// Gets or sets the function key event trigger2.
        /// </summary>
        public byte? FunctionKeyEventTrigger2 { get; set; }
        /// <summary>
        /// Gets or sets the watchdog temperature.
        /// </summary>
        public byte? WatchdogTemperature { get; set; }
        /// <summary>
        /// Gets or sets the watchdog auxiliary current.
        /// </summary>
        public byte? WatchdogAuxiliaryCurrent { get; set; }
        /// <summary>
        /// Gets or sets the watchdog engine.
        /// </summary>
        public byte? WatchdogEngine { get; set; }
        /// <summary>
        /// Gets or sets is the analog motor control theory enabled.
        /// </summary>
        public bool? MotorControlTheoryAnalogEnabled { get; set; }
        /// <summary>
        /// Gets or sets the analog motor control theory type.
        /// </summary>
        public string MotorControlTheoryAnalog { get; set; } = "None";
        /// <summary>
        /// Gets or sets is the MCT analog SX enabled.
        /// </summary>
        public bool? MotorControlTheoryAnalogIsSXEnabled { get; set; }
        /// <summary>
        /// Gets or sets is the MCT analog PID enabled.
        /// </summary>
        public bool? MotorControlTheoryAnalogIsPIDEnabled { get; set; }
        /// <summary>
        /// Gets or sets is the MCT analog dynamic periode enabled.
        /// </summary>
        public bool? MotorControlTheoryAnalogIsDynamicPeriodeEnabled { get; set; }
        /// <summary>
        /// Gets or sets is the MCT motor type enabled.
        /// </summary>
        public bool? MotorControlTheoryIsMotorTypeEnabled { get; set; }
        /// <summary>
        /// Gets or sets is the MCT package width enabled.
        /// </summary>
        public bool? MotorControlTheoryIsPackageWidthEnabled { get; set; }
        /// <summary>
        /// Gets or sets is the MCT kick period enabled.
        /// </summary>
        public bool? MotorControlTheoryIsKPeriodEnabled { get; set; }
        /// <summary>
        /// Gets or sets the MCT analog hysteresis.
        /// </summary>
        public byte? MotorControlTheoryAnalogHysteresis { get; set; }
        /// <summary>
        /// Gets or sets the MCT analog max voltage.
        /// </summary>
        public byte? MotorControlTheoryAnalogMaxVoltage { get; set; }
        /// <summary>
        /// Gets or sets the analog voltage delta for sound.
        /// </summary>
        public byte? AnalogVolageDeltaSound { get; set; }
        /// <summary>
        /// Gets or sets the analog voltage delta for motor.
        /// </summary>
        public byte? AnalogVolageDeltaMotor { get; set; }
        /// <summary>
        /// Gets or sets the sound settings custom variable 2.
        /// </summary>
        public byte? SoundSettingsCustomerVariable2 { get; set; }
        /// <summary>
        /// Gets or sets the sound settings custom variable 3.
        /// </summary>
        public byte? SoundSettingsCustomerVariable3 { get; set; }
        /// <summary>
        /// Gets or sets the sound settings custom variable 4.
        /// </summary>
        public byte? SoundSettingsCustomerVariable4 { get; set; }
        /// <summary>
        /// Gets or sets the sound settings custom variable 5.
        /// </summary>
        public byte? SoundSettingsCustomerVariable5 { get; set; }
        /// <summary>
        /// Gets or sets the sound settings custom variable 6.
        /// </summary>
        public byte? SoundSettingsCustomerVariable6 { get; set; }
        /// <summary>
        /// Gets or sets the sound settings custom variable 7.
        /// </summary>
        public byte? SoundSettingsCustomerVariable7 { get; set; }
        /// <summary>
        /// Gets or sets the sound settings custom variable 8.
        /// </summary>
        public byte? SoundSettingsCustomerVariable8 { get; set; }
        /// <summary>
        /// Gets or sets is the sound settings volume regulation by poti enabled.
        /// </summary>
        public bool? SoundSettingsPotiVolumeRegulation { get; set; }
        /// <summary>
        /// Gets or sets the AUX auto off speed limit.
        /// </summary>
        public byte? AuxAutoOffSpeedLimit { get; set; }
        /// <summary>
        /// Gets or sets the SUSI settings package delay.
        /// </summary>
        public byte? SusiSettingsPackageDelay { get; set; }
        /// <summary>
        /// Gets or sets the SUSI settings transmission delay.
        /// </summary>
        public byte? SusiSettingsTransmissionDelay { get; set; }
        /// <summary>
        /// Gets or sets the SUSI settings transmission timeout.
        /// </summary>
        public byte? SusiSettingsTransmissionTimeout { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send speed target enabled.
        /// </summary>
        public bool? IsSusiSettingsSendSpeedTarget { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send speed actual enabled.
        /// </summary>
        public bool? IsSusiSettingsSendSpeedActual { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send speed legacy mode enabled.
        /// </summary>
        public bool? IsSusiSettingsSendSpeedLegacyMode { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send load enabled.
        /// </summary>
        public bool? IsSusiSettingsSendLoad { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send function group1 enabled.
        /// </summary>
        public bool? IsSusiSettingsSendFunctionGroup1 { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send function group2 enabled.
        /// </summary>
        public bool? IsSusiSettingsSendFunctionGroup2 { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send function group3 enabled.
        /// </summary>
        public bool? IsSusiSettingsSendFunctionGroup3 { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send function group4 enabled.
        /// </summary>
        public bool? IsSusiSettingsSendFunctionGroup4 { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send function group5 enabled.
        /// </summary>
        public bool? IsSusiSettingsSendFunctionGroup5 { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send function group6 enabled.
        /// </summary>
        public bool? IsSusiSettingsSendFunctionGroup6 { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send function group7 enabled.
        /// </summary>
        public bool? IsSusiSettingsSendFunctionGroup7 { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send function group8 enabled.
        /// </summary>
        public bool? IsSusiSettingsSendFunctionGroup8 { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI settings send function group9 enabled.
        /// </summary>
        public bool? IsSusiSettingsSendFunctionGroup9 { get; set; }
        /// <summary>
        /// Gets or sets the SUSI settings clock speed.
        /// </summary>
        public byte? SusiSettingsClockSpeed { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI evaluate state wait enabled.
        /// </summary>
        public bool? IsSusiEvaluateStateWait { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI evaluate state slow enabled.
        /// </summary>
        public bool? IsSusiEvaluateStateSlow { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI evaluate state hold enabled.
        /// </summary>
        public bool? IsSusiEvaluateStateHold { get; set; }
        /// <summary>
        /// Gets or sets is the SUSI evaluate state stop enabled.
        /// </summary>
        public bool? IsSusiEvaluateStateStop { get; set; }
        /// <summary>
        /// Gets or sets the SUSI state read interval.
        /// </summary>
        public byte? SusiStateReadInterval { get; set; }
        /// <summary>
        /// Gets or sets the SUSI stop function implementation.
        /// </summary>
        public string SusiStopFunctionImplementation { get; set; } = "Default";
        /// <summary>
        /// Gets or sets the train bus mapping alternative function 1.
        /// </summary>
        public byte? TrainBusMappingAlternativeFunction1 { get; set; }
        /// <summary>
        /// Gets or sets the train bus mapping alternative function 2.
        /// </summary>
        public byte? TrainBusMappingAlternativeFunction2 { get; set; }
        /// <summary>
        /// Gets or sets the train bus power lost timeout.
        /// </summary>
        public byte? TrainBusPowerLostTimeout { get; set; }
        /// <summary>
        /// Gets or sets is the train bus head off funciton keys enabled.
        /// </summary>
        public bool? TrainBusHasHeadOffFunctionKeys { get; set; }
        /// <summary>
        /// Gets or sets the train bus head off relevant function key for locomotive head 1.
        /// </summary>
        public byte? TrainBusMappingHeadOff1FunctionKey { get; set; }
        /// <summary>
        /// Gets or sets the train bus head off relevant function key for locomotive head 2.
        /// </summary>
        public byte? TrainBusMappingHeadOff2FunctionKey { get; set; }
        /// <summary>
        /// Gets or sets is head 1 off.
        /// </summary>
        public bool? TrainBusIsHead1Off { get; set; }
        /// <summary>
        /// Gets or sets is head 2 off.
        /// </summary>
        public bool? TrainBusIsHead2Off { get; set; }
        /// <summary>
        /// Gets or sets the train bus firmware id.
        /// </summary>
        public string TrainBusFirmwareId { get; set; } = string.Empty;
        /// <summary>
        /// Gets or sets the train bus speed detection identifier.
        /// </summary>
        public string TrainBusSpeedDetectionIdentifier { get; set; } = "Desired";
        /// <summary>
        /// Gets or sets is the consist direction toggled.
        /// </summary>
        public bool? IsConsistDirectionToggled { get; set; } = false;
        /// <summary>
        /// Gets or sets is the engine direction toggled.
        /// </summary>
        public bool? IsEngineDirectionToggled { get; set; } = false;
        /// <summary>
        /// Gets or sets is the analog used.
        /// </summary>
        public bool? UseAnalog { get; set; } = true;
        /// <summary>
        /// Gets or sets is the rail com used.
        /// </summary>
        public bool? UseRailCom { get; set; } = true;
        /// <summary>
        /// Gets or sets is the extended speed steps used.
        /// </summary>
        public bool? UseExtendedSpeedSteps { get; set; } = false;
        /// <summary>
        /// Gets or sets is to use RCN-213.
        /// </summary>
        public bool? UseRcn213 { get; set; } = false;
        /// <summary>
        /// Gets or sets is the DC engine control unit brand.
        /// </summary>
        public string DirectCurrentEngineControlUnit { get; set; } = "none";
        /// <summary>
        /// Gets or sets is SUSI used for logic signals.
        /// </summary>
        public bool? UseSusiAsLogic { get; set; } = false;
        /// <summary>
        /// Gets or sets is the logic used as servo.
        /// </summary>
        public bool? UseLogicAsServo { get; set; } = false;
        /// <summary>
        /// Gets or sets is the coupling toggled.
        /// </summary>
        public bool? CouplingToggled { get; set; } = false;
        /// <summary>
        /// Gets or sets is the wheel sensor used.
        /// </summary>
        public bool? UseWheelSensor { get; set; } = false;
        /// <summary>
        /// Gets or sets is the heavery load unload enabled.
        /// </summary>
        public bool? IsHluEnabled { get; set; } = false;
        /// <summary>
        /// Gets or sets is in ABC left track positiv.
        /// </summary>
        public bool? IsAbcLeftTrackPositiv { get; set; } = false;
        /// <summary>
        /// Gets or sets is in ABC right track positiv.
        /// </summary>
        public bool? IsAbcRightTrackPositiv { get; set; } = false;
        /// <summary>
        /// Gets or sets is the ABC brake control in direction.
        /// </summary>
        public bool? IsAbcBrakeControlInDirection { get; set; } = false;
        /// <summary>
        /// Gets or sets is in ABC slow right track positiv.
        /// </summary>
        public bool? IsAbcSlowRightTrackPositiv { get; set; } = false;
        /// <summary>
        /// Gets or sets is in ABC slow left track positiv.
        /// </summary>
        public bool? IsAbcSlowLeftTrackPositiv { get; set; } = false;
        /// <summary>
        /// Gets or sets is in ABC slow used insetad of stop.
        /// </summary>
        public bool? UseAbcSlowInsteadOfStop { get; set; } = false;
        /// <summary>
        /// Gets or sets is to use ABC automatic.
        /// </summary>
        public bool? UseAbcAutomatic { get; set; } = false;
        /// <summary>
        /// Gets or sets is in ABC use ABV-1.
        /// </summary>
        public bool? IsAbcUseAbv1 { get; set; } = false;
        /// <summary>
        /// Gets or sets is to use ABC ABV-2.
        /// </summary>
        public bool? IsAbcUseAbv2 { get; set; } = false;
        /// <summary>
        /// Gets or sets is to ABC disabled in direction of travel.
        /// </summary>
        public bool? IsAbcDisabledInDirectionOfTravel { get; set; } = false;
        /// <summary>
        /// Gets or sets is to ABC disabled against direction of travel.
        /// </summary>
        public bool? IsAbcDisabledAgainstDirectionOfTravel { get; set; } = true;
        /// <summary>
        /// Gets or sets is to DC brake in direction.
        /// </summary>
        public bool? IsDcBrakeInDirection { get; set; } = false;
        /// <summary>
        /// Gets or sets is DC brake contrariwise direction.
        /// </summary>
        public bool? IsDcBrakeContrariwiseDirection { get; set; } = false;
    }
}
