using System.Collections.Generic;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using Newtonsoft.Json;

namespace BrilaTor.Files
{
    public partial class LocomotiveProgrammingFile
    {
        /// <summary>
        /// The decoder's settings as stored in the project file; null means the value is not set. The mode
        /// texts the project reads as set start at the mode a new decoder has ("none", ABV_NO, "connector").
        /// </summary>
        public class DecoderBehavior
        {
            public byte? AbcBrakeSpeed { get; set; }
            public byte? AbcBrakeVoltageDifference { get; set; }
            public bool? AbcDriveSlowAtStopTrack { get; set; }
            public bool? AbcShuttleTrainControlEnabled { get; set; }
            public bool? AbcSlowSpeedLeftTrackPositiv { get; set; }
            public bool? AbcSlowSpeedRightTrackPositiv { get; set; }
            public string AbcUseAbv { get; set; } = "ABV_NO";
            public byte? AbcWaitTimeOnDirectionChange { get; set; }
            public bool? AcceptDccProgramingCommandWithoutRepeat { get; set; }
            public byte? AckPulseLength { get; set; }
            public ushort? Address { get; set; }
            public bool? AddressInRcn213Mode { get; set; }
            public byte? AlternatingCurrentHysteresis { get; set; }
            public byte? AlternatingCurrentSpeedMaximum { get; set; }
            public byte? AlternatingCurrentVoltageMaximum { get; set; }
            public byte? AlternatingCurrentVoltageMinimum { get; set; }
            public bool? AreFrontRearCouplingsInterchanged { get; set; }
            public bool? AreFrontRearLightsInterchanged { get; set; }
            public byte? AutoOffSpeed { get; set; }
            public byte? AutoOffTime { get; set; }
            public byte? BlinkGenerator2OffTime { get; set; }
            public byte? BlinkGenerator2OnTime { get; set; }
            public byte? BlinkGenerator3OffTime { get; set; }
            public byte? BlinkGenerator3OnTime { get; set; }
            public byte? BlinkGenerator4OffTime { get; set; }
            public byte? BlinkGenerator4OnTime { get; set; }
            public byte? BlinkGeneratorOffTime { get; set; }
            public byte? BlinkGeneratorOnTime { get; set; }
            public byte? BlinkGeneratorSpeed { get; set; }
            public List<BlinkGenerator> BlinkGenerators { get; set; } = new List<BlinkGenerator>();
            public byte? ConsistAddress { get; set; }
            public byte? ConstantBrakingDistanceAlternativeStoppingDistance { get; set; }
            public ushort? ConstantBrakingDistanceCalibrationHighSpeed { get; set; }
            public ushort? ConstantBrakingDistanceCalibrationSlowSpeed { get; set; }
            public ushort? ConstantBrakingDistanceMaxSpeedDistance { get; set; }
            public ushort? ConstantBrakingDistanceSlowSpeedDistance { get; set; }
            public ushort? ConstantBrakingDistanceSpeed { get; set; }
            public byte? ConstantBrakingDistanceSpeedThreshold { get; set; }
            public byte? ConstantBrakingDistanceStoppingDistance { get; set; }
            public byte? ConstantBrakingDistanceTestFunctionKey { get; set; }
            public byte? Consumption1EmptySpeed { get; set; }
            public byte? Consumption1Time { get; set; }
            public byte? CouplingCurrentHolding { get; set; }
            public bool? CouplingInterchanged { get; set; }
            public byte? CouplingPwmActivating { get; set; }
            public byte? CouplingPwmHolding { get; set; }
            public byte? CouplingRepeat { get; set; }
            public byte? CouplingTimeActivating { get; set; }
            public byte? CouplingTimeBreak { get; set; }
            public byte? CouplingTimeHolding { get; set; }
            public short? DirectCurrentDirectVoltageSpeedAdjust { get; set; }
            public string DirectCurrentEngineControlUnit { get; set; } = "none";
            public short? DirectCurrentHysterese { get; set; }
            public short? DirectCurrentMaximumSpeed { get; set; }
            public short? DirectCurrentMaximumVoltage { get; set; }
            public short? DirectCurrentMinimumVoltage { get; set; }
            public short? DirectCurrentMinimumVoltageSound { get; set; }
            public byte? EmergencyBrakeDeceleration { get; set; }
            public byte? EnergySavingLampEffectBrightness { get; set; }
            public byte? EnergySavingLampEffectOnTime { get; set; }
            public byte? EngineVoltageMaximum { get; set; }
            public byte? EngineVoltageMaximumAlternativeBackward { get; set; }
            public byte? EngineVoltageMaximumAlternativeForward { get; set; }
            public byte? EngineVoltageMedium { get; set; }
            public byte? EngineVoltageMinimum { get; set; }
            public byte? FadeTime { get; set; }
            public byte? FadeTimeIn { get; set; }
            public byte? FadeTimeOut { get; set; }
            public byte? FireboxesFlickerBrightness { get; set; }
            public byte? FireboxesFlickerRhythm { get; set; }
            public byte? FunctionKeyEventTrigger1FunctionKey { get; set; }
            public byte? FunctionKeyEventTrigger2FunctionKey { get; set; }
            public bool? HasSpeedSteps28 { get; set; }
            public bool? IntellimaticEnabled { get; set; }
            public bool? IsAbcBrakeControlInDirectionEnabled { get; set; }
            public bool? IsAbcDisabledAgainstDirectionOfTravel { get; set; }
            public bool? IsAbcDisabledInDirectionOfTravel { get; set; }
            public bool? IsAbcLeftTrackPositiv { get; set; }
            public bool? IsAbcRightTrackPositiv { get; set; }
            public bool? IsAlternatingCurrentEnabled { get; set; }
            public bool? IsConsistDirectionToggled { get; set; }
            public bool? IsConstantBrakingDistanceActivatingAbc { get; set; }
            public bool? IsConstantBrakingDistanceActivatingDc { get; set; }
            public bool? IsConstantBrakingDistanceActivatingDcc { get; set; }
            public bool? IsConstantBrakingDistanceActivatingDccAddress { get; set; }
            public bool? IsConstantBrakingDistanceActivatingSpeed0 { get; set; }
            public bool? IsDcBrakeContrariwiseDirection { get; set; }
            public bool? IsDcBrakeInDirection { get; set; }
            public bool? IsDccEnabled { get; set; }
            public bool? IsDirectCurrentAutomaticSwitchEnabled { get; set; }
            public bool? IsDirectCurrentEnabled { get; set; }
            public bool? IsEngineDirectionToggled { get; set; }
            public bool? IsFireboxesFlickerMaxBrightness { get; set; }
            public bool? IsFunctionKeyEventTrigger1Enabled { get; set; }
            public bool? IsFunctionKeyEventTrigger2Enabled { get; set; }
            public bool? IsHluBrake { get; set; }
            public bool? IsHluEnabled { get; set; }
            public bool? IsMfxEnabled { get; set; }
            public bool? IsMotorolaEnabled { get; set; }
            public bool? IsPowerBatteryChargingEnabled { get; set; }
            public bool? IsPowerBatteryFastChargingEnabled { get; set; }
            public bool? IsPowerLostFunctionStateRecoverEnabled { get; set; }
            public bool? IsPowerLostSpeedRecoverEnabled { get; set; }
            public bool? IsRadioEnabled { get; set; }
            public bool? IsRailcomChannel1AutoOffEnabled { get; set; }
            public bool? IsRailcomChannel1Enabled { get; set; }
            public bool? IsRailcomChannel2Enabled { get; set; }
            public bool? IsRailcomEnabled { get; set; }
            public bool? IsRailcomPlusEnabled { get; set; }
            public bool? IsSelectrixEnabled { get; set; }
            public bool? IsSusiEvaluateStateHold { get; set; }
            public bool? IsSusiEvaluateStateSlow { get; set; }
            public bool? IsSusiEvaluateStateStop { get; set; }
            public bool? IsSusiEvaluateStateWait { get; set; }
            public bool? IsSusiSettingsSendSpeedLegacyMode { get; set; }
            public byte? KickPulse { get; set; }
            public byte? Lissy { get; set; }
            public bool? LocoHasWheelSensor { get; set; }
            public bool? LocoPicHasA7 { get; set; }
            public bool? LocoPicHasInvertedFunctionKeys { get; set; }
            public string[] LocoPicInvertedFunctionKeys { get; set; }
            public string LocoPicSpeedDetectionIdentifier { get; set; }
            public string LocomotiveName { get; set; }
            public uint? MfxLocomotiveIcon { get; set; }
            public MotorControlTheory MotorControlTheory { get; set; } = new MotorControlTheory();
            public string MotorControlTheoryAnalog { get; set; } = "none";
            public byte? MotorolaAddress2 { get; set; }
            public bool? MotorolaAddress2On { get; set; }
            public byte? MotorolaAddress3 { get; set; }
            public bool? MotorolaAddress3On { get; set; }
            public byte? MotorolaAddress4 { get; set; }
            public bool? MotorolaAddress4On { get; set; }
            public bool? NceAcceptDcc28StopAtDcc128Mode { get; set; }
            public bool? NceDccLegacyCommandRegistrymodeAndPagedMode { get; set; }
            public byte? NeonLightFlashCount { get; set; }
            public byte? NeonLightFlashTime { get; set; }
            public byte? PacketTimeout { get; set; }
            public byte? PowerBatteryChargingOffset { get; set; }
            public byte? PowerLostBatteryTimeout { get; set; }
            public byte? ProgramingLock { get; set; }
            public uint? RailComLocomotiveIcon { get; set; }
            public uint? RailComLocomotiveType { get; set; }
            public byte? RailcomRealSpeedFactor { get; set; }
            public byte? Servo1FunctionKey { get; set; }
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo1MappedConnector { get; set; }
            public byte? Servo1PositionA { get; set; }
            public byte? Servo1PositionB { get; set; }
            public bool? Servo1PositionsSwapped { get; set; }
            public byte? Servo1Speed { get; set; }
            public string Servo1ValueBy { get; set; } = "connector";
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo1ValueByConsumption { get; set; }
            public byte? Servo1ValueByDccAnalogChannel { get; set; }
            public byte? Servo2FunctionKey { get; set; }
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo2MappedConnector { get; set; }
            public byte? Servo2PositionA { get; set; }
            public byte? Servo2PositionB { get; set; }
            public bool? Servo2PositionsSwapped { get; set; }
            public byte? Servo2Speed { get; set; }
            public string Servo2ValueBy { get; set; } = "connector";
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo2ValueByConsumption { get; set; }
            public byte? Servo2ValueByDccAnalogChannel { get; set; }
            public byte? Servo3FunctionKey { get; set; }
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo3MappedConnector { get; set; }
            public byte? Servo3PositionA { get; set; }
            public byte? Servo3PositionB { get; set; }
            public bool? Servo3PositionsSwapped { get; set; }
            public byte? Servo3Speed { get; set; }
            public string Servo3ValueBy { get; set; } = "connector";
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo3ValueByConsumption { get; set; }
            public byte? Servo3ValueByDccAnalogChannel { get; set; }
            public byte? Servo4FunctionKey { get; set; }
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo4MappedConnector { get; set; }
            public byte? Servo4PositionA { get; set; }
            public byte? Servo4PositionB { get; set; }
            public bool? Servo4PositionsSwapped { get; set; }
            public byte? Servo4Speed { get; set; }
            public string Servo4ValueBy { get; set; } = "connector";
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo4ValueByConsumption { get; set; }
            public byte? Servo4ValueByDccAnalogChannel { get; set; }
            public byte? Servo5FunctionKey { get; set; }
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo5MappedConnector { get; set; }
            public byte? Servo5PositionA { get; set; }
            public byte? Servo5PositionB { get; set; }
            public bool? Servo5PositionsSwapped { get; set; }
            public byte? Servo5Speed { get; set; }
            public string Servo5ValueBy { get; set; } = "connector";
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo5ValueByConsumption { get; set; }
            public byte? Servo5ValueByDccAnalogChannel { get; set; }
            public byte? Servo6FunctionKey { get; set; }
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo6MappedConnector { get; set; }
            public byte? Servo6PositionA { get; set; }
            public byte? Servo6PositionB { get; set; }
            public bool? Servo6PositionsSwapped { get; set; }
            public byte? Servo6Speed { get; set; }
            public string Servo6ValueBy { get; set; } = "connector";
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName Servo6ValueByConsumption { get; set; }
            public byte? Servo6ValueByDccAnalogChannel { get; set; }
            public byte? ShuntingTangoSpeed { get; set; }
            public byte? ShuntingTangoTimePull { get; set; }
            public byte? ShuntingTangoTimePullConnect { get; set; }
            public byte? ShuntingTangoTimePullDisconnect { get; set; }
            public byte? ShuntingTangoTimePush { get; set; }
            public byte? SmokeUnitCalibrationWheelTrigger { get; set; }
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName SmokeUnitConnector { get; set; }
            public byte? SmokeUnitLoadThreshold { get; set; }
            public byte? SmokeUnitPwmDrivingMode { get; set; }
            public byte? SmokeUnitPwmIdleMode { get; set; }
            public ushort? SmokeUnitStartingTime { get; set; }
            public ushort? SmokeUnitWaitingTime { get; set; }
            public DecoderSound Sound { get; set; } = new DecoderSound();
            public int? SpeedAdjustAcceleration { get; set; }
            public int? SpeedAdjustDeceleration { get; set; }
            public byte? SpeedRateAcceleration { get; set; }
            public byte? SpeedRateAcceleration2 { get; set; }
            public byte? SpeedRateAcceleration3 { get; set; }
            public byte? SpeedRateDeceleration { get; set; }
            public byte? SpeedRateDeceleration2 { get; set; }
            public byte? SpeedRateDeceleration3 { get; set; }
            public List<byte?> SpeedSteps { get; set; } = new List<byte?>();
            public byte? SpeedTrimForward { get; set; }
            public byte? SpeedTrimReverse { get; set; }
            public byte? StartStoppSmallestAcceleration { get; set; }
            public byte? SusiProtocolClockSpeed { get; set; }
            public byte? SusiProtocolDelayPackets { get; set; }
            public bool? SusiProtocolSendFunctionGroup1 { get; set; }
            public bool? SusiProtocolSendFunctionGroup2 { get; set; }
            public bool? SusiProtocolSendFunctionGroup3 { get; set; }
            public bool? SusiProtocolSendFunctionGroup4 { get; set; }
            public bool? SusiProtocolSendFunctionGroup5 { get; set; }
            public bool? SusiProtocolSendFunctionGroup6 { get; set; }
            public bool? SusiProtocolSendFunctionGroup7 { get; set; }
            public bool? SusiProtocolSendFunctionGroup8 { get; set; }
            public bool? SusiProtocolSendFunctionGroup9 { get; set; }
            public bool? SusiProtocolSendLoad { get; set; }
            public bool? SusiProtocolSendSpeedActual { get; set; }
            public bool? SusiProtocolSendSpeedTarget { get; set; }
            public byte? SusiProtocolTransmissionDelay { get; set; }
            public byte? SusiProtocolTransmissionTimeout { get; set; }
            public ushort? SusiStateReadInterval { get; set; }
            public string SusiStopFunctionImplementation { get; set; }
            public string TrainBusFirmwareId { get; set; }
            public bool? TrainBusHasHeadOffFunctionKeys { get; set; }
            public bool? TrainBusIsHead1Off { get; set; }
            public bool? TrainBusIsHead2Off { get; set; }
            public int? TrainBusMappingAlternativeFunction1 { get; set; }
            public int? TrainBusMappingAlternativeFunction2 { get; set; }
            public int? TrainBusMappingHeadOff1FunctionKey { get; set; }
            public int? TrainBusMappingHeadOff2FunctionKey { get; set; }
            public byte? TrainBusPowerLostTimeout { get; set; }
            public string TrainBusSpeedDetectionIdentifier { get; set; }
            public bool? UseDccProgAddress3 { get; set; }
            public bool? UseDirectCurrentIsEngineControlUnitDynamicRepeatRate { get; set; }
            public bool? UseExtendedSpeedCharacteristics { get; set; }
            public bool? UseHighPwmFrequency { get; set; }
            public eConnectorSusiUseType UseSusiAsType { get; set; }
            public byte? UsedInternalSpeedCharacteristics { get; set; }
            public byte? WaitTimeOnDirectionChange { get; set; }
            public byte? WatchdogAuxiliaryCurrent { get; set; }
            public byte? WatchdogEngine { get; set; }
            public byte? WatchdogTemperature { get; set; }
        }

