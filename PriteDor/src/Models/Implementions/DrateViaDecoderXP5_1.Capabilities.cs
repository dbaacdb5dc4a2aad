/*
 * Declares this decoder model's fixed capabilities as get-only auto-properties with initializers:
 * Has* flags that switch features on, and upper bounds, multipliers and a few offsets that go with
 * them. Each value is set once when the object is built and cannot be reassigned afterward.
 * Members marked override replace defaults declared in BaseDecoder. Virtual members leave room for
 * a subclass to report different values, while the remaining non-virtual members are fixed for
 * this class. The constructor ties the wrapper to a BrilaTor decoder model and turns that model's
 * speed-change event into a property-change notification, so bound views refresh when the
 * simulated speed moves.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using BrilaTor;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.Decoders.DecoderModels;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder,
        IBaseControlTheory,
        IControlTheoryXP5_1,
        IRailcom,
        IDccCommandStationImprovments,
        IMfx,
        ISelectrix,
        IMM,
        IRadio,
        ISusi,
        IExtendedBlinkGenerators,
        ISoundDucking,
        INotifyPropertyChanged,
        ISoundNoiseGate,
        IFirmware,
        IReset,
        IDC,
        IABC,
        IHLU,
        IConstantBrakingDistance,
        IEngineSpeedRate2,
        IEngineSpeedRate3,
        ICoupling,
        IEnergySavingLamp,
        INeonLight,
        IFade,
        IServo1,
        IServo2,
        IServo3,
        IServo4,
        IServo5,
        IServo6,
        IBlinkGenerator1,
        IBlinkGenerator2,
        IBlinkGenerator3,
        IBlinkGenerator4,
        IAutoOff,
        IShuntingTango,
        IWatchdog,
        IPowerManagement,
        ISounds,
        ISoundVolumeControl,
        ILoadControl,
        IEngineDirectCurrent,
        ISoundSpeedStep,
        ISoundStageAlternativeProcessing,
        IErrorLog,
        IFunctionKeyEventTrigger1,
        IEquipments
    {
        #region Configuration disable (hide)
        #region NCE
        /// <summary>
        /// Overrides the base acknowledgement-pulse settings. A maximum of 255 with a multiplier of
        /// 1 means the raw range 0 to 255 scales one to one, so a raw 40 stays 40.
        /// </summary>
        public override bool HasDccAckPulseLength { get; } = true;
        public override uint DccAckPulseLengthMaximum { get; } = 255;
        public override double DccAckPulseLengthMultiplier { get; } = 1;
        #endregion NCE

        #region DCC

        /// <summary>
        /// Overrides the base flag. Because this is a get-only property with an initializer, no
        /// code outside the constructor can turn it off for this instance.
        /// </summary>
        public override bool HasUseDccProgAddress3 { get; } = true;

        #endregion DCC
        #region DCC Command Station Improvements

        /// <summary>
        /// These two flags are neither virtual nor override, so a subclass cannot change them by
        /// overriding. It would have to re-implement the interface that declares them.
        /// </summary>
        public bool HasNceAcceptDcc28StopAtDcc128Mode { get; } = true;

        public bool HasNceDccLegacyCommandRegistrymodeAndPagedMode { get; } = true;

        #endregion DCC Command Station Improvements

        #region MotorControlTheory / BaseControlTheory

        /// <summary>
        /// The offset and measurement-gap values below share the flag above. Each range stops at
        /// 255.
        /// </summary>
        public bool HasBaseControlTheory { get; } = true;
        public uint ControlTheoryOffsetMaximum { get; } = 255;

        public uint ControlTheoryMeasurementGapEMFMaximum { get; } = 255;
        /// <summary>
        /// 1.0 / 1000 is computed in floating point, giving 0.001. A raw value of 255 therefore
        /// scales to 0.255, and 100 scales to 0.1. Writing 1 / 1000 with integers would give 0.
        /// </summary>
        public double ControlTheoryMeasurementGapEMFMultiplier { get; } = 1.0 / 1000;

        #endregion MotorControlTheory / BaseControlTheory
        #region MotorControlTheory / ControlTheoryXP5.1

        /// <summary>
        /// Feature flags for the XP5.1 control-theory group. Every one of them is true here.
        /// </summary>
        public bool HasControlTheoryXP5_1 { get; } = true;

        public bool HasControlTheoryMotorType { get; } = true;

        public bool HasControlTheoryControlPackageWidth { get; } = true;
        public bool HasControlTheoryKPeriod { get; } = true;

        public bool HasControlTheoryIsMinMaxAdaptivEnabled { get; } = true;

        public bool HasControlTheoryMeasurementOffsetMotorBEMF { get; } = true;
        /// <summary>
        /// This range is capped at 32, not the 255 used by its neighbours, so a raw 40 would lie
        /// above the declared maximum.
        /// </summary>
        public uint ControlTheoryMeasurementOffsetMotorBEMFMaximum { get; } = 32;
        public double ControlTheoryMeasurementOffsetMotorBEMFMultiplier { get; } = 1;

        public bool HasControlTheoryMinimumPwmPacketLength { get; } = true;
        /// <summary>
        /// Capped at 50 with a one-to-one multiplier, so the scaled range is 0 to 50.
        /// </summary>
        public uint ControlTheoryMinimumPwmPacketLengthMaximum { get; } = 50;
        public double ControlTheoryMinimumPwmPacketLengthMultiplier { get; } = 1;

        /// <summary>
        /// The four proportional limits (rising and falling, each digital and analog) share the
        /// same 0 to 255 range at a multiplier of 1. Each has its own flag, so one limit can be
        /// switched off without touching the others.
        /// </summary>
        public bool HasControlTheoryProportionalRisingLimitDigital { get; } = true;
        public uint ControlTheoryProportionalRisingLimitDigitalMaximum { get; } = 255;
        public double ControlTheoryProportionalRisingLimitDigitalMultiplier { get; } = 1;

        public bool HasControlTheoryProportionalRisingLimitAnalog { get; } = true;
        public uint ControlTheoryProportionalRisingLimitAnalogMaximum { get; } = 255;
        public double ControlTheoryProportionalRisingLimitAnalogMultiplier { get; } = 1;

        public bool HasControlTheoryProportionalFallingLimitDigital { get; } = true;
        public uint ControlTheoryProportionalFallingLimitDigitalMaximum { get; } = 255;
        public double ControlTheoryProportionalFallingLimitDigitalMultiplier { get; } = 1;

        public bool HasControlTheoryProportionalFallingLimitAnalog { get; } = true;
        public uint ControlTheoryProportionalFallingLimitAnalogMaximum { get; } = 255;
        public double ControlTheoryProportionalFallingLimitAnalogMultiplier { get; } = 1;

        #endregion MotorControlTheory / ControlTheoryXP5.1

        #region MotorControlTheory / ControlTheoryPP3

        /// <summary>
        /// Only maximums are declared for these two values in this part. No flag or multiplier sits
        /// next to them here.
        /// </summary>
        public uint ControlTheoryOffsetFastPushDownMaximum { get; } = 255;
        public uint ControlTheoryDampingWhenSlippingMaximum { get; } = 255;

        #endregion MotorControlTheory / ControlTheoryPP3
        #region Motor Acceleration

        /// <summary>
        /// Overrides the base smooth-acceleration flag and sets its upper bound to 255.
        /// </summary>
        public override bool HasSpeedRateSmoothAcceleration { get; } = true;
        public override uint SpeedRateSmoothAccelerationMaximum { get; } = 255;

        #endregion Motor Acceleration
        #region Protocols / Railcom Plus

        /// <summary>
        /// Railcom channel 1, its auto-off, channel 2 and Railcom Plus are each reported
        /// separately, and all of them are true.
        /// </summary>
        public bool HasRailcomChannel1 { get; } = true;
        public bool HasRailcomChannel1AutoOff { get; } = true;
        public bool HasRailcomChannel2 { get; } = true;
        public bool HasRailcomPlus { get; } = true;

        #endregion Protocols / Railcom Plus
        #region Protocols / SUSI


        #region SoundDucking

        /// <summary>
        /// Private instance state, initialised to an empty string so it starts non-null.
        /// </summary>
        private string projectName = string.Empty;
        #endregion SoundDucking

        #region SUSI

        #region SUSI / SusiProtocolDelayPackets
        /// <summary>
        /// A multiplier of 0.5 halves the raw value. The maximum 255 scales to 127.5 and a raw 3
        /// scales to 1.5, so scaled values move in half steps.
        /// </summary>
        public virtual bool HasSusiProtocolDelayPackets { get; } = true;
        public virtual ushort SusiProtocolDelayPacketsMaximum { get; } = 255;
        public virtual double SusiProtocolDelayPacketsMultiplier { get; } = 0.5;
        #endregion SUSI / SusiProtocolDelayPackets

        #region SUSI / ServiceCommand

        #region SUSI / SusiProtocolDelayTransmission
        /// <summary>
        /// A multiplier of 10 makes each raw step worth ten scaled units, so 255 scales to 2550.
        /// </summary>
        public virtual bool HasSusiProtocolDelayTransmission { get; } = true;
        public virtual ushort SusiProtocolDelayTransmissionMaximum { get; } = 255;
        public virtual double SusiProtocolDelayTransmissionMultiplier { get; } = 10;
        #endregion SUSI / SusiProtocolDelayTransmission
        #region SUSI / SusiProtocolTimeoutResponse
        /// <summary>
        /// The same half-step scaling as the packet delay, so 255 scales to 127.5.
        /// </summary>
        public virtual bool HasSusiProtocolTimeoutResponse { get; } = true;
        public virtual ushort SusiProtocolTimeoutResponseMaximum { get; } = 255;
        public virtual double SusiProtocolTimeoutResponseMultiplier { get; } = 0.5;
        #endregion SUSI / SusiProtocolTimeoutResponse


        #region SUSI / SusiProtocolClockSpeed
        /// <summary>
        /// A one-to-one range from 0 to 255.
        /// </summary>
        public virtual bool HasSusiProtocolClockSpeed { get; } = true;
        public virtual ushort SusiProtocolClockSpeedMaximum { get; } = 255;
        public virtual double SusiProtocolClockSpeedMultiplier { get; } = 1;
        #endregion SUSI / SusiProtocolClockSpeed

        #endregion SUSI / ServiceCommand

        #region SUSI / SusiProtocolSendDataChanged

        /// <summary>
        /// The nine function-group send flags and the target, actual and load flags are all true.
        /// Because each is virtual, a subclass can drop any one of them on its own.
        /// </summary>
        public virtual bool HasSusiProtocolSendSpeedTarget { get; } = true;

        public virtual bool HasSusiProtocolSendSpeedActual { get; } = true;

        public virtual bool HasSusiProtocolSendLoad { get; } = true;

        public virtual bool HasSusiProtocolSendFunctionGroup1 { get; } = true;

        public virtual bool HasSusiProtocolSendFunctionGroup2 { get; } = true;

        public virtual bool HasSusiProtocolSendFunctionGroup3 { get; } = true;

        public virtual bool HasSusiProtocolSendFunctionGroup4 { get; } = true;

        public virtual bool HasSusiProtocolSendFunctionGroup5 { get; } = true;

        public virtual bool HasSusiProtocolSendFunctionGroup6 { get; } = true;

        public virtual bool HasSusiProtocolSendFunctionGroup7 { get; } = true;
        public virtual bool HasSusiProtocolSendFunctionGroup8 { get; } = true;
        public virtual bool HasSusiProtocolSendFunctionGroup9 { get; } = true;

        #endregion SUSI / SusiProtocolSendDataChanged

        #region SUSI / SusiStateReadInterval

        /// <summary>
        /// This range is capped at 15, with a multiplier of 50 and an offset of 50. The product of
        /// maximum and multiplier alone is 15 × 50 = 750, and the offset of 50 is declared
        /// separately from it.
        /// </summary>
        public virtual ushort SusiStateReadIntervalMaximum { get; } = 15;
        public virtual double SusiStateReadIntervalMultiplier { get; } = 50;
        public virtual double SusiStateReadIntervalOffset { get; } = 50;

        #endregion SUSI / SusiStateReadInterval

        #region SUSI / StopFunctions

        /// <summary>
        /// The options array below lists five names in a fixed order. Any code that picks an entry
        /// by index depends on that order staying as it is.
        /// </summary>
        public virtual bool HasSusiStopFunctionImplementation { get; } = true;

        /// <summary>
        /// The getter returns the same array instance on every read, so changing an element changes
        /// what this object reports from then on.
        /// </summary>
        public virtual string[] SusiStopFunctionImplementationOptions { get; } =
            new string[] { "Default", "ABV1", "ABV2", "ConstantBraking1", "ConstantBraking2" };

        #endregion SUSI / StopFunctions

        #endregion SUSI
        #endregion Protocols / SUSI


        #region Speed Control / Speed Rates
        /// <summary>
        /// Only the multipliers are overridden here, so the base class still supplies the maximums.
        /// At 1.0 / 10, a raw 100 scales to 10 and a raw 255 scales to 25.5.
        /// </summary>
        public override double SpeedRateAccelerationMultiplier { get; } = 1.0 / 10;
        public override double SpeedRateDecelerationMultiplier { get; } = 1.0 / 10;
        #endregion Speed Control / Speed Rates

        #region Speed Control / Speed Table

        #region Motor 01 Engine Voltage

        /// <summary>
        /// 0.392156 is close to 100 / 255. The maximum 255 scales to about 99.99978, and 128 scales
        /// to about 50.196. The three engine-voltage points (minimum, medium and maximum) all use
        /// this same pair of values.
        /// </summary>
        public override uint EngineVoltageMinimumMaximum { get; } = 255;
        public override double EngineVoltageMinimumMultiplier { get; } = 0.392156;

        public override uint EngineVoltageMediumMaximum { get; } = 255;
        public override double EngineVoltageMediumMultiplier { get; } = 0.392156;

        public override uint EngineVoltageMaximumMaximum { get; } = 255;
        public override double EngineVoltageMaximumMultiplier { get; } = 0.392156;

        #endregion Motor 01 Engine Voltage

        #region Motor 03 Speed Correction

        /// <summary>
        /// 100.0 / 128.0 is exactly 0.78125. A raw 128 scales to 100, and the maximum 255 scales to
        /// 199.21875, so this range goes well past 100.
        /// </summary>
        public override uint SpeedTrimForwardMaximum { get; } = 255;
        public override double SpeedTrimForwardMultiplier { get; } = 100.0 / 128.0;

        public override uint SpeedTrimReverseMaximum { get; } = 255;
        public override double SpeedTrimReverseMultiplier { get; } = 100.0 / 128.0;

        #endregion Motor 03 Speed Correction
        #endregion Speed Control / Speed Table

        #region Speed Control / Push / Pull Speed Control

        /// <summary>
        /// Unlike most ranges here, these are signed. They run from -127 to 127, which is 255
        /// distinct values, with 0 in the middle.
        /// </summary>
        public override int SpeedAdjustAccelerationMinimum { get; } = -127;
        public override int SpeedAdjustAccelerationMaximum { get; } = 127;
        public override double SpeedAdjustAccelerationMultiplier { get; } = 1;

        public override int SpeedAdjustDecelerationMinimum { get; } = -127;
        public override int SpeedAdjustDecelerationMaximum { get; } = 127;
        public override double SpeedAdjustDecelerationMultiplier { get; } = 1;

        #endregion Speed Control / Push / Pull Speed Control
        #region Speed Control / No Data Connection Actions

        /// <summary>
        /// Only a flag and a multiplier are declared for the data timeout. At 0.1, a raw 50 scales
        /// to 5.
        /// </summary>
        public virtual bool HasPowerLostDataTimeout { get; } = true;
        public virtual double PowerLostDataTimeoutMultiplier { get; } = 0.1;

        /// <summary>
        /// The battery timeout is capped at 15, and no multiplier is declared alongside it in this
        /// part.
        /// </summary>
        public virtual uint PowerLostBatteryTimeoutMaximum { get; } = 15;

        #endregion Speed Control / No Data Connection Actions
        #region Brake Control

        #region Brake Control / ABC Brake

        /// <summary>
        /// The ABC flags in this group are not virtual. The ABV-related members that follow are
        /// virtual.
        /// </summary>
        public bool HasAbcBrakeControl { get; } = true;
        public bool HasAbcTrackSidePositiv { get; } = true;
        public bool HasAbcBrakeVoltageDifference { get; } = true;

        public virtual bool HasAbcUseAbv { get; } = true;
        /// <summary>
        /// Lists three logical connectors. Each instance builds its own array when constructed, but
        /// the getter hands out that one array on every read.
        /// </summary>
        public virtual eConnectorLogical[] AbcUseAbvPossibility { get; } =
            new eConnectorLogical[]
            {
                    eConnectorLogical.ABV1,
                    eConnectorLogical.ABV2,
                    eConnectorLogical.ABV3
            };

        /// <summary>
        /// Shuttle-train control is reported as a separate flag from the ABC brake itself.
        /// </summary>
        public virtual bool HasAbcShuttleTrainControl { get; } = true;

        #region Brake Control / ABC Brake / Slow Speed

        /// <summary>
        /// The slow-speed flag and the drive-slow-at-stop-track flag are independent, and both are
        /// true.
        /// </summary>
        public virtual bool HasAbcSlowSpeed { get; } = true;
        public virtual bool HasAbcDriveSlowAtStopTrack { get; } = true;
        #endregion Brake Control / ABC Brake / Slow Speed


        #region Brake Control / ABC Brake / Brake Speed
        /// <summary>
        /// This flag is non-virtual, unlike the wait-time members next to it.
        /// </summary>
        public bool HasAbcBrakeSpeed { get; } = true;

        public virtual bool HasAbcWaitTimeOnDirectionChange { get; } = true;
        /// <summary>
        /// UInt16.MaxValue % 256 is 65535 % 256, which equals 255. The result is an int constant
        /// that converts implicitly to uint.
        /// </summary>
        public virtual uint AbcWaitTimeOnDirectionChangeMaximum { get; } = UInt16.MaxValue % 256;
        /// <summary>
        /// At 1.0 / 10, the maximum 255 scales to 25.5, and a raw 30 scales to 3.
        /// </summary>
        public virtual double AbcWaitTimeOnDirectionChangeMultiplier { get; } = 1.0 / 10;
        #endregion Brake Control / ABC Brake / Brake Speed

        #endregion Brake Control / ABC Brake
        #region Brake Control / DC Brake

        /// <summary>
        /// Both DC brake flags are non-virtual and true.
        /// </summary>
        public bool HasDcBrakeControl { get; } = true;
        public bool HasDcBrakeContrariwiseDirection { get; } = true;

        #endregion Brake Control / DC Brake
        #region Brake Control / Constant Braking Distance

        /// <summary>
        /// The constant-braking-distance flags below are declared separately from the master flag,
        /// so each sub-feature can be reported on its own.
        /// </summary>
        public bool HasConstantBrakingDistance { get; } = true;

        #region Brake Control / Constant Braking Distance / Constant Braking Distance
        /// <summary>
        /// A maximum of 1 with a multiplier of 1 limits this value to the raw range 0 to 1.
        /// </summary>
        public uint ConstantBrakingDistanceSpeedThresholdMaximum { get; } = 1;
        public double ConstantBrakingDistanceSpeedThresholdMultiplier { get; } = 1.0;
        #endregion Brake Control / Constant Braking Distance / Constant Braking Distance

        #region Brake Control / Constant Braking Distance / StoppingDistance
        public bool HasConstantBrakingDistanceStoppingDistance { get; } = true;

        /// <summary>
        /// The speed range is 0 to 255, scaled by 100 / 255. The maximum 255 scales to 100, and 51
        /// scales to 20.
        /// </summary>
        public bool HasConstantBrakingDistanceSpeed { get; } = true;
        public uint ConstantBrakingDistanceSpeedMaximum { get; } = 255;
        public double ConstantBrakingDistanceSpeedMultiplier { get; } = 100.0 / 255;
        /// <summary>
        /// Both distance multipliers are 1, so their values are used unscaled.
        /// </summary>
        public double ConstantBrakingDistanceMaxSpeedDistanceMultiplier { get; } = 1;
        public double ConstantBrakingDistanceSlowSpeedDistanceMultiplier { get; } = 1;

        /// <summary>
        /// Calibration at slow speed and at high speed is flagged separately.
        /// </summary>
        public bool HasConstantBrakingDistanceCalibrationSlowSpeed { get; } = true;
        public bool HasConstantBrakingDistanceCalibrationHighSpeed { get; } = true;

        public bool HasConstantBrakingDistanceTest { get; } = true;
        /// <summary>
        /// A byte whose upper bound is 68, so the function-key choices run from 0 to 68.
        /// </summary>
        public byte ConstantBrakingDistanceTestFunctionKeyMaximum { get; } = 68;
        #endregion Brake Control / Constant Braking Distance / StoppingDistance

        #endregion Brake Control / Constant Braking Distance
        #endregion Brake Control

        #region Reset


        /// <summary>
        /// Basic reset is available, but the array of advanced reset options is empty. Callers get
        /// a zero-length array, not null, so they can loop over it safely.
        /// </summary>
        public virtual bool CanResetBasicSettings { get; } = true;
        public virtual string[] ResetAvailableAdvancedSettings { get; } = new string[] { };

        /// <summary>
        /// Non-virtual, so this stays true for every subclass that does not re-implement the
        /// interface.
        /// </summary>
        public bool CanCopyActiveSettingsToFactorySettings { get; } = true;
        #endregion Reset

        #region Watchdog

        /// <summary>
        /// The master watchdog flag. The temperature and engine-current watchdogs below have their
        /// own flags.
        /// </summary>
        public virtual bool HasWatchdog { get; } = true;

        #region Watchdog / Watchdog Temperature

        public virtual bool HasWatchdogTemperature { get; } = true;
        /// <summary>
        /// The range is 0 to 255 with a multiplier of 1, plus an offset of 60 that is declared
        /// separately.
        /// </summary>
        public virtual uint WatchdogTemperatureMaximum { get; } = 255;
        public virtual double WatchdogTemperatureMultiplier { get; } = 1;
        public virtual double WatchdogTemperatureOffset { get; } = 60;
        #endregion Watchdog / Watchdog Temperature
        #region Watchdog / Watchdog Power

        /// <summary>
        /// The auxiliary-current range is limited to 0 to 1, with no flag declared beside it here.
        /// </summary>
        public virtual uint WatchdogAuxiliaryCurrentMaximum { get; } = 1;
        public virtual double WatchdogAuxiliaryCurrentMultiplier { get; } = 1;


        public virtual bool HasWatchdogEngineCurrent { get; } = true;
        public virtual uint WatchdogEngineCurrentMaximum { get; } = 255;
        /// <summary>
        /// A multiplier of 10 turns the maximum 255 into 2550, and a raw 12 into 120.
        /// </summary>
        public virtual double WatchdogEngineCurrentMultiplier { get; } = 10;
        #endregion Watchdog / Watchdog Power

        #endregion Watchdog
        #region Firmware Update

        /// <summary>
        /// Private instance state that starts as an empty array, not null.
        /// </summary>
        private string[] firmwareUpdateAvailable = new string[] { };
        #endregion Firmware Update
        #region Speed Control / Speed Rates / Extended Motor Acceleration

        /// <summary>
        /// Four extended rates: acceleration and deceleration, each for sets 2 and 3. All share 0
        /// to 255 scaled by 1.0 / 10, so 255 becomes 25.5.
        /// </summary>
        public virtual bool HasSpeedRateAcceleration2 { get; } = true;
        public virtual uint SpeedRateAcceleration2Maximum { get; } = 255;
        public virtual double SpeedRateAcceleration2Multiplier { get; } = 1.0 / 10;

        public virtual bool HasSpeedRateDeceleration2 { get; } = true;
        public virtual uint SpeedRateDeceleration2Maximum { get; } = 255;
        public virtual double SpeedRateDeceleration2Multiplier { get; } = 1.0 / 10;

        public virtual bool HasSpeedRateAcceleration3 { get; } = true;
        public virtual uint SpeedRateAcceleration3Maximum { get; } = 255;
        public virtual double SpeedRateAcceleration3Multiplier { get; } = 1.0 / 10;

        public virtual bool HasSpeedRateDeceleration3 { get; } = true;
        public virtual uint SpeedRateDeceleration3Maximum { get; } = 255;
        public virtual double SpeedRateDeceleration3Multiplier { get; } = 1.0 / 10;
        #endregion Speed Control / Speed Rates / Extended Motor Acceleration

        #region Connectors

        /// <summary>
        /// Overrides the base connector flags. SUSI connectors may be used both as logic outputs
        /// and as servos.
        /// </summary>
        public override bool HasConnectors { get; } = true;

        public override bool CanUseSusiConnectorsAsLogicOutputs { get; } = true;

        public override bool CanUseSusiConnectorsAsServos { get; } = true;

        #region Connector Servos

        #region Servo 1
        /// <summary>
        /// Servo 1 has no CV-base field declared in this part, unlike servos 2 to 6.
        /// </summary>
        public virtual bool HasServo1 { get; } = true;

        /// <summary>
        /// Twelve consumption entries, from Consumption1 to Consumption12. Each servo below
        /// declares its own separate array with the same entries, so changing one array does not
        /// affect the others.
        /// </summary>
        public virtual eConnectorLogical[] Servo1PossibleRailComConsumption { get; } =
            new eConnectorLogical[]
            {
                eConnectorLogical.Consumption1,
                eConnectorLogical.Consumption2,
                eConnectorLogical.Consumption3,
                eConnectorLogical.Consumption4,
                eConnectorLogical.Consumption5,
                eConnectorLogical.Consumption6,
                eConnectorLogical.Consumption7,
                eConnectorLogical.Consumption8,
                eConnectorLogical.Consumption9,
                eConnectorLogical.Consumption10,
                eConnectorLogical.Consumption11,
                eConnectorLogical.Consumption12,
            };

        /// <summary>
        /// Swapped positions and connector mapping are reported as separate flags for every servo.
        /// </summary>
        public virtual bool HasServo1PositionsSwapped { get; } = true;

        public virtual bool HasServo1MappedToConnector { get; } = true;

        #endregion Servo 1

        #region Servo 2
        public virtual bool HasServo2 { get; } = true;
        /// <summary>
        /// The CV base used for this servo's settings. Each servo owns six CVs from its base (200 for
        /// servo 1), so the bases of servos 2 to 6 are 206, 212, 218, 224 and 230.
        /// </summary>
        private ushort servo2CvBase = 206;


        /// <summary>
        /// Same twelve entries as servo 1, but a separate array instance.
        /// </summary>
        public virtual eConnectorLogical[] Servo2PossibleRailComConsumption { get; } =
            new eConnectorLogical[]
            {
                eConnectorLogical.Consumption1,
                eConnectorLogical.Consumption2,
                eConnectorLogical.Consumption3,
                eConnectorLogical.Consumption4,
                eConnectorLogical.Consumption5,
                eConnectorLogical.Consumption6,
                eConnectorLogical.Consumption7,
                eConnectorLogical.Consumption8,
                eConnectorLogical.Consumption9,
                eConnectorLogical.Consumption10,
                eConnectorLogical.Consumption11,
                eConnectorLogical.Consumption12,
            };
        public virtual bool HasServo2PositionsSwapped { get; } = true;

        public virtual bool HasServo2MappedToConnector { get; } = true;

        #endregion Servo 2

        #region Servo 3

        public virtual bool HasServo3 { get; } = true;
        /// <summary>
        /// This is an instance field, not a const, so each object holds its own copy. Being
        /// private, it can only be changed by code inside this class.
        /// </summary>
        private ushort servo3CvBase = 212;


        /// <summary>
        /// Same twelve entries as the other servos, in its own array.
        /// </summary>
        public virtual eConnectorLogical[] Servo3PossibleRailComConsumption { get; } =
            new eConnectorLogical[]
            {
                eConnectorLogical.Consumption1,
                eConnectorLogical.Consumption2,
                eConnectorLogical.Consumption3,
                eConnectorLogical.Consumption4,
                eConnectorLogical.Consumption5,
                eConnectorLogical.Consumption6,
                eConnectorLogical.Consumption7,
                eConnectorLogical.Consumption8,
                eConnectorLogical.Consumption9,
                eConnectorLogical.Consumption10,
                eConnectorLogical.Consumption11,
                eConnectorLogical.Consumption12,
            };
        public virtual bool HasServo3PositionsSwapped { get; } = true;

        public virtual bool HasServo3MappedToConnector { get; } = true;

        #endregion Servo 3

        #region Servo 4

        public virtual bool HasServo4 { get; } = true;
        /// <summary>
        /// Base for servo 4. It follows the six-CV stride given with the servo 2 field.
        /// </summary>
        private ushort servo4CvBase = 218;


        /// <summary>
        /// Same twelve entries as the other servos, in its own array.
        /// </summary>
        public virtual eConnectorLogical[] Servo4PossibleRailComConsumption { get; } =
            new eConnectorLogical[]
            {
                eConnectorLogical.Consumption1,
                eConnectorLogical.Consumption2,
                eConnectorLogical.Consumption3,
                eConnectorLogical.Consumption4,
                eConnectorLogical.Consumption5,
                eConnectorLogical.Consumption6,
                eConnectorLogical.Consumption7,
                eConnectorLogical.Consumption8,
                eConnectorLogical.Consumption9,
                eConnectorLogical.Consumption10,
                eConnectorLogical.Consumption11,
                eConnectorLogical.Consumption12,
            };
        public virtual bool HasServo4PositionsSwapped { get; } = true;

        public virtual bool HasServo4MappedToConnector { get; } = true;

        #endregion Servo 4

        #region Servo 5

        public virtual bool HasServo5 { get; } = true;
        /// <summary>
        /// Base for servo 5. It follows the same six-CV stride.
        /// </summary>
        private ushort servo5CvBase = 224;


        /// <summary>
        /// Same twelve entries as the other servos, in its own array.
        /// </summary>
        public virtual eConnectorLogical[] Servo5PossibleRailComConsumption { get; } =
            new eConnectorLogical[]
            {
                eConnectorLogical.Consumption1,
                eConnectorLogical.Consumption2,
                eConnectorLogical.Consumption3,
                eConnectorLogical.Consumption4,
                eConnectorLogical.Consumption5,
                eConnectorLogical.Consumption6,
                eConnectorLogical.Consumption7,
                eConnectorLogical.Consumption8,
                eConnectorLogical.Consumption9,
                eConnectorLogical.Consumption10,
                eConnectorLogical.Consumption11,
                eConnectorLogical.Consumption12,
            };
        public virtual bool HasServo5PositionsSwapped { get; } = true;

        public virtual bool HasServo5MappedToConnector { get; } = true;

        #endregion Servo 5

        #region Servo 6

        public virtual bool HasServo6 { get; } = true;
        /// <summary>
        /// Base for servo 6, the last base in the six-CV series.
        /// </summary>
        private ushort servo6CvBase = 230;


        /// <summary>
        /// Same twelve entries as the other servos, in its own array.
        /// </summary>
        public virtual eConnectorLogical[] Servo6PossibleRailComConsumption { get; } =
            new eConnectorLogical[]
            {
                eConnectorLogical.Consumption1,
                eConnectorLogical.Consumption2,
                eConnectorLogical.Consumption3,
                eConnectorLogical.Consumption4,
                eConnectorLogical.Consumption5,
                eConnectorLogical.Consumption6,
                eConnectorLogical.Consumption7,
                eConnectorLogical.Consumption8,
                eConnectorLogical.Consumption9,
                eConnectorLogical.Consumption10,
                eConnectorLogical.Consumption11,
                eConnectorLogical.Consumption12
            };
        public virtual bool HasServo6PositionsSwapped { get; } = true;

        public virtual bool HasServo6MappedToConnector { get; } = true;

        #endregion Servo 6
        #endregion Connector Servos
        #endregion Connectors
        #region Effects
        #region Effects / Signal / Stage Light / Blink Generators

        /// <summary>
        /// The blink generators share a single speed range of 0 to 255 at a multiplier of 1.
        /// </summary>
        public virtual uint BlinkGeneratorSpeedMaximum { get; } = 255;
        public virtual double BlinkGeneratorSpeedMultiplier { get; } = 1;

        #endregion Effects / Signal / Stage Light / Blink Generators
        #region Effects / Smoke Unit

        /// <summary>
        /// Overrides the base smoke-unit wheel-trigger values with a one-to-one range from 0 to
        /// 255.
        /// </summary>
        public override bool HasSmokeUnitCalibrationWheelTrigger { get; } = true;
        public override uint SmokeUnitCalibrationWheelTriggerMaximum { get; } = 255;
        public override double SmokeUnitCalibrationWheelTriggerMultiplier { get; } = 1;

        #endregion Effects / Smoke Unit
        #region Effects / Coupling

        /// <summary>
        /// Coupling values fall into two kinds. Activating time and holding current have flags and
        /// full 0 to 255 ranges, while repeat, holding time, break time and both PWM values are
        /// capped at 1.
        /// </summary>
        public virtual bool HasCoupling { get; } = true;

        public virtual uint CouplingRepeatMaximum { get; } = 1;
        public virtual bool HasCouplingTimeActivating { get; } = true;
        public virtual uint CouplingTimeActivatingMaximum { get; } = 255;
        /// <summary>
        /// At 1.0 / 10, a raw 255 scales to 25.5.
        /// </summary>
        public virtual double CouplingTimeActivatingMultiplier { get; } = 1.0 / 10;

        /// <summary>
        /// Holding and break times are limited to the raw range 0 to 1, with multipliers of 1.
        /// </summary>
        public virtual uint CouplingTimeHoldingMaximum { get; } = 1;
        public virtual double CouplingTimeHoldingMultiplier { get; } = 1;

        public virtual uint CouplingTimeBreakMaximum { get; } = 1;
        public virtual double CouplingTimeBreakMultiplier { get; } = 1;

        public virtual uint CouplingPwmHoldingMaximum { get; } = 1;
        public virtual double CouplingPwmHoldingMultiplier { get; } = 1;
        public virtual bool HasCouplingCurrentHolding { get; } = true;
        public virtual uint CouplingCurrentHoldingMaximum { get; } = 255;
        /// <summary>
        /// 1.0/100 is 0.01, so the maximum 255 scales to 2.55 and a raw 50 scales to 0.5.
        /// </summary>
        public virtual double CouplingCurrentHoldingMultiplier { get; } = 1.0/100;

        public virtual uint CouplingPwmActivatingMaximum { get; } = 1;
        public virtual double CouplingPwmActivatingMultiplier { get; } = 1;

        /// <summary>
        /// Reports that the coupling's roles can be interchanged, independently of the timing
        /// values.
        /// </summary>
        public virtual bool HasCouplingInterchanged { get; } = true;
        #endregion Effects / Coupling
        #region Effects / Energy Saving Lamp

        public virtual bool HasEnergySavingLampEffect { get; } = true;

        public virtual uint EnergySavingLampEffectBrightnessMaximum { get; } = 255;
        /// <summary>
        /// 0.39215 has one digit fewer than the 0.392156 used elsewhere. The maximum 255 scales to
        /// about 99.998.
        /// </summary>
        public virtual double EnergySavingLampEffectBrightnessMultiplier { get; } = 0.39215;

        public virtual uint EnergySavingLampEffectOnTimeMaximum { get; } = 255;
        /// <summary>
        /// At 1.0 / 10, the maximum on-time of 255 scales to 25.5.
        /// </summary>
        public virtual double EnergySavingLampEffectOnTimeMultiplier { get; } = 1.0 / 10;

        #endregion Effects / Energy Saving Lamp
        #region Effects / Neon Light

        public virtual bool HasNeonLightEffect { get; } = true;

        /// <summary>
        /// The flash time scales by 1.0 / 10, so 255 becomes 25.5. The flash count just below is
        /// capped at 1.
        /// </summary>
        public virtual uint NeonLightFlashTimeMaximum { get; } = 255;
        public virtual double NeonLightFlashTimeMultiplier { get; } = 1.0 / 10;

        public virtual uint NeonLightFlashCountMaximum { get; } = 1;

        #endregion Effects / Neon Light
        #region Effects / Fade

        public virtual bool HasFadeEffect { get; } = true;

        /// <summary>
        /// 1.0 / 50 is 0.02, so the maximum 255 scales to 5.1 and a raw 100 scales to 2. The
        /// fade-out time has its own flag.
        /// </summary>
        public virtual uint FadeEffectTimeMaximum { get; } = 255;
        public virtual double FadeEffectTimeMultiplier { get; } = 1.0 / 50;
        public virtual bool HasFadeEffectOutTime { get; } = true;

        #endregion Effects / Fade
        #region Effects / Auto Off (Smart Off)

        /// <summary>
        /// Non-virtual with a multiplier of 1.0. No maximum for this time is declared in this part.
        /// </summary>
        public double AutoOffEffectTimeMultiplier { get; } = 1.0;

        public virtual bool HasAutoOffEffectSpeed { get; } = true;
        public virtual uint AutoOffEffectSpeedMaximum { get; } = 255;
        /// <summary>
        /// The same near-100/255 scaling as the volume values, so 255 scales to about 100.
        /// </summary>
        public virtual double AutoOffEffectSpeedMultiplier { get; } = 0.392156;

        #endregion Effects / Auto Off (Smart Off)
        #region Effects / Shunting Tango

        /// <summary>
        /// The shunting-tango speed and its three times (pull-disconnect, pull-connect and push)
        /// each have their own flag and a maximum of 255.
        /// </summary>
        public virtual bool HasShuntingTango { get; } = true;

        public virtual bool HasShuntingTangoSpeed { get; } = true;
        public virtual uint ShuntingTangoSpeedMaximum { get; } = 255;
        /// <summary>
        /// 1.0 / 2.55 is about 0.392157, so 255 scales to 100 and 128 scales to about 50.2.
        /// </summary>
        public virtual double ShuntingTangoSpeedMultiplier { get; } = 1.0 / 2.55;

        public virtual bool HasShuntingTangoTimePullDisconnect { get; } = true;
        public virtual uint ShuntingTangoTimePullDisconnectMaximum { get; } = 255;
        /// <summary>
        /// Each tango time scales by 1.0 / 10, so a raw 255 becomes 25.5.
        /// </summary>
        public virtual double ShuntingTangoTimePullDisconnectMultiplier { get; } = 1.0 / 10;

        public virtual bool HasShuntingTangoTimePullConnect { get; } = true;
        public virtual uint ShuntingTangoTimePullConnectMaximum { get; } = 255;
        public virtual double ShuntingTangoTimePullConnectMultiplier { get; } = 1.0 / 10;

        public virtual bool HasShuntingTangoTimePush { get; } = true;
        public virtual uint ShuntingTangoTimePushMaximum { get; } = 255;
        public virtual double ShuntingTangoTimePushMultiplier { get; } = 1.0 / 10;

        /// <summary>
        /// This pull-time multiplier is 1.0, unlike the 1.0 / 10 used by the pull-disconnect and
        /// pull-connect times above.
        /// </summary>
        public virtual double ShuntingTangoTimePullMultiplier { get; } = 1.0;
        #endregion Effects / Shunting Tango
        #endregion Effects
        #region Sounds / Volume

        #region Sounds / Volume / Volume

        public virtual bool HasVolumeDefault { get; } = true;
        public virtual uint VolumeDefaultMaximum { get; } = 255;
        /// <summary>
        /// 255 × 0.392156 is about 99.99978. The mute value just below has a maximum but no
        /// multiplier declared here.
        /// </summary>
        public virtual double VolumeDefaultMultiplier { get; } = 0.392156;

        public virtual bool HasVolumeMute { get; } = true;
        public virtual uint VolumeMuteMaximum { get; } = 255;

        #endregion Sounds / Volume / Volume

        #region Sounds / Volume / Sound Storage Usage

        /// <summary>
        /// Flags for sound storage and for the wheel sensor, plus the gear count capped at 255.
        /// </summary>
        public virtual bool HasSoundStorageUsage { get; } = true;

        public virtual bool HasSoundSettingUseWheelSensor { get; } = true;

        public virtual uint SoundSettingsCountGearsMaximum { get; } = 255;

        public virtual bool HasSoundSettingsCountCylinders { get; } = true;
        /// <summary>
        /// The cylinder count is capped at 6, so valid values are 0 to 6.
        /// </summary>
        public virtual uint SoundSettingsCountCylindersMaximum { get; } = 6;

        /// <summary>
        /// The six drive-state and coupling sound flags are independent of one another, and all are
        /// true.
        /// </summary>
        public virtual bool HasSoundSettingDriveLockEnabled { get; } = true;
        public virtual bool HasSoundSettingDriveStopEnabled { get; } = true;
        public virtual bool HasSoundSettingDriveHoldEnabled { get; } = true;
        public virtual bool HasSoundSettingDriveSlowEnabled { get; } = true;
        public virtual bool HasSoundSettingDriveLockAnalogEnabled { get; } = true;
        public virtual bool HasSoundSettingCouplingEnabled { get; } = true;
        #endregion Sounds / Volume / Sound Storage Usage

        #region Sounds / Volume / Volume Control

        public virtual bool HasVolumeControlSteps { get; } = true;
        public virtual uint VolumeControlStepsMaximum { get; } = 255;
        /// <summary>
        /// The volume-control steps use the same near-100/255 scaling as the default volume. The
        /// three step flags below are reported separately.
        /// </summary>
        public virtual double VolumeControlStepsMultiplier { get; } = 0.392156;

        public virtual bool HasVolumeControlStep1 { get; } = true;
        public virtual bool HasVolumeControlStep2 { get; } = true;
        public virtual bool HasVolumeControlStep3 { get; } = true;

        #endregion Sounds / Volume / Volume Control
        #endregion Sounds / Volume
        #region Sounds / Multiple Channels

        #region Sounds / Multiple Channels / SoundStageAlternativeProcessing
        /// <summary>
        /// The master flag is followed by eight numbered stages, each with its own flag and a
        /// maximum of 255. All of them are non-virtual.
        /// </summary>
        public bool HasSoundStageAlternativeProcessing { get; } = true;

        public bool HasSoundStageAlternativeProcessing1 { get; } = true;
        public uint SoundStageAlternativeProcessing1Maximum { get; } = 255;

        public bool HasSoundStageAlternativeProcessing2 { get; } = true;
        public uint SoundStageAlternativeProcessing2Maximum { get; } = 255;

        public bool HasSoundStageAlternativeProcessing3 { get; } = true;
        public uint SoundStageAlternativeProcessing3Maximum { get; } = 255;

        public bool HasSoundStageAlternativeProcessing4 { get; } = true;
        public uint SoundStageAlternativeProcessing4Maximum { get; } = 255;

        public bool HasSoundStageAlternativeProcessing5 { get; } = true;
        public uint SoundStageAlternativeProcessing5Maximum { get; } = 255;

        public bool HasSoundStageAlternativeProcessing6 { get; } = true;
        public uint SoundStageAlternativeProcessing6Maximum { get; } = 255;

        public bool HasSoundStageAlternativeProcessing7 { get; } = true;
        public uint SoundStageAlternativeProcessing7Maximum { get; } = 255;

        public bool HasSoundStageAlternativeProcessing8 { get; } = true;
        public uint SoundStageAlternativeProcessing8Maximum { get; } = 255;
        #endregion Sounds / Multiple Channels / SoundStageAlternativeProcessing
        #endregion Sounds / Multiple Channels

        #region Sounds / Customize Sounds

        #region Customize Sounds / Sound Speed Curve

        #region Customize Sounds / Sound Speed Curve / Squealing Noise

        public bool HasSoundSpeedCurveSqueal { get; } = true;
        public ushort SoundSpeedCurveSquealMaximum { get; } = 255;
        /// <summary>
        /// 100.0 / 255 gives about 0.392157, so 255 scales to 100 and 51 scales to 20. The
        /// brake-noise curve below uses the same values.
        /// </summary>
        public double SoundSpeedCurveSquealMultiplier { get; } = 100.0 / 255;
        #endregion Customize Sounds / Sound Speed Curve / Squealing Noise

        #region Customize Sounds / Sound Speed Curve / Brake Noise
        /// <summary>
        /// Declared as ushort, like the squeal maximum, while most other maximums in this class are
        /// uint.
        /// </summary>
        public bool HasSoundSpeedBrakeNoise { get; } = true;
        public ushort SoundSpeedBrakeNoiseMaximum { get; } = 255;
        public double SoundSpeedBrakeNoiseMultiplier { get; } = 100.0 / 255;
        #endregion Customize Sounds / Sound Speed Curve / Brake Noise

        #endregion Customize Sounds / Sound Speed Curve
        #endregion Sounds / Customize Sounds
        #region Sounds / Sound Load Control

        /// <summary>
        /// CanLoadControlEnabled is non-virtual and sits next to the virtual HasLoadControl flag.
        /// </summary>
        public virtual bool HasLoadControl { get; } = true;
        public bool CanLoadControlEnabled { get; } = true;

        public virtual bool HasLoadControlZeroOffsetSlow { get; } = true;
        /// <summary>
        /// 255/2 is integer division, giving 127, not 127.5.
        /// </summary>
        public virtual uint LoadControlZeroOffsetSlowMaximum { get; } = 255/2;

        public virtual bool HasLoadControlZeroHysteresis { get; } = true;
        public virtual uint LoadControlZeroHysteresisMaximum { get; } = 255;
        /// <summary>
        /// Hysteresis and sensitivity gradient both use a one-to-one range from 0 to 255.
        /// </summary>
        public virtual double LoadControlZeroHysteresisMultiplier { get; } = 1;

        public virtual bool HasLoadControlSensitivityGradient { get; } = true;
        public virtual uint LoadControlSensitivityGradientMaximum { get; } = 255;
        public virtual double LoadControlSensitivityGradientMultiplier { get; } = 1;

        /// <summary>
        /// The peak-load threshold has a maximum and a multiplier but no flag declared here.
        /// </summary>
        public virtual uint LoadControlPeakLoadThresholdMaximum { get; } = 255;
        public virtual double LoadControlPeakLoadThresholdMultiplier { get; } = 1;

        public virtual bool HasLoadControlPeakLoadTime { get; } = true;
        public virtual uint LoadControlPeakLoadTimeMaximum { get; } = 255;
        /// <summary>
        /// At 1.0 / 10, the maximum peak-load time of 255 scales to 25.5.
        /// </summary>
        public virtual double LoadControlPeakLoadTimeMultiplier { get; } = 1.0 / 10;

        public bool HasLoadControlConfiguration { get; } = true;
        #endregion Sounds / Sound Load Control

        #region Extended Features
        /// <summary>
        /// Overrides the base to report function mapping, including complex mapping.
        /// </summary>
        public override bool HasFunctionMapping { get; } = true;
        public override bool IsComplexMappingSupported { get; } = true;
        #endregion Extended Features

        #endregion Configuration disable (hide)

        #region DirectCurrent

        /// <summary>
        /// The DC-specific members below use short for their maximums, not uint.
        /// </summary>
        public virtual bool HasEngineDirectCurrent { get; } = true;

        #region DC Specified / Motor Control Theory / Analog max speed check

        /// <summary>
        /// The analog speed adjustment is capped at 15, and no multiplier is declared with it.
        /// </summary>
        public virtual short DirectCurrentDirectVoltageSpeedAdjustMaximum { get; } = 15;
        public virtual bool HasMotorControlTheoryAnalogMaxSpeedCheck { get; } = true;
        #endregion DC Specified / Motor Control Theory / Analog max speed check

        #region DC Specified / Minimum voltage

        public virtual bool HasDirectCurrentMinimumVoltage { get; } = true;
        /// <summary>
        /// 65535 % 256 gives 255, a constant that fits in a short. At 1.0 / 10, it scales to 25.5.
        /// The sound minimum voltage uses the same values.
        /// </summary>
        public virtual short DirectCurrentMinimumVoltageMaximum { get; } = UInt16.MaxValue % 256;
        public virtual double DirectCurrentMinimumVoltageMultiplier { get; } = 1.0 / 10;

        public virtual bool HasDirectCurrentMinimumVoltageSound { get; } = true;
        public virtual short DirectCurrentMinimumVoltageSoundMaximum { get; } = UInt16.MaxValue % 256;
        public virtual double DirectCurrentMinimumVoltageSoundMultiplier { get; } = 1.0 / 10;
        #endregion DC Specified / Minimum voltage
        #region DC Specified / Maximum voltage and hysteresis

        public virtual bool HasDirectCurrentMaximumVoltage { get; } = true;
        /// <summary>
        /// The same 255 bound and 1.0 / 10 scaling as the minimum voltages, so 255 becomes 25.5.
        /// </summary>
        public virtual short DirectCurrentMaximumVoltageMaximum { get; } = UInt16.MaxValue % 256;
        public virtual double DirectCurrentMaximumVoltageMultiplier { get; } = 1.0 / 10;

        public virtual bool HasDirectCurrentHysterese { get; } = true;
        /// <summary>
        /// The hysteresis maximum is 255, with no multiplier declared here.
        /// </summary>
        public virtual short DirectCurrentHystereseMaximum { get; } = UInt16.MaxValue % 256;

        /// <summary>
        /// The maximum-speed range is limited to 0 to 1 at a multiplier of 1.
        /// </summary>
        public virtual short DirectCurrentMaximumSpeedMaximum { get; } = 1;
        public virtual double DirectCurrentMaximumSpeedMultiplier { get; } = 1.0;
        #endregion DC Specified / Maximum voltage and hysteresis
        #endregion DirectCurrent
        /// <summary>
        /// Takes the BrilaTor decoder model and passes it on to the base constructor first, so base
        /// initialisation runs before the assignment and subscription below.
        /// </summary>
        public DrateViaDecoderXP5_1(global::BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1 decoder) : base(decoder)
        {
            // Assigns the same decoder to the Decoder member after the base constructor has run.
            Decoder = decoder;

            // Subscribes once per construction. Building two wrappers on one decoder model
            // attaches two handlers, and each raises the notification for its own wrapper.
            Decoder.LocomotiveSpeedChanged += (sender, e) =>
            {
                // Raises the notification by name only, without reading the new speed from the
                // event arguments.
                OnPropertyChanged("SimulationSpeedCurrent");
            };
        }


    }
}
