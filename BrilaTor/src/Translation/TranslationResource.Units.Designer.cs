namespace BrilaTor.Translation {
    internal partial class TranslationResource {

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start-up time ähnelt.
        /// </summary>
        internal static string unit_connectorMotorStartUpTime {
            get {
                return ResourceManager.GetString("unit.connectorMotorStartUpTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stopping time ähnelt.
        /// </summary>
        internal static string unit_connectorMotorStoppingTime {
            get {
                return ResourceManager.GetString("unit.connectorMotorStoppingTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Light Fireboxes: ähnelt.
        /// </summary>
        internal static string unit_connectorNeonLightFlashCount {
            get {
                return ResourceManager.GetString("unit.connectorNeonLightFlashCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firebox light duration ähnelt.
        /// </summary>
        internal static string unit_connectorNeonLightFlashTime {
            get {
                return ResourceManager.GetString("unit.connectorNeonLightFlashTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Servo power time (after moving): ähnelt.
        /// </summary>
        internal static string unit_connectorServoConsumptionTime {
            get {
                return ResourceManager.GetString("unit.connectorServoConsumptionTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Activation ähnelt.
        /// </summary>
        internal static string unit_connectorSteamDrivePwm {
            get {
                return ResourceManager.GetString("unit.connectorSteamDrivePwm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Driving ähnelt.
        /// </summary>
        internal static string unit_connectorSteamDrivingPwm {
            get {
                return ResourceManager.GetString("unit.connectorSteamDrivingPwm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Idle ähnelt.
        /// </summary>
        internal static string unit_connectorSteamIdlePwm {
            get {
                return ResourceManager.GetString("unit.connectorSteamIdlePwm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Full load ähnelt.
        /// </summary>
        internal static string unit_connectorSteamLoadPwm {
            get {
                return ResourceManager.GetString("unit.connectorSteamLoadPwm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Full load above ähnelt.
        /// </summary>
        internal static string unit_connectorSteamLoadThreshold {
            get {
                return ResourceManager.GetString("unit.connectorSteamLoadThreshold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Starting ähnelt.
        /// </summary>
        internal static string unit_connectorSteamStartPwm {
            get {
                return ResourceManager.GetString("unit.connectorSteamStartPwm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start-up speed threshold ähnelt.
        /// </summary>
        internal static string unit_connectorSteamStartSpeedThreshold {
            get {
                return ResourceManager.GetString("unit.connectorSteamStartSpeedThreshold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start-up time [ms] ähnelt.
        /// </summary>
        internal static string unit_connectorSteamTimeStarting {
            get {
                return ResourceManager.GetString("unit.connectorSteamTimeStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Idle time [s] ähnelt.
        /// </summary>
        internal static string unit_connectorSteamTimeWaiting {
            get {
                return ResourceManager.GetString("unit.connectorSteamTimeWaiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Length of ACK pulse ähnelt.
        /// </summary>
        internal static string unit_dccAckPulseLength {
            get {
                return ResourceManager.GetString("unit.dccAckPulseLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Black {0}% ähnelt.
        /// </summary>
        internal static string unit_effectInformationPositionOff {
            get {
                return ResourceManager.GetString("unit.effectInformationPositionOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Yellow {0}% ähnelt.
        /// </summary>
        internal static string unit_effectInformationPositionOn {
            get {
                return ResourceManager.GetString("unit.effectInformationPositionOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Change brightness from 0.00% ähnelt.
        /// </summary>
        internal static string unit_effectInformationPwm0_00 {
            get {
                return ResourceManager.GetString("unit.effectInformationPwm0_00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Change brightness at 0.0 m/s ähnelt.
        /// </summary>
        internal static string unit_effectInformationSpeed0_0ms {
            get {
                return ResourceManager.GetString("unit.effectInformationSpeed0_0ms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Changes after {0} seconds ähnelt.
        /// </summary>
        internal static string unit_effectInformationTimeBrightnessChanges {
            get {
                return ResourceManager.GetString("unit.effectInformationTimeBrightnessChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Flickering maximum {0} milliseconds ähnelt.
        /// </summary>
        internal static string unit_effectInformationTimeFlicker {
            get {
                return ResourceManager.GetString("unit.effectInformationTimeFlicker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die switch off after {0} seconds ähnelt.
        /// </summary>
        internal static string unit_effectInformationTimeOff {
            get {
                return ResourceManager.GetString("unit.effectInformationTimeOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die switch on after {0} seconds ähnelt.
        /// </summary>
        internal static string unit_effectInformationTimeOn {
            get {
                return ResourceManager.GetString("unit.effectInformationTimeOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Emergency Brake Deceleration ähnelt.
        /// </summary>
        internal static string unit_emergencyBrakeDeceleration {
            get {
                return ResourceManager.GetString("unit.emergencyBrakeDeceleration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Switch to Period II ähnelt.
        /// </summary>
        internal static string unit_motorControlDynamicPeriodIIMaximumSpeed {
            get {
                return ResourceManager.GetString("unit.motorControlDynamicPeriodIIMaximumSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Switch from speed step 1 to Period I ähnelt.
        /// </summary>
        internal static string unit_motorControlDynamicPeriodIMinimumSpeed {
            get {
                return ResourceManager.GetString("unit.motorControlDynamicPeriodIMinimumSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Back EMF limit ähnelt.
        /// </summary>
        internal static string unit_motorControlEmkCutout {
            get {
                return ResourceManager.GetString("unit.motorControlEmkCutout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fixed period ähnelt.
        /// </summary>
        internal static string unit_motorControlFixedPeriodeDuration {
            get {
                return ResourceManager.GetString("unit.motorControlFixedPeriodeDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die near target speed ähnelt.
        /// </summary>
        internal static string unit_motorControlFlatteningCharacteristicCurveNearTargetSpeed {
            get {
                return ResourceManager.GetString("unit.motorControlFlatteningCharacteristicCurveNearTargetSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die near minimum speed ähnelt.
        /// </summary>
        internal static string unit_motorControlFlatteningCharacteristicCurveNearTargetSpeedMin {
            get {
                return ResourceManager.GetString("unit.motorControlFlatteningCharacteristicCurveNearTargetSpeedMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kick pulse ähnelt.
        /// </summary>
        internal static string unit_motorControlKickPulse {
            get {
                return ResourceManager.GetString("unit.motorControlKickPulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Power loss if commanded stop after ähnelt.
        /// </summary>
        internal static string unit_powerLostBatteryTimeout {
            get {
                return ResourceManager.GetString("unit.powerLostBatteryTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Power loss timeout could not be set, as it must be at least ähnelt.
        /// </summary>
        internal static string unit_powerLostBatteryTimeoutMin {
            get {
                return ResourceManager.GetString("unit.powerLostBatteryTimeoutMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Power loss if no data after ähnelt.
        /// </summary>
        internal static string unit_powerLostDataTimeout {
            get {
                return ResourceManager.GetString("unit.powerLostDataTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Power loss timeout could not be set, as it must be at least ähnelt.
        /// </summary>
        internal static string unit_powerLostDataTimeoutMin {
            get {
                return ResourceManager.GetString("unit.powerLostDataTimeoutMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Offset BEMF ähnelt.
        /// </summary>
        internal static string unit_powerManagementBatteryChargingOffset {
            get {
                return ResourceManager.GetString("unit.powerManagementBatteryChargingOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Battery charging Offset could not be set, as it must be at least ähnelt.
        /// </summary>
        internal static string unit_powerManagementBatteryChargingOffsetMin {
            get {
                return ResourceManager.GetString("unit.powerManagementBatteryChargingOffsetMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stopping Tango ähnelt.
        /// </summary>
        internal static string unit_shuntingTangoLeadingTime {
            get {
                return ResourceManager.GetString("unit.shuntingTangoLeadingTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pressing Tango ähnelt.
        /// </summary>
        internal static string unit_shuntingTangoPressingTime {
            get {
                return ResourceManager.GetString("unit.shuntingTangoPressingTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tango Coupling ähnelt.
        /// </summary>
        internal static string unit_shuntingTangoRemovingConnectTime {
            get {
                return ResourceManager.GetString("unit.shuntingTangoRemovingConnectTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tango Uncoupling ähnelt.
        /// </summary>
        internal static string unit_shuntingTangoRemovingDisconnectTime {
            get {
                return ResourceManager.GetString("unit.shuntingTangoRemovingDisconnectTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Removing Tango ähnelt.
        /// </summary>
        internal static string unit_shuntingTangoRemovingTime {
            get {
                return ResourceManager.GetString("unit.shuntingTangoRemovingTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed ähnelt.
        /// </summary>
        internal static string unit_shuntingTangoSpeedLevel {
            get {
                return ResourceManager.GetString("unit.shuntingTangoSpeedLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Standard volume ähnelt.
        /// </summary>
        internal static string unit_soundDefaultVolume {
            get {
                return ResourceManager.GetString("unit.soundDefaultVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Maximum full load sound time ähnelt.
        /// </summary>
        internal static string unit_soundLoadControlPeakLoadTime {
            get {
                return ResourceManager.GetString("unit.soundLoadControlPeakLoadTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die maximum ähnelt.
        /// </summary>
        internal static string unit_soundRandomMax {
            get {
                return ResourceManager.GetString("unit.soundRandomMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die minimum ähnelt.
        /// </summary>
        internal static string unit_soundRandomMin {
            get {
                return ResourceManager.GetString("unit.soundRandomMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Brake whistle ähnelt.
        /// </summary>
        internal static string unit_soundSpeedBrakeNoise {
            get {
                return ResourceManager.GetString("unit.soundSpeedBrakeNoise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bend squealing ähnelt.
        /// </summary>
        internal static string unit_soundSpeedCurveSqueal {
            get {
                return ResourceManager.GetString("unit.soundSpeedCurveSqueal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Required storage space: {0} ähnelt.
        /// </summary>
        internal static string unit_soundStorageUsage {
            get {
                return ResourceManager.GetString("unit.soundStorageUsage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Volume ähnelt.
        /// </summary>
        internal static string unit_soundVolume {
            get {
                return ResourceManager.GetString("unit.soundVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Volume CV279 ähnelt.
        /// </summary>
        internal static string unit_soundVolumeControlStep1 {
            get {
                return ResourceManager.GetString("unit.soundVolumeControlStep1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Volume CV280 ähnelt.
        /// </summary>
        internal static string unit_soundVolumeControlStep2 {
            get {
                return ResourceManager.GetString("unit.soundVolumeControlStep2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Volume CV281 ähnelt.
        /// </summary>
        internal static string unit_soundVolumeControlStep3 {
            get {
                return ResourceManager.GetString("unit.soundVolumeControlStep3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mute ähnelt.
        /// </summary>
        internal static string unit_soundVolumeMute {
            get {
                return ResourceManager.GetString("unit.soundVolumeMute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Acceleration mode selection ähnelt.
        /// </summary>
        internal static string unit_speedFactorAcceleration {
            get {
                return ResourceManager.GetString("unit.speedFactorAcceleration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Acceleration mode selection (alternative) ähnelt.
        /// </summary>
        internal static string unit_speedFactorAcceleration2 {
            get {
                return ResourceManager.GetString("unit.speedFactorAcceleration2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Disabled ähnelt.
        /// </summary>
        internal static string unit_speedFactorAcceleration3 {
            get {
                return ResourceManager.GetString("unit.speedFactorAcceleration3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Acceleration value ähnelt.
        /// </summary>
        internal static string unit_speedFactorAccelerationValue {
            get {
                return ResourceManager.GetString("unit.speedFactorAccelerationValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deceleration mode selection ähnelt.
        /// </summary>
        internal static string unit_speedFactorDeceleration {
            get {
                return ResourceManager.GetString("unit.speedFactorDeceleration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deceleration mode selection (alternative) ähnelt.
        /// </summary>
        internal static string unit_speedFactorDeceleration2 {
            get {
                return ResourceManager.GetString("unit.speedFactorDeceleration2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Disabled ähnelt.
        /// </summary>
        internal static string unit_speedFactorDeceleration3 {
            get {
                return ResourceManager.GetString("unit.speedFactorDeceleration3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deceleration value ähnelt.
        /// </summary>
        internal static string unit_speedFactorDecelerationValue {
            get {
                return ResourceManager.GetString("unit.speedFactorDecelerationValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Top speed ähnelt.
        /// </summary>
        internal static string unit_speedSettingVoltageMaximum {
            get {
                return ResourceManager.GetString("unit.speedSettingVoltageMaximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Operating speed ähnelt.
        /// </summary>
        internal static string unit_speedSettingVoltageMedium {
            get {
                return ResourceManager.GetString("unit.speedSettingVoltageMedium", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Minimum speed ähnelt.
        /// </summary>
        internal static string unit_speedSettingVoltageMinimum {
            get {
                return ResourceManager.GetString("unit.speedSettingVoltageMinimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die On direction change delay time ähnelt.
        /// </summary>
        internal static string unit_speedSettingWaitTimeOnDirectionChange {
            get {
                return ResourceManager.GetString("unit.speedSettingWaitTimeOnDirectionChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 1 ähnelt.
        /// </summary>
        internal static string unit_speedStep1 {
            get {
                return ResourceManager.GetString("unit.speedStep1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 10 ähnelt.
        /// </summary>
        internal static string unit_speedStep10 {
            get {
                return ResourceManager.GetString("unit.speedStep10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 11 ähnelt.
        /// </summary>
        internal static string unit_speedStep11 {
            get {
                return ResourceManager.GetString("unit.speedStep11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 12 ähnelt.
        /// </summary>
        internal static string unit_speedStep12 {
            get {
                return ResourceManager.GetString("unit.speedStep12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 13 ähnelt.
        /// </summary>
        internal static string unit_speedStep13 {
            get {
                return ResourceManager.GetString("unit.speedStep13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 14 ähnelt.
        /// </summary>
        internal static string unit_speedStep14 {
            get {
                return ResourceManager.GetString("unit.speedStep14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 15 ähnelt.
        /// </summary>
        internal static string unit_speedStep15 {
            get {
                return ResourceManager.GetString("unit.speedStep15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 16 ähnelt.
        /// </summary>
        internal static string unit_speedStep16 {
            get {
                return ResourceManager.GetString("unit.speedStep16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 17 ähnelt.
        /// </summary>
        internal static string unit_speedStep17 {
            get {
                return ResourceManager.GetString("unit.speedStep17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 18 ähnelt.
        /// </summary>
        internal static string unit_speedStep18 {
            get {
                return ResourceManager.GetString("unit.speedStep18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 19 ähnelt.
        /// </summary>
        internal static string unit_speedStep19 {
            get {
                return ResourceManager.GetString("unit.speedStep19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 2 ähnelt.
        /// </summary>
        internal static string unit_speedStep2 {
            get {
                return ResourceManager.GetString("unit.speedStep2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 20 ähnelt.
        /// </summary>
        internal static string unit_speedStep20 {
            get {
                return ResourceManager.GetString("unit.speedStep20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 21 ähnelt.
        /// </summary>
        internal static string unit_speedStep21 {
            get {
                return ResourceManager.GetString("unit.speedStep21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 22 ähnelt.
        /// </summary>
        internal static string unit_speedStep22 {
            get {
                return ResourceManager.GetString("unit.speedStep22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 23 ähnelt.
        /// </summary>
        internal static string unit_speedStep23 {
            get {
                return ResourceManager.GetString("unit.speedStep23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 24 ähnelt.
        /// </summary>
        internal static string unit_speedStep24 {
            get {
                return ResourceManager.GetString("unit.speedStep24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 25 ähnelt.
        /// </summary>
        internal static string unit_speedStep25 {
            get {
                return ResourceManager.GetString("unit.speedStep25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 26 ähnelt.
        /// </summary>
        internal static string unit_speedStep26 {
            get {
                return ResourceManager.GetString("unit.speedStep26", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 27 ähnelt.
        /// </summary>
        internal static string unit_speedStep27 {
            get {
                return ResourceManager.GetString("unit.speedStep27", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 28 ähnelt.
        /// </summary>
        internal static string unit_speedStep28 {
            get {
                return ResourceManager.GetString("unit.speedStep28", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 3 ähnelt.
        /// </summary>
        internal static string unit_speedStep3 {
            get {
                return ResourceManager.GetString("unit.speedStep3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 4 ähnelt.
        /// </summary>
        internal static string unit_speedStep4 {
            get {
                return ResourceManager.GetString("unit.speedStep4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 5 ähnelt.
        /// </summary>
        internal static string unit_speedStep5 {
            get {
                return ResourceManager.GetString("unit.speedStep5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 6 ähnelt.
        /// </summary>
        internal static string unit_speedStep6 {
            get {
                return ResourceManager.GetString("unit.speedStep6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 7 ähnelt.
        /// </summary>
        internal static string unit_speedStep7 {
            get {
                return ResourceManager.GetString("unit.speedStep7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 8 ähnelt.
        /// </summary>
        internal static string unit_speedStep8 {
            get {
                return ResourceManager.GetString("unit.speedStep8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed step 9 ähnelt.
        /// </summary>
        internal static string unit_speedStep9 {
            get {
                return ResourceManager.GetString("unit.speedStep9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Clock speed ähnelt.
        /// </summary>
        internal static string unit_susiClockSpeed {
            get {
                return ResourceManager.GetString("unit.susiClockSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Package delay ähnelt.
        /// </summary>
        internal static string unit_susiDelayPackages {
            get {
                return ResourceManager.GetString("unit.susiDelayPackages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transmission delay ähnelt.
        /// </summary>
        internal static string unit_susiDelayTransmission {
            get {
                return ResourceManager.GetString("unit.susiDelayTransmission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die State query interval ähnelt.
        /// </summary>
        internal static string unit_susiStateReadInterval {
            get {
                return ResourceManager.GetString("unit.susiStateReadInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Timeout ähnelt.
        /// </summary>
        internal static string unit_susiTimeoutResponse {
            get {
                return ResourceManager.GetString("unit.susiTimeoutResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Timout from ähnelt.
        /// </summary>
        internal static string unit_trainBusPowerTimeOut {
            get {
                return ResourceManager.GetString("unit.trainBusPowerTimeOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Timeout loss of power ist over Maximum from 32.75 s not valid ähnelt.
        /// </summary>
        internal static string unit_trainBusPowerTimeOutMax {
            get {
                return ResourceManager.GetString("unit.trainBusPowerTimeOutMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Timeout loss of power is under Minimum to 1.00 s not valid ähnelt.
        /// </summary>
        internal static string unit_trainBusPowerTimeOutMin {
            get {
                return ResourceManager.GetString("unit.trainBusPowerTimeOutMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Signal strength ähnelt.
        /// </summary>
        internal static string unit_wifiSignalPower {
            get {
                return ResourceManager.GetString("unit.wifiSignalPower", resourceCulture);
            }
        }
    }
}