        /// <summary>
        /// The sound settings of <see cref="DecoderBehavior"/>.
        /// </summary>
        public class DecoderSound
        {
            public byte? AlternativeProcessing { get; set; }
            public byte? AlternativeProcessing2 { get; set; }
            public byte? AlternativeProcessing3 { get; set; }
            public byte? AlternativeProcessing4 { get; set; }
            public byte? AlternativeProcessing5 { get; set; }
            public byte? AlternativeProcessing6 { get; set; }
            public byte? AlternativeProcessing7 { get; set; }
            public byte? AlternativeProcessing8 { get; set; }
            public byte? CylindersCount { get; set; }
            public byte? DuckingAttack { get; set; }
            public byte? DuckingRelease { get; set; }
            public int? FunctionKeyForSoundFader { get; set; }
            public int? FunctionKeyForVolumeControl { get; set; }
            public byte? GearsCount { get; set; }
            public byte[] LoadControlConfiguration { get; set; }
            public byte? LoadControlPeakLoadThreshold { get; set; }
            public byte? LoadControlPeakLoadTime { get; set; }
            public byte? LoadControlSensitivityGradient { get; set; }
            public bool? LoadControlZeroEnabled { get; set; }
            public byte? LoadControlZeroHysteresis { get; set; }
            public byte? LoadControlZeroOffsetFast { get; set; }
            public byte? LoadControlZeroOffsetSlow { get; set; }
            public byte? MaxVolumeDefault { get; set; }
            public byte? NoiseGateAttack { get; set; }
            public byte? NoiseGateRelease { get; set; }
            public byte? NoiseGateThresholdClose { get; set; }
            public byte? NoiseGateThresholdOpen { get; set; }
            public byte? PitchMaximum { get; set; }
            public byte? PitchMinimum { get; set; }
            public byte? RandomizerMaximum { get; set; }
            public byte? RandomizerMinimum { get; set; }
            public bool? SettingCouplingEnabled { get; set; }
            public bool? SettingDriveHoldEnabled { get; set; }
            public bool? SettingDriveLockAnalogEnabled { get; set; }
            public bool? SettingDriveLockEnabled { get; set; }
            public bool? SettingDriveSlowEnabled { get; set; }
            public bool? SettingDriveStopEnabled { get; set; }
            public byte? SoundSpeedBrakeNoise { get; set; }
            public byte? SoundSpeedCurveSqueal { get; set; }
            public List<byte?> SoundSpeedSteps { get; set; } = new List<byte?>();
            public byte? SoundTriggerGain { get; set; }
            public byte? SoundTriggerOffset { get; set; }
            public byte? VolumeControlStep1 { get; set; }
            public byte? VolumeControlStep2 { get; set; }
            public byte? VolumeControlStep3 { get; set; }
            public bool? VolumeControlViaPotentiometerEnabled { get; set; }
            public byte? VolumeDefault { get; set; }
            public byte? VolumeMaximum { get; set; }
            public byte? VolumeMinimum { get; set; }
            public byte? VolumeMute { get; set; }
        }

