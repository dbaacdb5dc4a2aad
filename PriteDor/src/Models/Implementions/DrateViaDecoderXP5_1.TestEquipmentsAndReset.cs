using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1
    {
        /// <summary>
        /// Builds the list of equipment outputs a user may pick for testing. Connectors keep the
        /// order returned by GetConnectors, and an empty source gives an empty array, never null.
        /// </summary>
        public IConnector[] GetEquipmentConnectors()
        {
            var tConnectors = new List<IConnector>();

            // Every candidate comes from this one list, so an output missing here never appears,
            // even if the article flags below allow it.
            var tConnectorsTest = this.GetConnectors();

            for (int i = 0; i < tConnectorsTest.Length; i++)
            {
                // A connector without a Name can never match any of the groups below, so it is
                // skipped before any comparison is made.
                if (tConnectorsTest[i].Name != null)
                {
                    // The AUX and ExtendedAUX outputs are always offered, whatever article
                    // information the decoder has.
                    if (tConnectorsTest[i].Name == eConnectorPhysical.AUX0_FRONT
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX0_REAR
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX1
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX2
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX3
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX4
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX5
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX6
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX7
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX8
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX9
                        || tConnectorsTest[i].Name == eConnectorPhysical.AUX10
                        || tConnectorsTest[i].Name == eConnectorPhysical.ExtendedAUX1
                        || tConnectorsTest[i].Name == eConnectorPhysical.ExtendedAUX2
                        || tConnectorsTest[i].Name == eConnectorPhysical.ExtendedAUX3
                        || tConnectorsTest[i].Name == eConnectorPhysical.ExtendedAUX4
                        || tConnectorsTest[i].Name == eConnectorPhysical.ExtendedAUX5)
                    {
                        tConnectors.Add(tConnectorsTest[i]);
                    }

                    // Without article information only the plain AUX outputs are returned, because
                    // the loco-light and train-bus groups are each tied to an article flag.
                    if (Decoder.SolderaArticleInformation != null)
                    {
                        // The LocoA outputs are offered only when the article reports a loco light
                        // controller.
                        if (Decoder.SolderaArticleInformation.HasLocoLightController)
                        {
                            if (tConnectorsTest[i].Name == eConnectorPhysical.LocoA1
                                || tConnectorsTest[i].Name == eConnectorPhysical.LocoA2
                                || tConnectorsTest[i].Name == eConnectorPhysical.LocoA3
                                || tConnectorsTest[i].Name == eConnectorPhysical.LocoA4
                                || tConnectorsTest[i].Name == eConnectorPhysical.LocoA5
                                || tConnectorsTest[i].Name == eConnectorPhysical.LocoA6
                                || tConnectorsTest[i].Name == eConnectorPhysical.LocoA7)
                            {
                                tConnectors.Add(tConnectorsTest[i]);
                            }
                        }
                        
                        // The train-bus group mixes logical schemes and physical outputs, since
                        // Name is compared against both eConnectorLogical and eConnectorPhysical
                        // values. The physical list holds A9, A10, A12 and A13 only.
                        if (Decoder.SolderaArticleInformation.HasTrainBusController)
                        {
                            // The three groups test different Name values, so no connector is
                            // added twice within one pass.
                            if (tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme1
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme2
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme3
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme4
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme5
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme6
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme7
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme8
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme9
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme10
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme11
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme12
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme13
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme14
                                || tConnectorsTest[i].Name == eConnectorLogical.TrainBusScheme15

                                || tConnectorsTest[i].Name == eConnectorPhysical.TrainBusA9
                                || tConnectorsTest[i].Name == eConnectorPhysical.TrainBusA10
                                || tConnectorsTest[i].Name == eConnectorPhysical.TrainBusA12
                                || tConnectorsTest[i].Name == eConnectorPhysical.TrainBusA13
                               )
                            {
                                tConnectors.Add(tConnectorsTest[i]);
                            }
                        }
                    }
                }
            }

            return tConnectors.ToArray();
        }

        /// <summary>
        /// Marks every connector whose physical or logical name equals the given one as AUXILIARY.
        /// When nothing matches, no state changes.
        /// </summary>
        public void SetTestEquipmentAuxiliary(eConnectorName connector)
        {
            for (int i = 0; i < Decoder.Car.Connectors.Count; i++)
            {
                // Both name kinds are checked for each connector, so one connector can match
                // through either of its names.
                if (Decoder.Car.Connectors[i].NamePhysical != null &&
                    Decoder.Car.Connectors[i].NamePhysical.Equals(connector))
                {
                    // The state is written through GetConnectorByName, not through the indexed
                    // element itself, so the change lands on whatever object that lookup returns
                    // for the name.
                    this.Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NamePhysical).State =
                        eConnectorState.On;
                }

                if (Decoder.Car.Connectors[i].NameLogical != null &&
                    Decoder.Car.Connectors[i].NameLogical.Equals(connector))
                {
                    this.Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NameLogical).State =
                        eConnectorState.On;
                }
            }
        }

        /// <summary>
        /// Clears the AUXILIARY mark again. A null connector means "clear all": every named
        /// connector is set to NONE, not just the ones that were marked.
        /// </summary>
        public void ClearTestEquipmentAuxiliary(eConnectorName connector)
        {
            if (connector == null)
            {
                // Connectors with no physical and no logical name are left alone, since they
                // cannot be looked up by name.
                for (int i = 0; i < Decoder.Car.Connectors.Count; i++)
                {
                    if (Decoder.Car.Connectors[i].NamePhysical != null)
                    {
                        Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NamePhysical).State =
                            eConnectorState.Off;
                    }

                    if (Decoder.Car.Connectors[i].NameLogical != null)
                    {
                        Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NameLogical).State =
                            eConnectorState.Off;
                    }
                }
                // The early return keeps the matching loop below from comparing against a null
                // connector.
                return;
            }

            // The same matching rule as SetTestEquipmentAuxiliary, so a clear always undoes
            // exactly the outputs a set with the same argument marked.
            for (int i = 0; i < Decoder.Car.Connectors.Count; i++)
            {
                if (Decoder.Car.Connectors[i].NamePhysical != null &&
                    Decoder.Car.Connectors[i].NamePhysical.Equals(connector))
                {
                    this.Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NamePhysical).State =
                        eConnectorState.Off;
                }

                if (Decoder.Car.Connectors[i].NameLogical != null &&
                    Decoder.Car.Connectors[i].NameLogical.Equals(connector))
                {
                    this.Decoder.Car.GetConnectorByName(Decoder.Car.Connectors[i].NameLogical).State =
                        eConnectorState.Off;
                }
            }
        }

        /// <summary>
        /// Resets the decoder to factory settings on the programming track, then returns to the
        /// main track and drops every cached CV field of this class. Returns false, without
        /// touching the hardware, when the command station is not a DrateViaProgrammer.
        /// </summary>
        public virtual async Task<bool> ResetBasicSettings()
        {
            if (Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer commandStation)
            {
                // The token is only used as a signal. The worker cancels it when the sequence is
                // done, and the calling thread waits on its handle.
                CancellationTokenSource cts = new CancellationTokenSource();
                var t = Task.Run(async () =>
                {
                    //sending reset cv command
                    commandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                    // Gives the programming track 2 seconds to power up before the first command
                    // is sent.
                    await Task.Delay(2000);
                    // The reset write is sent twice. An exception from one attempt is swallowed,
                    // so the second attempt and the rest of the sequence still run.
                    for (int i = 0; i < 2; i++)
                    {
                        try
                        {
                            // Writes value 8 to CV 8 in programming mode. This is the reset
                            // command named in the comment above.
                            await commandStation.DccConfigurationVariableProgModeWrite(8, 8);
                            // A 500 ms pause separates the two reset writes.
                            await Task.Delay(500);
                        }
                        catch (Exception e)
                        {
                        }
                    }

                    // A further 3 seconds pass before LocoProcessor is reset, so its reset starts
                    // only after the decoder has had time to handle the CV writes.
                    await Task.Delay(3000);

                    // LocoProcessor is reset while still on the programming track. The switch back
                    // to the main track only happens after this call completes.
                    await LocoProcessor.ResetBasicSettings();

                    //go back to main track and reset the values
                    commandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigital;

                    // The in-memory CVs are set to factory values only after the hardware reset,
                    // so the model matches the decoder once the track mode is back on main.
                    Decoder.ResetToBasicCvsToFactory();

                    // RailCom is set up again on the main track after the CVs are reset.
                    await Decoder.Car.InitRailcom(null);

                    // Releases the caller that is blocked in WaitAny below. This is the last step
                    // of the worker, so every step above has finished before the cached fields are
                    // cleared.
                    cts.Cancel();
                    return;
                });

                // This blocks the calling thread, not just the task, until the worker cancels the
                // token or ends, also when a step of it threw.
                WaitHandle.WaitAny(new[] { cts.Token.WaitHandle, ((IAsyncResult)t).AsyncWaitHandle });

                // Every cached CV field is set to null, so none of them still holds a value read
                // before the reset.
                solderaArticleNumberConfigurationVariable = null;
                solderaArticleNumberMfxConfigurationVariable = null;
                solderaArticleVersionConfigurationVariable = null;
                dccAckPulseLengthConfigurationVariable = null;
                useDccProgAddress3ConfigurationVariable = null;
                dccAcceptProgramingCommandWithoutRepeatConfigurationVariable = null;
                controlTheoryOffsetConfigurationVariable = null;
                controlTheoryMeasurementGapEMFConfigurationVariable = null;
                this.isControlTheoryMotorTypeConfigurationVariable = null;
                this.isControlTheoryControlPackageWidthConfigurationVariable = null;
                this.isControlTheoryKPeriodConfigurationVariable = null;
                this.isControlTheoryIsMinMaxAdaptivEnabledConfigurationVariable = null;
                controlTheoryMeasurementOffsetMotorBEMFConfigurationVariable = null;
                controlTheoryMinimumPwmPacketLengthConfigurationVariable = null;
                controlTheoryProportionalRisingLimitDigitalConfigurationVariable = null;
                controlTheoryProportionalRisingLimitAnalogConfigurationVariable = null;
                controlTheoryProportionalFallingLimitDigitalConfigurationVariable = null;
                controlTheoryProportionalFallingLimitAnalogConfigurationVariable = null;
                speedRateSmoothAccelerationConfigurationVariable = null;
                isRailcomEnabledConfigurationVariable = null;
                railComLocomotiveNameConfigurationVariable = null;
                isRailcomChannel1EnabledConfigurationVariable = null;
                isRailcomChannel1AutoOffEnabledConfigurationVariable = null;
                isRailcomChannel2EnabledConfigurationVariable = null;
                isRailcomPlusEnabledConfigurationVariable = null;
                railComLocomotiveIcon257ConfigurationVariable = null;
                railComLocomotiveIcon258ConfigurationVariable = null;
                railComLocomotiveIcon259ConfigurationVariable = null;
                railComLocomotiveIcon260ConfigurationVariable = null;
                isMfxEnabledConfigurationVariable = null;
                mfxLocomotiveIcon269ConfigurationVariable = null;
                mfxLocomotiveIcon270ConfigurationVariable = null;
                mfxLocomotiveIcon271ConfigurationVariable = null;
                mfxLocomotiveIcon272ConfigurationVariable = null;
                isSelectrixEnabledConfigurationVariable = null;
                isMotorolaEnabled12_3ConfigurationVariable = null;
                isRadioEnabledConfigurationVariable = null;
                this.susiProtocolDelayPacketsConfigurationVariable = null;
                this.susiProtocolDelayTransmissionConfigurationVariable = null;
                this.susiProtocolTimeoutResponseConfigurationVariable = null;
                this.susiProtocolClockSpeedConfigurationVariable = null;
                this.susiProtocolSendSpeedTargetConfigurationVariable = null;
                this.susiProtocolSendSpeedActualConfigurationVariable = null;
                this.susiProtocolSendLoadConfigurationVariable = null;
                this.isSusiProtocolSendFunctionGroup1ConfigurationVariable = null;
                this.isSusiProtocolSendFunctionGroup2ConfigurationVariable = null;
                this.isSusiProtocolSendFunctionGroup3ConfigurationVariable = null;
                this.isSusiProtocolSendFunctionGroup4ConfigurationVariable = null;
                this.isSusiProtocolSendFunctionGroup5ConfigurationVariable = null;
                this.isSusiProtocolSendFunctionGroup6ConfigurationVariable = null;
                this.isSusiProtocolSendFunctionGroup7ConfigurationVariable = null;
                this.isSusiProtocolSendFunctionGroup8ConfigurationVariable = null;
                this.isSusiProtocolSendFunctionGroup9ConfigurationVariable = null;
                this.usedInternalSpeedCharacteristicsConfigurationVariable = null;
                speedAdjustAccelerationConfigurationVariable = null;
                speedAdjustDecelerationConfigurationVariable = null;
                this.powerLostDataTimeoutConfigurationVariable = null;
                isAbcLeftTrackPositivConfigurationVariable = null;
                isAbcRightTrackPositivConfigurationVariable = null;
                abcBrakeVoltageDifferenceConfigurationVariable = null;
                abcUseAbv1ConfigurationVariable = null;
                abcUseAbv2ConfigurationVariable = null;
                isAbcShuttleTrainControlEnabledConfigurationVariable = null;
                isAbcDriveSlowAtStopTrackConfigurationVariable = null;
                isAbcSlowSpeedLeftTrackPositivConfigurationVariable = null;
                isAbcSlowSpeedRightTrackPositivConfigurationVariable = null;
                abcBrakeSpeedConfigurationVariable = null;
                abcWaitTimeOnDirectionChangeConfigurationVariable = null;
                isHluBrakeEnabledConfigurationVariable = null;
                isDcBrakeInDirectionConfigurationVariable = null;
                isDcBrakeContrariwiseDirectionConfigurationVariable = null;
                constantBrakingDistanceEnabledConfigurationVariable = null;
                // The chained assignment sets all five constant-braking-distance activation fields
                // to null in one statement.
                isConstantBrakingDistanceActivatingDccAddressConfigurationVariable =
                    isConstantBrakingDistanceActivatingDcConfigurationVariable =
                        isConstantBrakingDistanceActivatingDccConfigurationVariable =
                            isConstantBrakingDistanceActivatingSpeed0ConfigurationVariable =
                                isConstantBrakingDistanceActivatingAbcConfigurationVariable = null;
                constantBrakingDistanceStoppingDistanceConfigurationVariable = null;
                constantBrakingDistanceSpeedConfigurationVariable = null;
                // This chain nulls both the high-speed and the slow-speed calibration fields.
                constantBrakingDistanceCalibrationHighSpeedConfigurationVariable =
                    constantBrakingDistanceCalibrationSlowSpeedConfigurationVariable = null;
                constantBrakingDistanceTestFunctionKeyConfigurationVariable = null;
                watchdogTemperatureConfigurationVariable = null;
                watchdogEngineCurrentConfigurationVariable = null;
                waitTimeOnDirectionChangeConfigurationVariable = null;
                soundNoiseGateAttackConfigurationVariable = null;
                soundNoiseGateReleaseConfigurationVariable = null;
                soundNoiseGateThresholdCloseConfigurationVariable = null;
                soundNoiseGateThresholdOpenConfigurationVariable = null;
                soundDuckingAttackConfigurationVariable = null;
                soundDuckingReleaseConfigurationVariable = null;
                // The firmware version fields are cleared as well, so they are not kept from
                // before the reset.
                firmwareVersion1ConfigurationVariable = null;
                firmwareVersion2ConfigurationVariable = null;
                firmwareVersion3ConfigurationVariable = null;
                speedRateAcceleration2ConfigurationVariable = null;
                speedRateDeceleration2ConfigurationVariable = null;
                speedRateAcceleration3ConfigurationVariable = null;
                speedRateDeceleration3ConfigurationVariable = null;
                useSusiConnectorsAsLogicOutputsConfigurationVariable = null;
                useSusiConnectorsAsServosConfigurationVariable = null;
                servo1PositionAConfigurationVariable = null;
                servo1SettingsConfigurationVariable = null;
                servo1ValueByRailComConsumptionConfigurationVariable = null;
                servo1ValueByDccAnalogChannelConfigurationVariable = null;
                servo1PositionBConfigurationVariable = null;
                servo1SpeedConfigurationVariable = null;
                servo2PositionAConfigurationVariable = null;
                servo2SettingsConfigurationVariable = null;
                servo2ValueByRailComConsumptionConfigurationVariable = null;
                servo2ValueByDccAnalogChannelConfigurationVariable = null;
                servo2PositionBConfigurationVariable = null;
                servo2SpeedConfigurationVariable = null;
                servo3PositionAConfigurationVariable = null;
                servo3SettingsConfigurationVariable = null;
                servo3ValueByRailComConsumptionConfigurationVariable = null;
                servo3ValueByDccAnalogChannelConfigurationVariable = null;
                servo3PositionBConfigurationVariable = null;
                servo3SpeedConfigurationVariable = null;
                servo4PositionAConfigurationVariable = null;
                servo4SettingsConfigurationVariable = null;
                servo4ValueByRailComConsumptionConfigurationVariable = null;
                servo4ValueByDccAnalogChannelConfigurationVariable = null;
                servo4PositionBConfigurationVariable = null;
                servo4SpeedConfigurationVariable = null;
                servo5PositionAConfigurationVariable = null;
                servo5SettingsConfigurationVariable = null;
                servo5ValueByRailComConsumptionConfigurationVariable = null;
                servo5ValueByDccAnalogChannelConfigurationVariable = null;
                servo5PositionBConfigurationVariable = null;
                servo5SpeedConfigurationVariable = null;
                servo6PositionAConfigurationVariable = null;
                servo6SettingsConfigurationVariable = null;
                servo6ValueByRailComConsumptionConfigurationVariable = null;
                servo6ValueByDccAnalogChannelConfigurationVariable = null;
                servo6PositionBConfigurationVariable = null;
                servo6SpeedConfigurationVariable = null;
                smokeUnitCalibrationWheelTriggerConfigurationVariable = null;
                couplingTimeActivatingConfigurationVariable = null;
                couplingCurrentHoldingConfigurationVariable = null;
                isCouplingInterchangedConfigurationVariable = null;
                energySavingLampEffectBrightnessConfigurationVariable = null;
                energySavingLampEffectOnTimeConfigurationVariable = null;
                neonLightFlashTimeConfigurationVariable = null;
                fadeEffectTimeConfigurationVariable = null;
                fadeEffectOutTimeConfigurationVariable = null;
                blinkGenerator1OnTimeConfigurationVariable = null;
                blinkGenerator2OnTimeConfigurationVariable = null;
                blinkGenerator3OnTimeConfigurationVariable = null;
                blinkGenerator4OnTimeConfigurationVariable = null;
                autoOffEffectSpeedConfigurationVariable = null;
                shuntingTangoSpeedConfigurationVariable = null;
                shuntingTangoTimePullDisconnectConfigurationVariable = null;
                shuntingTangoTimePullConnectConfigurationVariable = null;
                shuntingTangoTimePushConfigurationVariable = null;
                volumeDefaultConfigurationVariable = null;
                volumeMuteConfigurationVariable = null;
                isSoundSettingUseWheelSensorConfigurationVariable = null;
                soundSettingsCountGearsConfigurationVariable = null;
                soundSettingsCountCylindersConfigurationVariable = null;
                isSoundSettingDriveLockEnabledConfigurationVariable = null;
                isSoundSettingDriveStopEnabledConfigurationVariable = null;
                isSoundSettingDriveHoldEnabledConfigurationVariable = null;
                isSoundSettingDriveSlowEnabledConfigurationVariable = null;
                isSoundSettingDriveLockAnalogEnabledConfigurationVariable = null;
                isSoundSettingCouplingEnabledConfigurationVariable = null;
                volumeControlStep1ConfigurationVariable = null;
                volumeControlStep2ConfigurationVariable = null;
                volumeControlStep3ConfigurationVariable = null;
                soundStageAlternativeProcessing1ConfigurationVariable = null;
                soundStageAlternativeProcessing2ConfigurationVariable = null;
                soundStageAlternativeProcessing3ConfigurationVariable = null;
                soundStageAlternativeProcessing4ConfigurationVariable = null;
                soundStageAlternativeProcessing5ConfigurationVariable = null;
                soundStageAlternativeProcessing6ConfigurationVariable = null;
                soundStageAlternativeProcessing7ConfigurationVariable = null;
                soundStageAlternativeProcessing8ConfigurationVariable = null;
                soundSpeedCurveSquealConfigurationVariable = null;
                soundSpeedBrakeNoiseConfigurationVariable = null;
                isLoadControlEnabledConfigurationVariable = null;
                loadControlZeroOffsetSlowConfigurationVariable = null;
                loadControlZeroHysteresisConfigurationVariable = null;
                loadControlSensitivityGradientConfigurationVariable = null;
                loadControlPeakLoadThresholdConfigurationVariable = null;
                loadControlPeakLoadTimeConfigurationVariable = null;
                loadControlConfigurationConfigurationVariables = null;
                this.isComplexMappingEnabledConfigurationVariable = null;
                useMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable = null;
                directCurrentMinimumVoltageConfigurationVariable = null;
                directCurrentMinimumVoltageSoundConfigurationVariable = null;
                this.directCurrentMaximumVoltageConfigurationVariable = null;
                this.directCurrentHystereseConfigurationVariable = null;

                // True only means the reset sequence has ended (a step that throws ends it early).
                // The CV writes above report no result of their own.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lets derived classes say whether ResetAdvancedSettings is supported. The base getter has
        /// no setter and no initializer, so it returns false.
        /// </summary>
        public virtual bool CanResetAdvancedSettings { get; }
        /// <summary>
        /// The base version ignores options and always returns false. Derived classes override it
        /// when they support an advanced reset.
        /// </summary>
        public virtual async Task<bool> ResetAdvancedSettings(string[] options)
        {
            return false;
        }

        /// <summary>
        /// Writes the current servo CVs of all six servos to the decoder on the programming track.
        /// The caller gets a task that completes with true after the writes, or with false when the
        /// command station is not a DrateViaProgrammer.
        /// </summary>
        public Task<bool> CopyActiveSettingsToFactorySettings()
        {
            // The result is passed back through a TaskCompletionSource because the work runs on
            // the thread pool and the started task is discarded.
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            _ = Task.Run(async() =>
            {
                if (Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer drateViaProgrammer)
                {
                    // The technology bits are set before switching to the programming track, so
                    // the CV writes below are not the first step after that switch.
                    // Left out of the build: nothing in the tree declares SetAllTechnologyBitsForLoco or says which bits it sets.
#if TECHNOLOGY_BITS
                    SetAllTechnologyBitsForLoco();
#endif

                    // All servo writes happen on the programming track. The mode goes back to
                    // MAIN_TRACK only after the last write has finished.
                    drateViaProgrammer.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;

                    //Servo1////////////////////////
                    await DccWrite(Servo1PositionAConfigurationVariable);
                    // Each servo block is written in the same order: position A, settings, value
                    // from RailCom consumption, value from the DCC analog channel, position B,
                    // speed. Each write is awaited, so only one CV is on the track at a time.
                    await DccWrite(Servo1SettingsConfigurationVariable);
                    await DccWrite(Servo1ValueByRailComConsumptionConfigurationVariable);
                    await DccWrite(Servo1ValueByDccAnalogChannelConfigurationVariable);
                    await DccWrite(Servo1PositionBConfigurationVariable);
                    await DccWrite(Servo1SpeedConfigurationVariable);

                    //Servo2////////////////////////
                    await DccWrite(Servo2PositionAConfigurationVariable);
                    await DccWrite(Servo2SettingsConfigurationVariable);
                    await DccWrite(Servo2ValueByRailComConsumptionConfigurationVariable);
                    await DccWrite(Servo2ValueByDccAnalogChannelConfigurationVariable);
                    await DccWrite(Servo2PositionBConfigurationVariable);
                    await DccWrite(Servo2SpeedConfigurationVariable);

                    //Servo3////////////////////////
                    await DccWrite(Servo3PositionAConfigurationVariable);
                    await DccWrite(Servo3SettingsConfigurationVariable);
                    await DccWrite(Servo3ValueByRailComConsumptionConfigurationVariable);
                    await DccWrite(Servo3ValueByDccAnalogChannelConfigurationVariable);
                    await DccWrite(Servo3PositionBConfigurationVariable);
                    await DccWrite(Servo3SpeedConfigurationVariable);

                    //Servo4///////////////////////
                    await DccWrite(Servo4PositionAConfigurationVariable);
                    await DccWrite(Servo4SettingsConfigurationVariable);
                    await DccWrite(Servo4ValueByRailComConsumptionConfigurationVariable);
                    await DccWrite(Servo4ValueByDccAnalogChannelConfigurationVariable);
                    await DccWrite(Servo4PositionBConfigurationVariable);
                    await DccWrite(Servo4SpeedConfigurationVariable);

                    //Servo5////////////////////////
                    await DccWrite(Servo5PositionAConfigurationVariable);
                    await DccWrite(Servo5SettingsConfigurationVariable);
                    await DccWrite(Servo5ValueByRailComConsumptionConfigurationVariable);
                    await DccWrite(Servo5ValueByDccAnalogChannelConfigurationVariable);
                    await DccWrite(Servo5PositionBConfigurationVariable);
                    await DccWrite(Servo5SpeedConfigurationVariable);

                    //Servo6//////////////////////
                    await DccWrite(Servo6PositionAConfigurationVariable);
                    await DccWrite(Servo6SettingsConfigurationVariable);
                    await DccWrite(Servo6ValueByRailComConsumptionConfigurationVariable);
                    await DccWrite(Servo6ValueByDccAnalogChannelConfigurationVariable);
                    await DccWrite(Servo6PositionBConfigurationVariable);
                    await DccWrite(Servo6SpeedConfigurationVariable);

                    // Returning to the main track comes before the result is set, so a caller that
                    // continues on true already finds the programmer in MAIN_TRACK mode.
                    drateViaProgrammer.Mode = eDrateViaProgrammerPowerMode.TrackDigital;

                    response.SetResult(true);
                    return;
                }

                // False is set without any mode change or write, so the hardware is left as it
                // was.
                response.SetResult(false);
            });

            return response.Task;
        }
    }
}
