namespace PriteDor.Models.Implementions;

using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

public partial class DrateViaDecoderXP5_1 : BaseDecoder,
    IBaseControlTheory,
    IControlTheoryXP5_1,
    IRailcom,
    IDccCommandStationImprovments,
    IMfx,
    ISelectrix,
    IMM, IRadio,
    ISusi,
    IExtendedBlinkGenerators,
    ISoundDucking,
    INotifyPropertyChanged,
    ISoundNoiseGate,
    IFirmware, IReset,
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
    /// <summary>
    /// Builds the programming file for this decoder. The decoder model written into the file
    /// depends only on HasSound. The sound behaviour, sound samples and sound slots are filled in
    /// only when HasSound is true, so a file for a decoder without sound carries none of them.
    /// </summary>
    protected override LocomotiveProgrammingFile GetLocomotiveProgrammingFile()
    {
        LocomotiveProgrammingFile file;
        if (HasSound)
        {
            file = new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1S);
            // This method is not async, so the slot web data is loaded synchronously and the call
            // blocks until it finishes. It completes before the sound slot loop at the end of the
            // method runs.
#if SOUNDSLOT_WEB_DATA
            AsyncHelpers.RunSync(() => LoadSoundslotWebData());
#endif
        }
        else
        {
            file = new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1);
        }
        // The date uses the device's current culture format, so the text differs between locales.
        file.Information.Date = DateTime.Now.ToString();
        file.Information.Project = SolderaArticleNumber;
        file.Information.Version = SolderaArticleVersion;
        file.Information.Plug = Decoder.ConnectorPlug;
        // The serial is parsed as hexadecimal, for example "1A2B" gives 6699. A null Serial throws
        // ArgumentNullException. An empty or non-hex string throws FormatException, and more than
        // eight significant hex digits throws OverflowException. Any of these aborts the whole
        // export.
        file.Information.DecoderSerial = uint.Parse(Serial, NumberStyles.HexNumber);

        file.Information.Name = new Dictionary<string, string>();
        // A new dictionary is created here, so the project name is the only name entry. Its key is
        // the lowercase two-letter code of the current UI culture, for example "de".
        file.Information.Name.Add(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower(), ProjectName);

        file.Behavior.LocomotiveName = RailComLocomotiveName;
        // Only one address is written. The long address is used when HasLongDccAddress is set,
        // otherwise the short one.
        file.Behavior.Address = HasLongDccAddress ? LongDccAddress : ShortDccAddress;
        file.Behavior.EngineVoltageMinimum = EngineVoltageMinimum;
        file.Behavior.SpeedRateAcceleration = SpeedRateAcceleration;
        file.Behavior.SpeedRateDeceleration = SpeedRateDeceleration;
        file.Behavior.SpeedRateAcceleration2 = SpeedRateAcceleration2;
        file.Behavior.SpeedRateDeceleration2 = SpeedRateDeceleration2;
        file.Behavior.SpeedRateAcceleration3 = SpeedRateAcceleration3;
        file.Behavior.SpeedRateDeceleration3 = SpeedRateDeceleration3;
        file.Behavior.StartStoppSmallestAcceleration = SpeedRateSmoothAcceleration;
        file.Behavior.SpeedAdjustAcceleration = SpeedAdjustAcceleration;
        file.Behavior.SpeedAdjustDeceleration = SpeedAdjustDeceleration;
        file.Behavior.UsedInternalSpeedCharacteristics = UsedInternalSpeedCharacteristics;
        file.Behavior.EngineVoltageMaximum = EngineVoltageMaximum;
        file.Behavior.EngineVoltageMedium = EngineVoltageMedium;
        file.Behavior.ConsistAddress = ConsistAddress;
        file.Behavior.SpeedTrimForward = SpeedTrimForward;
        file.Behavior.SpeedTrimReverse = SpeedTrimReverse;
        file.Behavior.IsEngineDirectionToggled = IsEngineDirectionToggled;
        file.Behavior.UseExtendedSpeedCharacteristics = UseExtendedSpeedCharacteristics;
        file.Behavior.AreFrontRearLightsInterchanged = AreFrontRearLightsInterchanged;
        file.Behavior.HasSpeedSteps28 = IsSpeedSteps28Enabled;
        file.Behavior.IsDccEnabled = IsDccEnabled;
        file.Behavior.AckPulseLength = DccAckPulseLength;
        file.Behavior.IsRailcomEnabled = IsRailcomEnabled;
        file.Behavior.IsRailcomChannel1Enabled = IsRailcomChannel1Enabled;
        file.Behavior.IsRailcomChannel1AutoOffEnabled = IsRailcomChannel1AutoOffEnabled;
        file.Behavior.IsRailcomChannel2Enabled = IsRailcomChannel2Enabled;
        file.Behavior.IsRailcomPlusEnabled = IsRailcomPlusEnabled;
        file.Behavior.RailcomRealSpeedFactor = RailcomRealSpeedFactor;
        file.Behavior.IsMotorolaEnabled = IsMotorolaEnabled;
        file.Behavior.IsSelectrixEnabled = IsSelectrixEnabled;
        file.Behavior.IsMfxEnabled = IsMfxEnabled;
        file.Behavior.IsRadioEnabled = IsRadioEnabled;
        file.Behavior.IsDirectCurrentEnabled = IsDirectCurrentEnabled;
        file.Behavior.IsAlternatingCurrentEnabled = IsAlternatingCurrentEnabled;
        file.Behavior.IsDirectCurrentAutomaticSwitchEnabled = IsDirectCurrentAutomaticSwitchEnabled;
        file.Behavior.MotorolaAddress2 = MotorolaAddress2;
        // An extra Motorola address counts as switched on only when it is greater than zero. Zero
        // means the slot is unused, and the address value is still written either way.
        file.Behavior.MotorolaAddress2On = MotorolaAddress2 > 0;
        file.Behavior.MotorolaAddress3 = MotorolaAddress3;
        file.Behavior.MotorolaAddress3On = MotorolaAddress3 > 0;
        file.Behavior.MotorolaAddress4 = MotorolaAddress4;
        file.Behavior.MotorolaAddress4On = MotorolaAddress4 > 0;
        file.Behavior.PacketTimeout = PowerLostBatteryTimeout;
        file.Behavior.IsConsistDirectionToggled = IsConsistDirectionToggled;
        // These casts to byte are unchecked by default, so values above 255 wrap: 300 becomes 44.
        // The source values must stay in the range 0 to 255.
        file.Behavior.DirectCurrentMinimumVoltage = (byte)DirectCurrentMinimumVoltage;
        file.Behavior.DirectCurrentMinimumVoltageSound = (byte)DirectCurrentMinimumVoltageSound;
        file.Behavior.DirectCurrentMaximumVoltage = (byte)DirectCurrentMaximumVoltage;
        file.Behavior.DirectCurrentHysterese = (byte)DirectCurrentHysterese;
        file.Behavior.WaitTimeOnDirectionChange = (byte)WaitTimeOnDirectionChange;
        file.Behavior.NceDccLegacyCommandRegistrymodeAndPagedMode = NceDccLegacyCommandRegistrymodeAndPagedMode;
        file.Behavior.NceAcceptDcc28StopAtDcc128Mode = NceAcceptDcc28StopAtDcc128Mode;
        file.Behavior.AcceptDccProgramingCommandWithoutRepeat = DccAcceptProgramingCommandWithoutRepeat;
        file.Behavior.PacketTimeout = PowerLostDataTimeout;
        file.Behavior.PowerLostBatteryTimeout = PowerLostBatteryTimeout;
        file.Behavior.IsPowerBatteryChargingEnabled = IsPowerBatteryChargingEnabled;
        file.Behavior.IsPowerBatteryFastChargingEnabled = IsPowerBatteryFastChargingEnabled;
        file.Behavior.IsAbcLeftTrackPositiv = IsAbcLeftTrackPositiv;
        file.Behavior.IsAbcRightTrackPositiv = IsAbcRightTrackPositiv;
        file.Behavior.AbcSlowSpeedLeftTrackPositiv = IsAbcSlowSpeedLeftTrackPositiv;
        file.Behavior.AbcSlowSpeedRightTrackPositiv = IsAbcSlowSpeedRightTrackPositiv;
        file.Behavior.IsAbcBrakeControlInDirectionEnabled = IsAbcBrakeControlInDirectionEnabled;
        file.Behavior.AbcBrakeVoltageDifference = AbcBrakeVoltageDifference;
        file.Behavior.AbcDriveSlowAtStopTrack = IsAbcDriveSlowAtStopTrack;
        file.Behavior.AbcShuttleTrainControlEnabled = IsAbcShuttleTrainControlEnabled;
        file.Behavior.AbcBrakeSpeed = AbcBrakeSpeed;
        file.Behavior.AbcUseAbv = AbcUseAbv.ToString();
        file.Behavior.AbcSlowSpeedLeftTrackPositiv = IsAbcSlowSpeedLeftTrackPositiv;
        file.Behavior.AbcSlowSpeedRightTrackPositiv = IsAbcSlowSpeedRightTrackPositiv;
        file.Behavior.IsDcBrakeInDirection = IsDcBrakeInDirection;
        file.Behavior.AbcWaitTimeOnDirectionChange = AbcWaitTimeOnDirectionChange;
        file.Behavior.IsDcBrakeContrariwiseDirection = IsDcBrakeContrariwiseDirection;
        file.Behavior.IsConstantBrakingDistanceActivatingSpeed0 = IsConstantBrakingDistanceActivatingSpeed0;
        file.Behavior.IsConstantBrakingDistanceActivatingAbc = IsConstantBrakingDistanceActivatingAbc;
        file.Behavior.IsConstantBrakingDistanceActivatingDc = IsConstantBrakingDistanceActivatingDc;
        file.Behavior.IsConstantBrakingDistanceActivatingDcc = IsConstantBrakingDistanceActivatingDcc;
        // Same narrowing rule applies here: the ushort cast wraps values above 65535.
        file.Behavior.ConstantBrakingDistanceSpeed = ConstantBrakingDistanceSpeed;
        file.Behavior.ConstantBrakingDistanceSpeedThreshold = ConstantBrakingDistanceSpeedThreshold;
        file.Behavior.ConstantBrakingDistanceStoppingDistance = ConstantBrakingDistanceStoppingDistance;
        file.Behavior.ConstantBrakingDistanceAlternativeStoppingDistance = ConstantBrakingDistanceAlternativeStoppingDistance;
        file.Behavior.ConstantBrakingDistanceCalibrationHighSpeed = ConstantBrakingDistanceCalibrationHighSpeed;
        file.Behavior.ConstantBrakingDistanceCalibrationSlowSpeed = ConstantBrakingDistanceCalibrationSlowSpeed;
        file.Behavior.IsHluBrake = IsHluBrakeEnabled;
        file.Behavior.UseDccProgAddress3 = UseDccProgAddress3;
        file.Behavior.CouplingInterchanged = IsCouplingInterchanged;
        // The logic-output setting takes precedence over the servo setting. When neither is set,
        // the SUSI pins are exported as Aux.
        file.Behavior.UseSusiAsType = UseSusiConnectorsAsLogicOutputs ? eConnectorSusiUseType.LogicOutputs : UseSusiConnectorsAsServos ? eConnectorSusiUseType.Servos : eConnectorSusiUseType.Auxiliaries;
        file.Behavior.BlinkGeneratorOnTime = BlinkGenerator1OnTime;
        file.Behavior.BlinkGenerator2OnTime = BlinkGenerator2OnTime;
        file.Behavior.BlinkGenerator3OnTime = BlinkGenerator3OnTime;
        file.Behavior.BlinkGenerator4OnTime = BlinkGenerator4OnTime;
        file.Behavior.FadeTime = FadeEffectTime;
        file.Behavior.FadeTimeOut = FadeEffectOutTime;
        file.Behavior.AutoOffTime = 0;
        file.Behavior.AutoOffSpeed = AutoOffEffectSpeed;
        file.Behavior.EnergySavingLampEffectBrightness = EnergySavingLampEffectBrightness;
        file.Behavior.EnergySavingLampEffectOnTime = EnergySavingLampEffectOnTime;
        file.Behavior.NeonLightFlashTime = NeonLightFlashTime;
        file.Behavior.NeonLightFlashCount = NeonLightFlashCount;
        file.Behavior.CouplingRepeat = CouplingRepeat;
        file.Behavior.CouplingTimeActivating = CouplingTimeActivating;
        file.Behavior.CouplingTimeHolding = CouplingTimeHolding;
        file.Behavior.CouplingTimeBreak = CouplingTimeBreak;
        file.Behavior.CouplingPwmActivating = CouplingPwmActivating;
        file.Behavior.CouplingPwmHolding = CouplingPwmHolding;
        file.Behavior.ShuntingTangoSpeed = ShuntingTangoSpeed;
        file.Behavior.ShuntingTangoTimePush = ShuntingTangoTimePush;
        file.Behavior.ShuntingTangoTimePullDisconnect = ShuntingTangoTimePullDisconnect;
        file.Behavior.ShuntingTangoTimePullConnect = ShuntingTangoTimePullConnect;
        file.Behavior.CouplingCurrentHolding = CouplingCurrentHolding;
        file.Behavior.SmokeUnitCalibrationWheelTrigger = SmokeUnitCalibrationWheelTrigger;
        file.Behavior.SusiProtocolDelayPackets = (byte)SusiProtocolDelayPackets;
        file.Behavior.SusiProtocolTransmissionDelay = (byte)SusiProtocolDelayTransmission;
        file.Behavior.SusiProtocolTransmissionTimeout = (byte)SusiProtocolTimeoutResponse;
        file.Behavior.SusiProtocolClockSpeed = (byte)SusiProtocolClockSpeed;
        file.Behavior.SusiProtocolSendSpeedTarget = IsSusiProtocolSendSpeedTarget;
        file.Behavior.SusiProtocolSendSpeedActual = IsSusiProtocolSendSpeedActual;
        file.Behavior.SusiProtocolSendLoad = IsSusiProtocolSendLoad;
        file.Behavior.SusiProtocolSendFunctionGroup1 = IsSusiProtocolSendFunctionGroup1;
        file.Behavior.SusiProtocolSendFunctionGroup2 = IsSusiProtocolSendFunctionGroup2;
        file.Behavior.SusiProtocolSendFunctionGroup3 = IsSusiProtocolSendFunctionGroup3;
        file.Behavior.SusiProtocolSendFunctionGroup4 = IsSusiProtocolSendFunctionGroup4;
        file.Behavior.SusiProtocolSendFunctionGroup5 = IsSusiProtocolSendFunctionGroup5;
        file.Behavior.SusiProtocolSendFunctionGroup6 = IsSusiProtocolSendFunctionGroup6;
        file.Behavior.SusiProtocolSendFunctionGroup7 = IsSusiProtocolSendFunctionGroup7;
        file.Behavior.SusiProtocolSendFunctionGroup8 = IsSusiProtocolSendFunctionGroup8;
        file.Behavior.SusiProtocolSendFunctionGroup9 = IsSusiProtocolSendFunctionGroup9;

        // These members are reached through the interface type, so the values come from this
        // class's IServo1 implementation.
        file.Behavior.Servo1PositionA = ((IServo1)this).Servo1PositionA;
        file.Behavior.Servo1PositionB = ((IServo1)this).Servo1PositionB;
        file.Behavior.Servo1Speed = ((IServo1)this).Servo1Speed;
        file.Behavior.Servo1PositionsSwapped = ((IServo1)this).IsServo1PositionsSwapped;
        file.Behavior.Servo1MappedConnector = ((IServo1)this).Servo1MappedToConnector;
        // The file stores the value source as a string. The DCC analog channel takes precedence
        // over RailCom consumption, and "connector" is the fallback when neither is enabled.
        file.Behavior.Servo1ValueBy = ((IServo1)this).IsServo1ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : ((IServo1)this).IsServo1ValueByRailComConsumptionEnabled ? "consumption" : "connector";
        file.Behavior.Servo1ValueByDccAnalogChannel = ((IServo1)this).Servo1ValueByDccAnalogChannel;
        file.Behavior.Servo1ValueByConsumption = ((IServo1)this).Servo1ValueByRailComConsumption;

        file.Behavior.Servo2PositionA = ((IServo2)this).Servo2PositionA;
        file.Behavior.Servo2PositionB = ((IServo2)this).Servo2PositionB;
        file.Behavior.Servo2Speed = ((IServo2)this).Servo2Speed;
        file.Behavior.Servo2PositionsSwapped = ((IServo2)this).IsServo2PositionsSwapped;
        file.Behavior.Servo2MappedConnector = ((IServo2)this).Servo2MappedToConnector;
        file.Behavior.Servo2ValueBy = ((IServo2)this).IsServo2ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : ((IServo2)this).IsServo2ValueByRailComConsumptionEnabled ? "consumption" : "connector";
        file.Behavior.Servo2ValueByDccAnalogChannel = ((IServo2)this).Servo2ValueByDccAnalogChannel;
        file.Behavior.Servo2ValueByConsumption = ((IServo2)this).Servo2ValueByRailComConsumption;

        // This class implements IServo3 to IServo6, so these type checks succeed here. The checks
        // only matter to code that reuses the block for a type without those servos.
        if (this is IServo3 servo3)
        {
            file.Behavior.Servo3PositionA = servo3.Servo3PositionA;
            file.Behavior.Servo3PositionB = servo3.Servo3PositionB;
            file.Behavior.Servo3Speed = servo3.Servo3Speed;
            file.Behavior.Servo3PositionsSwapped = servo3.IsServo3PositionsSwapped;
            file.Behavior.Servo3MappedConnector = servo3.Servo3MappedToConnector;
            file.Behavior.Servo3ValueBy = servo3.IsServo3ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : servo3.IsServo3ValueByRailComConsumptionEnabled ? "consumption" : "connector";
            file.Behavior.Servo3ValueByDccAnalogChannel = servo3.Servo3ValueByDccAnalogChannel;
            file.Behavior.Servo3ValueByConsumption = servo3.Servo3ValueByRailComConsumption;
        }

        if (this is IServo4 servo4)
        {
            file.Behavior.Servo4PositionA = servo4.Servo4PositionA;
            file.Behavior.Servo4PositionB = servo4.Servo4PositionB;
            file.Behavior.Servo4Speed = servo4.Servo4Speed;
            file.Behavior.Servo4PositionsSwapped = servo4.IsServo4PositionsSwapped;
            file.Behavior.Servo4MappedConnector = servo4.Servo4MappedToConnector;
            file.Behavior.Servo4ValueBy = servo4.IsServo4ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : servo4.IsServo4ValueByRailComConsumptionEnabled ? "consumption" : "connector";
            file.Behavior.Servo4ValueByDccAnalogChannel = servo4.Servo4ValueByDccAnalogChannel;
            file.Behavior.Servo4ValueByConsumption = servo4.Servo4ValueByRailComConsumption;
        }

        if (this is IServo5 servo5)
        {
            file.Behavior.Servo5PositionA = servo5.Servo5PositionA;
            file.Behavior.Servo5PositionB = servo5.Servo5PositionB;
            file.Behavior.Servo5Speed = servo5.Servo5Speed;
            file.Behavior.Servo5PositionsSwapped = servo5.IsServo5PositionsSwapped;
            file.Behavior.Servo5MappedConnector = servo5.Servo5MappedToConnector;
            file.Behavior.Servo5ValueBy = servo5.IsServo5ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : servo5.IsServo5ValueByRailComConsumptionEnabled ? "consumption" : "connector";
            file.Behavior.Servo5ValueByDccAnalogChannel = servo5.Servo5ValueByDccAnalogChannel;
            file.Behavior.Servo5ValueByConsumption = servo5.Servo5ValueByRailComConsumption;
        }

        if (this is IServo6 servo6)
        {
            file.Behavior.Servo6PositionA = servo6.Servo6PositionA;
            file.Behavior.Servo6PositionB = servo6.Servo6PositionB;
            file.Behavior.Servo6Speed = servo6.Servo6Speed;
            file.Behavior.Servo6PositionsSwapped = servo6.IsServo6PositionsSwapped;
            file.Behavior.Servo6MappedConnector = servo6.Servo6MappedToConnector;
            file.Behavior.Servo6ValueBy = servo6.IsServo6ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : servo6.IsServo6ValueByRailComConsumptionEnabled ? "consumption" : "connector";
            file.Behavior.Servo6ValueByDccAnalogChannel = servo6.Servo6ValueByDccAnalogChannel;
            file.Behavior.Servo6ValueByConsumption = servo6.Servo6ValueByRailComConsumption;
        }

        // Each generator's Index is the list count taken before it is added, so indices run 0, 1,
        // 2 and so on in the order GetBlinkGenerators returns them.
        file.Behavior.BlinkGenerators = new List<LocomotiveProgrammingFile.BlinkGenerator>();
        foreach (var bGenerator in GetBlinkGenerators())
        {
            LocomotiveProgrammingFile.BlinkGenerator blinkGenerator = new LocomotiveProgrammingFile.BlinkGenerator
            {
                Index = file.Behavior.BlinkGenerators.Count,
                Name = bGenerator.Name,
                Values = new List<byte>()
            };

            // The values are copied into a new list, so the file entry does not share the
            // generator's own collection.
            blinkGenerator.Values.AddRange(bGenerator.Values);
            file.Behavior.BlinkGenerators.Add(blinkGenerator);
        }

        file.Behavior.MotorControlTheory = new LocomotiveProgrammingFile.MotorControlTheory();
        file.Behavior.MotorControlTheory.Enabled = IsControlTheoryEnabled;
        file.Behavior.MotorControlTheory.Offset = ControlTheoryOffset;
        file.Behavior.MotorControlTheory.MeasurementGapEMF = ControlTheoryMeasurementGapEMF;
        // The analog control mode is always written as the fixed string "voltage", independent of
        // any decoder setting.
        file.Behavior.MotorControlTheoryAnalog = "voltage";
        file.Behavior.MotorControlTheory.MotorType = ControlTheoryMotorType.ToString();
        file.Behavior.MotorControlTheory.IsPackageWidthEnabled = IsControlTheoryControlPackageWidth;
        file.Behavior.MotorControlTheory.IsKPeriodEnabled = IsControlTheoryKPeriod;
        file.Behavior.MotorControlTheory.IsMinMaxAdaptivEnabled = IsControlTheoryIsMinMaxAdaptivEnabled;
        file.Behavior.MotorControlTheory.MeasurementOffsetMotorBEMF = ControlTheoryMeasurementOffsetMotorBEMF;
        file.Behavior.MotorControlTheory.ProportionalRisingLimitDigital = ControlTheoryProportionalRisingLimitDigital;
        file.Behavior.MotorControlTheory.ProportionalRisingLimitAnalog = ControlTheoryProportionalRisingLimitAnalog;
        file.Behavior.MotorControlTheory.MinimumPwmPacketLength = ControlTheoryMinimumPwmPacketLength;
        file.Behavior.MotorControlTheory.ProportionalFallingLimitDigital = ControlTheoryProportionalFallingLimitDigital;
        file.Behavior.MotorControlTheory.ProportionalFallingLimitAnalog = ControlTheoryProportionalFallingLimitAnalog;
        file.Behavior.MotorControlTheory.OffsetFastPushDown = ControlTheoryOffsetFastPushDown;
        file.Behavior.MotorControlTheory.DampingWhenSlipping = ControlTheoryDampingWhenSlipping;

        // These optional flags are written only when the decoder reports support for them.
        // Otherwise the file keeps its default value.
        if (HasControlTheoryIncreaseMinimumControlVoltage)
            file.Behavior.MotorControlTheory.IsIncreaseMinimumControlVoltage = IsControlTheoryIncreaseMinimumControlVoltage;

        if (HasControlTheorySlowerAutomaticAdaptationOfParameterP)
            file.Behavior.MotorControlTheory.IsSlowerAutomaticAdaptationOfParameterP = IsControlTheorySlowerAutomaticAdaptationOfParameterP;

        file.Behavior.MotorControlTheory.MotorControlDisableMotor = IsControlTheoryDisableMotor;
        file.Behavior.MotorControlTheory.FlatteningCharacteristicCurveNearTargetSpeed = (byte)ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed;
        file.Behavior.RailComLocomotiveType = (uint?)RailComLocomotiveType;
        file.Behavior.RailComLocomotiveIcon = (uint)RailComLocomotiveIcon;
        file.Behavior.ProgramingLock = ProgramingLock;
        file.Behavior.MfxLocomotiveIcon = (uint?)MfxLocomotiveIcon;
        file.Behavior.IsPowerLostSpeedRecoverEnabled = IsPowerLostSpeedRecoverEnabled;
        file.Behavior.IsPowerLostFunctionStateRecoverEnabled = IsPowerLostFunctionStateRecoverEnabled;
        file.Behavior.WatchdogEngine = WatchdogEngineCurrent;
        file.Behavior.WatchdogTemperature = WatchdogTemperature;
        // Exactly 28 entries are written, step 1 first. Unset steps are kept as null entries, so
        // the list positions still match the step numbers.
        file.Behavior.SpeedSteps = new List<byte?>();
        file.Behavior.SpeedSteps.Add(SpeedStep1);
        file.Behavior.SpeedSteps.Add(SpeedStep2);
        file.Behavior.SpeedSteps.Add(SpeedStep3);
        file.Behavior.SpeedSteps.Add(SpeedStep4);
        file.Behavior.SpeedSteps.Add(SpeedStep5);
        file.Behavior.SpeedSteps.Add(SpeedStep6);
        file.Behavior.SpeedSteps.Add(SpeedStep7);
        file.Behavior.SpeedSteps.Add(SpeedStep8);
        file.Behavior.SpeedSteps.Add(SpeedStep9);
        file.Behavior.SpeedSteps.Add(SpeedStep10);
        file.Behavior.SpeedSteps.Add(SpeedStep11);
        file.Behavior.SpeedSteps.Add(SpeedStep12);
        file.Behavior.SpeedSteps.Add(SpeedStep13);
        file.Behavior.SpeedSteps.Add(SpeedStep14);
        file.Behavior.SpeedSteps.Add(SpeedStep15);
        file.Behavior.SpeedSteps.Add(SpeedStep16);
        file.Behavior.SpeedSteps.Add(SpeedStep17);
        file.Behavior.SpeedSteps.Add(SpeedStep18);
        file.Behavior.SpeedSteps.Add(SpeedStep19);
        file.Behavior.SpeedSteps.Add(SpeedStep20);
        file.Behavior.SpeedSteps.Add(SpeedStep21);
        file.Behavior.SpeedSteps.Add(SpeedStep22);
        file.Behavior.SpeedSteps.Add(SpeedStep23);
        file.Behavior.SpeedSteps.Add(SpeedStep24);
        file.Behavior.SpeedSteps.Add(SpeedStep25);
        file.Behavior.SpeedSteps.Add(SpeedStep26);
        file.Behavior.SpeedSteps.Add(SpeedStep27);
        file.Behavior.SpeedSteps.Add(SpeedStep28);

        // Inverted keys are written only when a loco processor is present and reports inverted
        // keys. Each entry has the form "f<number>_<on|off>", for example "f5_on".
        if (LocoProcessor.HasLocoProcessor && LocoProcessor.HasInvertedFunctionKeys)
        {
            List<string> invertedStrings = new List<string>();

            for (int i = 0; i < LocoProcessor.InvertedFunctionKeys.Count; i++)
            {
                invertedStrings.Add(string.Format("f{0}_{1}", LocoProcessor.InvertedFunctionKeys[i].Key.Number, LocoProcessor.InvertedFunctionKeys[i].Value ? "on" : "off"));
            }

            file.Behavior.LocoPicInvertedFunctionKeys = invertedStrings.ToArray();
        }

        foreach (var connector in GetConnectors())
        {
            // Only the AUX and LocoA connectors listed here are exported; every other connector
            // from GetConnectors is skipped. A match means Array.IndexOf returned an index of 0 or
            // more.
            if (Array.IndexOf<eConnectorName>(new eConnectorPhysical[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8, eConnectorPhysical.AUX9,
                                                  eConnectorPhysical.LocoA1, eConnectorPhysical.LocoA2, eConnectorPhysical.LocoA3, eConnectorPhysical.LocoA4, eConnectorPhysical.LocoA5, eConnectorPhysical.LocoA6, eConnectorPhysical.LocoA7 }, connector.Name) >= 0)
            {
                bool assigned = false;
                // The file may already hold a connector entry for the same physical name. That
                // entry is updated in place, and a new entry is appended only when no match is
                // found, so each physical connector appears once.
                foreach (var c in file.Connectors)
                {
                    if (c.NamePhysical != null && connector.Name.Equals(c.NamePhysical))
                    {
                        assigned = true;

                        // Only the current translation language's name is replaced or added. Names
                        // stored under other languages are kept.
                        if (c.Name.ContainsKey(Translation.Language.TwoLetterISOLanguageName.ToLower()))
                        {
                            c.Name[Translation.Language.TwoLetterISOLanguageName.ToLower()] = connector.Description;
                        }
                        else
                        {
                            c.Name.Add(Translation.Language.TwoLetterISOLanguageName.ToLower(), connector.Description);
                        }

                        // The class defaults to Light. The type flags are then checked in a fixed
                        // order (coupling, off, steam, servo), and the first one set wins.
                        c.Class = eEquipmentClass.Light;

                        if (connector.IsConnectorTypeCoupling)
                            c.Class = eEquipmentClass.Coupling;

                        else if (connector.IsConnectorTypeOff)
                            c.Class = eEquipmentClass.None;

                        else if (connector.IsConnectorTypeSteam)
                            c.Class = eEquipmentClass.Steam;

                        else if (connector.IsConnectorTypeServo)
                            c.Class = eEquipmentClass.Servo;

                        c.Dim1 = connector.Dim1;
                        c.Dim2 = connector.Dim2;
                        c.ServoPositionA = connector.ServoPositionA;
                        c.ServoPositionB = connector.ServoPositionB;
                        c.ServoSpeed = connector.ServoSpeed;
                        c.TurnOnEffect = connector.TurnOnEffect;
                        c.Effect = connector.LightEffect;
                        c.AutoOffTime = (int)connector.AutoOffTime;

                        // AUX0_FRONT never takes the extended blink generator cross flag; its
                        // entry keeps whatever value it already had.
                        if (connector.Name != eConnectorPhysical.AUX0_FRONT)
                        {
                            c.IsExtendedBlinkGeneratorCross = connector.IsExtendedBlinkGeneratorCross;
                        }

                        if (c.Class == eEquipmentClass.Steam)
                        {
                            if (connector.IsSteamPwmBasedOnLoad)
                            {
                                c.Effect = eConnectorEffect.SteamPwmDrive;
                                c.DecoderParameterA1 = connector.SteamPwmLoad;
                                c.DecoderParameterA2 = connector.SteamLoadThreshold;
                            }
                            else
                            {
                                c.Effect = eConnectorEffect.SteamPwmBasedOnLoad;
                                c.DecoderParameterA1 = connector.SteamPwmDrive;
                                c.DecoderParameterA2 = connector.SteamSpeedThreshold;
                            }
                        }

                        // For coupling outputs, AUX4 and AUX5 get fixed effects that replace the
                        // light effect assigned above. Other coupling connectors keep their light
                        // effect.
                        if (c.Class == eEquipmentClass.Coupling)
                        {
                            if (connector.Name == eConnectorPhysical.AUX4)
                                c.Effect = eConnectorEffect.DirectionMapping;
                            else if (connector.Name == eConnectorPhysical.AUX5)
                                c.Effect = eConnectorEffect.BlinkGeneratorExtended;
                        }

                        c.ExtendedBlinkGeneratorIndex = connector.ExtendedBlinkGeneratorIndex;

                        // Stops at the first matching entry, so any later entry with the same
                        // physical name is left untouched.
                        break;
                    }
                }

                if (!assigned)
                {
                    // A connector with no existing entry is created here and appended at the end
                    // of file.Connectors.
                    LocomotiveProgrammingFile.Connector c = new LocomotiveProgrammingFile.Connector
                    {
                        NamePhysical = connector.Name
                    };

                    c.Name.Add(Translation.Language.TwoLetterISOLanguageName.ToLower(), connector.Description);

                    c.Class = eEquipmentClass.Light;

                    if (connector.IsConnectorTypeCoupling)
                        c.Class = eEquipmentClass.Coupling;

                    else if (connector.IsConnectorTypeOff)
                        c.Class = eEquipmentClass.None;

                    else if (connector.IsConnectorTypeSteam)
                        c.Class = eEquipmentClass.Steam;

                    else if (connector.IsConnectorTypeServo)
                        c.Class = eEquipmentClass.Servo;

                    c.Dim1 = connector.Dim1;
                    c.Dim2 = connector.Dim2;
                    c.ServoPositionA = connector.ServoPositionA;
                    c.ServoPositionB = connector.ServoPositionB;
                    c.ServoSpeed = connector.ServoSpeed;
                    c.TurnOnEffect = connector.TurnOnEffect;
                    c.Effect = connector.LightEffect;
                    c.AutoOffTime = (int)connector.AutoOffTime;

                    if (connector.Name != eConnectorPhysical.AUX0_FRONT)
                    {
                        c.IsExtendedBlinkGeneratorCross = connector.IsExtendedBlinkGeneratorCross;
                    }

                    if (c.Class == eEquipmentClass.Steam)
                    {
                        if (!connector.IsSteamActivityRegulated)
                        {
                            c.Effect = eConnectorEffect.SteamPwmConstant;
                            c.SteamLoad = connector.SteamPwmLoad;
                        }
                        else if (connector.IsSteamPwmBasedOnLoad)
                        {
                            c.Effect = eConnectorEffect.SteamPwmDrive;
                            c.SteamLoad = connector.SteamPwmLoad;
                            c.SteamLoadThreshold = connector.SteamLoadThreshold;
                            c.DecoderParameterA1 = connector.SteamPwmLoad;
                            c.DecoderParameterA2 = connector.SteamLoadThreshold;
                        }
                        else
                        {
                            c.Effect = eConnectorEffect.SteamPwmBasedOnLoad;
                            c.SteamPwmDrive = connector.SteamPwmDrive;
                            c.SteamSpeedThreshold = connector.SteamSpeedThreshold;
                            c.DecoderParameterA1 = connector.SteamPwmDrive;
                            c.DecoderParameterA2 = connector.SteamSpeedThreshold;
                        }
                    }

                    // Same AUX4 and AUX5 coupling override as for an existing entry.
                    if (c.Class == eEquipmentClass.Coupling)
                    {
                        if (connector.Name == eConnectorPhysical.AUX4)
                            c.Effect = eConnectorEffect.DirectionMapping;
                        else if (connector.Name == eConnectorPhysical.AUX5)
                            c.Effect = eConnectorEffect.BlinkGeneratorExtended;
                    }

                    c.ExtendedBlinkGeneratorIndex = connector.ExtendedBlinkGeneratorIndex;

                    file.Connectors.Add(c);
                }
            }
        }

        // Function entries are keyed by number. An entry is created the first time a number is
        // seen and reused after that, so the name assigned below replaces any earlier one.
        foreach (var function in GetFunctionKeys())
        {
            if (!file.Functions.ContainsKey(function.Number))
            {
                file.Functions.Add(function.Number, new LocomotiveProgrammingFile.Function(function.Number));
            }

            file.Functions[function.Number].Name.Translation = function.Name;

            // Each flag is written only when the function supports it; otherwise the file's
            // existing value stays.
            if (function.CanEnabledAtDirectCurrent)
                file.Functions[function.Number].IsAnalog = function.EnabledAtDirectCurrent;
            if (function.CanControlledByConsistAddress)
                file.Functions[function.Number].IsConsistAddress = function.IsControlledByConsistAddress;
            if (function.CanControlledByConsistAddressBackwards)
                file.Functions[function.Number].IsConsistAddressBackwards = function.IsControlledByConsistAddressBackwards;

            // RailCom and mfx details are added only for function objects that implement those
            // interfaces.
            if (function is IRailcomFunction)
            {
                file.Functions[function.Number].Type = ((IRailcomFunction)function).FunctionRailComType;
                file.Functions[function.Number].RailcomIcon = (int)((IRailcomFunction)function).FunctionRailComIcon;
                file.Functions[function.Number].IsMoment = ((IRailcomFunction)function).IsFunctionMoment;
                file.Functions[function.Number].IsInverted = ((IRailcomFunction)function).IsFunctionInverse;
            }

            if (function is IMfxFunction)
            {
                file.Functions[function.Number].MfxIcon = (int)((IMfxFunction)function).FunctionMfxIcon;
            }
        }

        foreach (var fMapping in GetFunctionMappings())
        {
            LocomotiveProgrammingFile.Mapping mapping = new LocomotiveProgrammingFile.Mapping
            {
                Index = fMapping.Index
            };

            // Ons, physical outputs and logical outputs are always copied. Offs, driving and
            // direction are copied only when the mapping reports them.
            mapping.Ons.AddRange(fMapping.Ons.GetList());

            if (fMapping.HasOffs)
            {
                mapping.Offs.AddRange(fMapping.Offs.GetList());
            }

            if (fMapping.HasDriving)
            {
                mapping.Driving = fMapping.Driving;
            }

            // Forward maps to true and reverse to false. Any other direction leaves the mapping's
            // Direction unset.
            if (fMapping.HasDirection)
            {
                if (fMapping.Direction == eDirections.Forward)
                    mapping.Direction = true;
                if (fMapping.Direction == eDirections.Backward)
                    mapping.Direction = false;
            }

            mapping.OutsPhysical.AddRange(fMapping.OutsPhysical.GetList());
            mapping.OutsLogical.AddRange(fMapping.OutsLogical.GetList());

            // Sound outputs may be null on a mapping and are skipped in that case.
            if (fMapping.OutsSound != null)
            {
                mapping.OutsSound.AddRange(fMapping.OutsSound.GetList());
            }

            mapping.Name = new TranslationDictionary();
            mapping.Name.Translation = fMapping.Name;

            if (fMapping is SmartDecoderXP5_1FunctionMappingComplexBlock)
            {
                mapping.OutsSoundFlag = ((SmartDecoderXP5_1FunctionMappingComplexBlock)fMapping).OutSoundFlag;
            }

            mapping.OutsSoundFlag = fMapping.OutSoundFlag;

            file.Mappings.Add(mapping);
        }

        if (HasSound)
        {
            file.Behavior.Sound.LoadControlZeroEnabled = IsLoadControlEnabled;
            file.Behavior.Sound.LoadControlZeroOffsetSlow = LoadControlZeroOffsetSlow;
            file.Behavior.Sound.LoadControlZeroOffsetFast = LoadControlZeroOffsetFast;
            file.Behavior.Sound.LoadControlZeroHysteresis = LoadControlZeroHysteresis;
            file.Behavior.Sound.LoadControlSensitivityGradient = LoadControlSensitivityGradient;
            file.Behavior.Sound.LoadControlPeakLoadThreshold = LoadControlPeakLoadThreshold;
            file.Behavior.Sound.LoadControlPeakLoadTime = LoadControlPeakLoadTime;
            file.Behavior.Sound.VolumeDefault = VolumeDefault;
            file.Behavior.Sound.VolumeControlStep3 = VolumeControlStep3;
            file.Behavior.Sound.VolumeControlStep2 = VolumeControlStep2;
            file.Behavior.Sound.VolumeControlStep1 = VolumeControlStep1;
            file.Behavior.Sound.VolumeMute = VolumeMute;
            file.Behavior.Sound.VolumeControlViaPotentiometerEnabled = IsVolumeControlByPotentiometer;
            file.Behavior.Sound.NoiseGateAttack = (byte)SoundNoiseGateAttack;
            file.Behavior.Sound.NoiseGateRelease = (byte)SoundNoiseGateRelease;
            file.Behavior.Sound.NoiseGateThresholdClose = (byte)SoundNoiseGateThresholdClose;
            file.Behavior.Sound.NoiseGateThresholdOpen = (byte)SoundNoiseGateThresholdOpen;
            file.Behavior.Sound.DuckingAttack = (byte)SoundDuckingAttack;
            file.Behavior.Sound.DuckingRelease = (byte)SoundDuckingRelease;
            file.Behavior.Sound.SettingDriveLockEnabled = IsSoundSettingDriveLockEnabled;
            file.Behavior.Sound.SettingDriveLockAnalogEnabled = IsSoundSettingDriveLockAnalogEnabled;
            file.Behavior.Sound.SettingDriveStopEnabled = IsSoundSettingDriveStopEnabled;
            file.Behavior.Sound.SettingDriveSlowEnabled = IsSoundSettingDriveSlowEnabled;
            file.Behavior.Sound.SettingDriveHoldEnabled = IsSoundSettingDriveHoldEnabled;
            file.Behavior.Sound.SettingCouplingEnabled = IsSoundSettingCouplingEnabled;
            file.Behavior.Sound.SoundSpeedCurveSqueal = (byte)SoundSpeedCurveSqueal;
            file.Behavior.Sound.SoundSpeedBrakeNoise = (byte)SoundSpeedBrakeNoise;
            file.Behavior.LocoHasWheelSensor = IsSoundSettingUseWheelSensor;
            file.Behavior.Sound.GearsCount = SoundSettingsCountGears;
            file.Behavior.Sound.CylindersCount = SoundSettingsCountCylinders;
            file.Behavior.Sound.AlternativeProcessing = SoundStageAlternativeProcessing1;
            file.Behavior.Sound.AlternativeProcessing2 = SoundStageAlternativeProcessing2;
            file.Behavior.Sound.AlternativeProcessing3 = SoundStageAlternativeProcessing3;
            file.Behavior.Sound.AlternativeProcessing4 = SoundStageAlternativeProcessing4;
            file.Behavior.Sound.AlternativeProcessing5 = SoundStageAlternativeProcessing5;
            file.Behavior.Sound.AlternativeProcessing6 = SoundStageAlternativeProcessing6;
            file.Behavior.Sound.AlternativeProcessing7 = SoundStageAlternativeProcessing7;
            file.Behavior.Sound.AlternativeProcessing8 = SoundStageAlternativeProcessing8;

            // Samples are keyed by the decoder's own sample key, and only Id, Name and Data are
            // carried into the file.
            foreach (var soundsample in Decoder.Soundsamples)
            {
                file.Soundsamples.Add(soundsample.Key, new LocomotiveProgrammingFile.Soundsample
                {
                    Id = soundsample.Value.Id,
                    Name = soundsample.Value.Name,
                    Data = soundsample.Value.Data
                });
            }

            // Slots are keyed by slot number. Each conversion receives the file that is being
            // built.
            foreach (var slot in Decoder.Soundslots)
            {
                file.Soundslots.Add(slot.Number, slot.ToLocomotiveProgrammingFileSoundslot(file));
            }
        }

        return file;
    }
}