        /// <summary>
        /// The motor control settings of <see cref="DecoderBehavior"/>.
        /// </summary>
        public class MotorControlTheory
        {
            public bool? AnalogEnabled { get; set; }
            public bool? AnalogIsDynamicPeriodeEnabled { get; set; }
            public bool? AnalogIsPIDEnabled { get; set; }
            public bool? AnalogIsSXEnabled { get; set; }
            public byte? DampingWhenSlipping { get; set; }
            public byte? DynamicPeriodeDuration { get; set; }
            public byte? DynamicPeriodeMaximumDuration { get; set; }
            public byte? DynamicPeriodeMaximumSpeed { get; set; }
            public byte? DynamicPeriodeMinimumSpeed { get; set; }
            public bool? Enabled { get; set; }
            public byte? FlatteningCharacteristicCurveNearTargetSpeed { get; set; }
            public bool? IsDynamicPeriodeEnabled { get; set; }
            public bool? IsIncreaseMinimumControlVoltage { get; set; }
            public bool? IsKPeriodEnabled { get; set; }
            public bool? IsMinMaxAdaptivEnabled { get; set; }
            public bool? IsPIDEnabled { get; set; }
            public bool? IsPackageWidthEnabled { get; set; }
            public bool? IsSXEnabled { get; set; }
            public bool? IsSlowerAutomaticAdaptationOfParameterP { get; set; }
            public byte? MeasurementGapEMF { get; set; }
            public byte? MeasurementOffsetMotorBEMF { get; set; }
            public byte? MinimumPwmPacketLength { get; set; }
            public bool? MotorControlDisableMotor { get; set; }
            public string MotorType { get; set; }
            public byte? Offset { get; set; }
            public byte? OffsetFastPushDown { get; set; }
            public byte? PIDConstantD { get; set; }
            public byte? PIDConstantI { get; set; }
            public byte? PIDConstantP { get; set; }
            public byte? ProportionalFallingLimitAnalog { get; set; }
            public byte? ProportionalFallingLimitDigital { get; set; }
            public byte? ProportionalRisingLimitAnalog { get; set; }
            public byte? ProportionalRisingLimitDigital { get; set; }
        }
    }
}
